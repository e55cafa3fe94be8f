/*
 * Lights the first score tally blips with the activated color, one blip per point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreTallyColumn : RectTransformBehaviour
{
    [Header("Settings")]
    [SerializeField]
    protected Color _activatedBlipColor;
    [Header("References")]
    [SerializeField]
    protected List<Image> _scoreBlips = new List<Image>();
    public void ShowScoreTally(int score)
    {
        // Blips past the end of the list are skipped, and blips that are already colored are never
        // reset, so a lower score later leaves earlier blips lit.
        for (int i = 0; i < score; i++)
        {
            if (i <= _scoreBlips.Count - 1)
            {
                _scoreBlips[i].color = _activatedBlipColor;
            }
        }
    }
}
