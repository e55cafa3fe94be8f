/*
 * Switches the pack-select header between a default and a gilded look: each listed image and text
 * gets the matching color, outlines are enabled only when gilded, and exactly one of the two
 * background objects is active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PackSelectHeader : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected List<Image> _headerImages;
    [SerializeField] protected List<TextMeshProUGUI> _headerText;
    [SerializeField] protected List<Outline> _outlines;
    [SerializeField] protected RectTransform _defaultHeaderBackground = null;
    [SerializeField] protected RectTransform _gildedHeaderBackground = null;

    [Header("Settings")]
    [SerializeField] protected Color _defaultHeaderImageColor;
    [SerializeField] protected Color _gildedHeaderImageColor;

    public void SetupVisuals(bool gilded)
    {
        for(int i = 0; i < _headerImages.Count; i++)
        {
            if (gilded)
            {
                _headerImages[i].color = _gildedHeaderImageColor;
            }
            else
            {
                _headerImages[i].color = _defaultHeaderImageColor;
            }
        }

        for (int i = 0; i < _headerText.Count; i++)
        {
            if (gilded)
            {
                // Text reuses the image colors; there is no separate text color setting.
                _headerText[i].color = _gildedHeaderImageColor;
            }
            else
            {
                _headerText[i].color = _defaultHeaderImageColor;
            }
        }

        for (int i = 0; i < _outlines.Count; i++)
        {
            // Outlines follow the flag directly, so switching back to default turns them off
            // again.
            _outlines[i].enabled = gilded;
        }

        // Both backgrounds are set on every call, so toggling back and forth always leaves one
        // visible.
        _gildedHeaderBackground.gameObject.SetActive(gilded);
        _defaultHeaderBackground.gameObject.SetActive(!gilded);
    }
}
