/*
 * Serializable named color list edited on a gradient controller; controllers find presets by
 * presetName and read their colors directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GradientPreset
{
    [SerializeField] protected string _presetName;
    [SerializeField] protected List<Color> _colors = new List<Color>();

    public string presetName { get { return _presetName; } }
    public List<Color> colors { get  {return _colors; } }
}
