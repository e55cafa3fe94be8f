/*
 * Displays two integers as "a / b". The progress bar passes its tier score and the tier threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StickerRewardProgressInfo : ImageBehaviour {

    [Header("References")]
    [SerializeField]
    protected TextMeshProUGUI _textDisplay;


    public void UpdateTextDisplay (int roundScore, int scoreThreshold) {
        _textDisplay.text = roundScore + " / " + scoreThreshold;
    }
}
