/*
 * Debug panel that edits a fake "last verified" time held in DebugConfig, through a toggle for
 * whether the fake is used and a timestamp widget for its value. Init must run once; it wires both
 * controls and loads the current DebugConfig values into them. Each change is written straight to
 * DebugConfig and raises OnSetDirty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DebugFakeLastVerifiedTimeWidget : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected Toggle _useLastVerifiedTimeToggle;
    [SerializeField] protected TimestampWidget _timestampWidget;

    protected bool _dirty;

    /// <summary>
    /// The empty default delegate lets SetDirty invoke it with no null check.
    /// </summary>
    public Action OnSetDirty = delegate { };

    public void Init()
    {
        _dirty = false;
        // The listener is attached before isOn is set, so if the stored value differs from the
        // toggle's current state the handler runs during Init and marks the widget dirty.
        _useLastVerifiedTimeToggle.onValueChanged.AddListener(HandleUseLastVerifiedTimeToggleValueChanged);
        _useLastVerifiedTimeToggle.isOn = DebugConfig.Singleton().GetUseFakeLastVerifiedTime();
        _timestampWidget.OnTimestampChanged += HandleTimestampChanged;
        _timestampWidget.Init(DebugConfig.Singleton().GetFakeLastVerifiedTimeLocal());
    }

    protected void HandleUseLastVerifiedTimeToggleValueChanged(bool value)
    {
        DebugConfig.Singleton().SetUseFakeLastVerifiedTime(value);
        _timestampWidget.SetWidgetActiveAppearance(!value);
        SetDirty();
    }

    protected void HandleTimestampChanged(DateTime newDateTime)
    {
        DebugConfig.Singleton().SetFakeLastVerifiedTimeLocal(newDateTime);
        SetDirty();
    }

    protected void SetDirty()
    {
        _dirty = true;
        OnSetDirty();
    }
}
