/*
 * Holds difficulty tuning values on a scene component and shares them through a static Singleton
 * that Awake assigns, so the last instance to wake is the one returned, and Singleton returns null
 * before any has woken.
 */
using UnityEngine;
using UnityEngine.UI;


public class DifficultyConfig : MonoBehaviour
{
    protected static DifficultyConfig _singleton;

    [Header("Configuration")]
    public int minDifficulty = 1;
    public int maxDifficulty = 3;

    [Header("Difficulty Manager")]
    public int maxPhrasesDifficultyNotChosen = 10;
    public float expectedTimeToFindEmoji = 5;
    public float expectedTimePerPhrase = 10;
    public float skipRatio = 0.5f;
    public int numStartingPhrasesForcedEasy = 1;
    [Tooltip("The maximum difference in unseen percent between the difficulty with the highest and lowest unseen %'s before we manually balance things out.")]
    [Range(0f, 1f)]
    public float maximumUnseenPercentDifference = 0.1f;

    private void Awake()
    {
        _singleton = this;
    }

    public static DifficultyConfig Singleton()
    {
        return _singleton;
    }
}
