/*
 * Asset exposing push-notification timing thresholds read-only: the round count before the
 * pack-select slideout, and game-id counts before the first and second opt-in prompts at app
 * start.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PushNotificationConfig", menuName = "ScriptableObject/PushNotificationConfig")]
public class PushNotificationConfig : ScriptableObject
{
    [Header("Pack Select Push Notification Slideout")]
    [SerializeField] protected int _roundsInGameToTriggerPackSelectSlideout = 2;
    public int roundsInGameToTriggerPackSelectSlideout { get { return _roundsInGameToTriggerPackSelectSlideout; } }

    [Header("Connection Screen Opt-In Request")]
    [SerializeField] protected int _gameIdsBeforeShowFirstPromptOnAppStart = 1;
    public int gameIdsBeforeShowFirstPromptOnAppStart { get { return _gameIdsBeforeShowFirstPromptOnAppStart; } }
    /// <summary>
    /// The defaults are 2, 1 and 2 respectively, and none of the three fields has a setter, so they
    /// change only through the inspector.
    /// </summary>
    [SerializeField] protected int _gameIdsAfterFirstBeforeShowSecondPromptOnAppStart = 2;
    public int gameIdsAfterFirstBeforeShowSecondPromptOnAppStart { get { return _gameIdsAfterFirstBeforeShowSecondPromptOnAppStart; } }
}
