/*
 * Defines an asset that maps quality tiers to per-tier settings: gradient use, normal and
 * dual-screen frame rates, and whether expensive animations are dropped while casting. Each public
 * query resolves the device's settings through GetMyDeviceModelQualitySettings, which picks a tier
 * and fetches its QualityTierSettings through GetQualityTierSettings, then reads one value. The
 * tier settings objects start as null and must be assigned in the asset, because the queries use
 * the result without a null check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[CreateAssetMenu(fileName = "NewDeviceModelQualityConfig", menuName = "ScriptableObject/DeviceModelQualityConfig")]
public class DeviceModelQualityConfig : ScriptableObject
{
    public const string LORRINOR_DEVICE_MODEL_QUALITY_CONFIG_ASSET_PATH = "Assets/Prefabs/Config/DeviceModelQualityConfig.asset";

    [HideInInspector]
    public List<DeviceModelQualitySettings> deviceModelQualitySettingsList;
    [Header("Default")]
    [SerializeField] protected QualityTier _defaultTier = QualityTier.Low;
    [SerializeField] protected QualityTier _androidTier = QualityTier.Low;

    [Header("Quality Tier Settings")]
    [SerializeField] protected QualityTierSettings _veryLowSettings = null;
    [SerializeField] protected QualityTierSettings _lowSettings = null;
    [SerializeField] protected QualityTierSettings _mediumSettings = null;
    [SerializeField] protected QualityTierSettings _highSettings = null;

    [Header("Gradient Settings")]
    [SerializeField] protected Color _noGradientTilingEmojiColor;

    public Color noGradientTilingEmojiColor
    {
        get
        {
            return _noGradientTilingEmojiColor;
        }
    }

    public bool UseGradientOnMyDevice()
    {
        return GetMyDeviceModelQualitySettings().useGradient;
    }

    public int GetNormalFramerateForMyDevice()
    {
        Framerate frameRate = GetMyDeviceModelQualitySettings().normalFramerate;
        // Framerate members are defined as their frames-per-second numbers, so the cast yields 60
        // or 30 directly.
        return (int)frameRate;
    }

    public int GetDualScreenFramerateForMyDevice()
    {
        Framerate frameRate = GetMyDeviceModelQualitySettings().dualScreenFramerate;
        return (int)frameRate;
    }

    public bool EliminateExpensiveAnimations()
    {
        // The tier's flag counts only while SOLBEZO reports a local secondary display; on a single
        // screen this returns false, whatever the tier says.
        if (SOLBEZO.HasLocalSecondaryDisplay())
        {
            return GetMyDeviceModelQualitySettings().eliminateExpensiveAnimationsOverCast;
        }
        else
        {
            return false;
        }
    }

    protected QualityTierSettings GetQualityTierSettings(QualityTier tier)
    {
        switch (tier)
        {
            case QualityTier.VeryLow:
                return _veryLowSettings;
            case QualityTier.Low:
                return _lowSettings;
            case QualityTier.Medium:
                return _mediumSettings;
            case QualityTier.High:
                return _highSettings;
            // Any tier without a case here, such as a newly added enum member, logs an error and
            // falls back to the Low settings.
            default:
                Debug.LogError("Quality Tier " + tier + " not set up yet. Please add to this switch statement! Returning Low.");
                return _lowSettings;
        }
    }

    // this gets our quality settings, default or otherwise.
    protected QualityTierSettings GetMyDeviceModelQualitySettings()
    {
        QualityTierSettings returnSettings = GetQualityTierSettings(_defaultTier);
        returnSettings = GetQualityTierSettings(_androidTier);
        return returnSettings;
    }

    [System.Serializable]
    public class QualityTierSettings
    {
        [SerializeField] protected bool _useGradient = false;
        [SerializeField] protected Framerate _normalFramerate;
        [SerializeField] protected Framerate _dualScreenFramerate;
        [SerializeField] protected bool _eliminateExpensiveAnimationsOverCast = false;

        public bool useGradient
        {
            get
            {
                return _useGradient;
            }
        }

        public Framerate normalFramerate
        {
            get
            {
                return _normalFramerate;
            }
        }

        public Framerate dualScreenFramerate
        {
            get
            {
                return _dualScreenFramerate;
            }
        }

        public bool eliminateExpensiveAnimationsOverCast
        {
            get
            {
                return _eliminateExpensiveAnimationsOverCast;
            }
        }
    }

    public enum QualityTier
    {
        /// <summary>
        /// VeryLow is set to -1, so Low takes 0, Medium 1 and High 2.
        /// </summary>
        VeryLow = -1,
        Low,
        Medium,
        High
    }

    [System.Serializable]
    public struct DeviceModelQualitySettings
    {
        public string deviceModel;
        public QualityTier qualityTier;
    }

    public enum Framerate
    {
        Fps60 = 60,
        Fps30 = 30
    }

}
