/*
 * Keeps gameplay timing values on one scene component, reached through a static accessor that is
 * set in Awake. GetGameplayTimeLength picks the round length: the short testing length while the
 * debug fast-gameplay flag is on, otherwise the current mode's configured length.
 */
using UnityEngine;

public class GameplayConfig : MonoBehaviour
{
    protected static GameplayConfig _singleton;

    [Header( "Configuration" )]
    public float gameplayIntroCategoryCalloutLength = 1.5f;
    public float gameplayIntroCountdownLength = 3.0f;
    public float gameplayIntroGameplayCalloutLength = 1.0f;
    public float gameplayOutroTimesUpLength = 1.0f;
    public float gameplayOutroHighlightScoreLength = 2.0f;
    public float gameplayOutroNextPlayer = 3.0f;
    public float gameplayRoundEndTime = 3.0f;
    public int gameplayTimerLightWarningTime = 60;
    public int gameplayTimerMediumWarningTime = 30;
    public int gameplayTimerBeginCountdownTime = 10;
    public int gameplayFinalEmphasisSeconds = 5;
    public float gameplaySkipButtonCooldownTime = 5.0f;
    public float gameplayTimerNetworkSyncRate = 1.0f;

    [Header( "Testing" )]
    public float fastGameplayLength = 10.0f;

    /// <summary>
    /// This depends on the DebugConfig and ModeManager singletons existing and on a current mode
    /// being set.
    /// </summary>
    public float GetGameplayTimeLength()
    {
        if ( DebugConfig.Singleton().GetFastGameplay() )
        {
            return fastGameplayLength;
        }
        else
        {
            return ModeManager.Singleton().GetCurrentModeConfig().gameplayTimeLength;
        }
    }

    private void Awake()
    {
        // The last instance to wake replaces any earlier one, and Singleton returns null before
        // any Awake.
        _singleton = this;
    }

    public static GameplayConfig Singleton()
    {
        return _singleton;
    }
}
