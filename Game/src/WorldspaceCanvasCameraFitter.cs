/*
 * Places a world-space canvas in front of its canvas's camera and scales it so a design resolution
 * fills the camera's view. In the editor it refits every frame; at runtime it refits when the
 * window size or the macOS full-screen state changes. TransformToFitCamera sizes the canvas from a
 * safe-zone resolution and the camera aspect along a dominant axis. On displays taller than the
 * widescreen limit, it keeps the safe-zone size and hands the full view size to child UIScreens
 * and to rects passed to the static FitToBackground. Init registers the instance as the primary or
 * secondary fitter returned by Doubleton, so the static helpers need Init to have run for that
 * display type.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using Debug=UnityEngine.Debug;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Canvas))]
[ExecuteInEditMode]
public class WorldspaceCanvasCameraFitter : RectTransformBehaviour
{
    /// <summary>
    /// Compared with long side over short side: 16:9 gives about 1.78 and is not tall, while
    /// 2000x1000 gives 2.0 and is.
    /// </summary>
    const float WIDESCREEN_ASPECT_RATIO_LIMIT = 1.8f; //Platform must be taller than this ratio for it to count as "tall"
    /// <summary>
    /// Filled from this object by CacheCanvasReference when empty; RequireComponent ensures a
    /// Canvas is there.
    /// </summary>
    [SerializeField][HideInInspector]protected Canvas _canvas;

    [Header("Configuration")]
    [SerializeField]protected CanvasDominantAxis _dominantAxis = default;
    [SerializeField]protected float _renderDistance;
    [SerializeField]protected Vector2 _defaultSafeZoneResolution;

    [SerializeField]protected string _iPhoneXReferenceImagePrefabPath;
    [SerializeField]protected Vector2 _iPhoneXSafeZoneResolution;

    protected Vector2 _screenResolution;
    protected Vector2 _backgroundLayerDimensions;
    /// <summary>
    /// Vector2 is a struct, so WindowResolutionAsVector2 returns a copy and the stored
    /// _screenResolution is not changed by later writes to this field.
    /// </summary>
    protected Vector2 _screenResolutionCalculationAllocation = new Vector2();
    protected enum CanvasDominantAxis { HeightDominant, WidthDominant};
    /// <summary>
    /// Last full-screen state accepted on the macOS player; reset to false in Start.
    /// </summary>
    protected bool _fullScreen;
    protected Image _cachedIPhoneXReferenceImage;

    /// <summary>
    /// Set by Init and read by the static Doubleton; null until Init has run for that display type.
    /// </summary>
    protected static WorldspaceCanvasCameraFitter _doubletonPrimary;
    protected static WorldspaceCanvasCameraFitter _doubletonSecondary;

    public Canvas canvas { get { return _canvas; } }
    public Vector2 backgroundLayerDimensions { get { return _backgroundLayerDimensions; } }

    void Start()
    {
        // Stored so Update can spot a window size change.
        _screenResolution = WindowResolutionAsVector2();
        _fullScreen = false;
        CacheCanvasReference();
        TransformToFitCamera();
    }
    void Update()
    {
        // In edit mode (ExecuteInEditMode) the canvas refits every frame, so inspector edits show
        // at once.
        if (!Application.isPlaying)
        {
            TransformToFitCamera();
        }
        else if (_screenResolution != WindowResolutionAsVector2())
        {
            _screenResolution = WindowResolutionAsVector2();
            TransformToFitCamera();
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer && _fullScreen != Screen.fullScreen)
        {
            // When full screen is entered with a window size that differs from the monitor's, the
            // resolution is forced to the monitor's and the canvas refits. _fullScreen is left
            // unchanged in that branch, so the next frame checks again and records the state once
            // the sizes match.
            if (Screen.fullScreen) //in full screen mode
            {
                if (Screen.width != Screen.currentResolution.width || Screen.height != Screen.currentResolution.height)
                {
                    Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, Screen.fullScreen);
                    _screenResolution = WindowResolutionAsVector2();
                    TransformToFitCamera();
                }
                else
                {
                    _fullScreen = Screen.fullScreen;
                }
            }
            else //not in full screen mode
            {
                _fullScreen = Screen.fullScreen;
            }
        }
    }
    public void Init(SOLBEZODisplayType displayType)
    {
        SetDisplayType(displayType);
        if (displayType == SOLBEZODisplayType.Primary)
        {
            _doubletonPrimary = this;
        }
        else
        {
            _doubletonSecondary = this;
        }
    }
    public void TransformToFitCamera()
    {
        if (_canvas != null)
        {
            if (_canvas.worldCamera != null)
            {
                // Defaults to Input when ScreenFlowStateMachine has no instance for this display
                // type.
                SOLBEZODeviceRole displayTypeDeviceRole = SOLBEZODeviceRole.Input;
                if (ScreenFlowStateMachine.Doubleton(_displayType) != null)
                {
                    displayTypeDeviceRole = ScreenFlowStateMachine.Doubleton(_displayType).deviceRole;
                }

                transform.rotation = _canvas.worldCamera.transform.rotation;
                // Canvas faces the same way as the camera and sits _renderDistance along its
                // forward axis.
                transform.position = _canvas.worldCamera.transform.position + _canvas.worldCamera.transform.forward * _renderDistance;
                Vector2 viewSizeStage = new Vector2();
                Vector2 boundedSafeZoneSize = GetSafeZoneResolution();
                Vector2 unitPlaneDimensions = new Vector2((float)GetCameraWidth(), (float)GetCameraHeight());
                // Example, height dominant: safe zone 1920x1080 and camera 2000x1000 give width
                // 1080*2000/1000 = 2160, so the view is 2160x1080. Width dominant: safe zone
                // 1920x1080 and camera 1280x720 give height 1920*720/1280 = 1080.
                if (GetDominantAxis() == CanvasDominantAxis.HeightDominant)
                {
                    viewSizeStage = new Vector2(RoundToNearestValidResolution(boundedSafeZoneSize.y * unitPlaneDimensions.x / unitPlaneDimensions.y), boundedSafeZoneSize.y);
                }
                else
                {
                    viewSizeStage = new Vector2(boundedSafeZoneSize.x, RoundToNearestValidResolution(boundedSafeZoneSize.x * unitPlaneDimensions.y / unitPlaneDimensions.x));
                }
                float worldZoneHeight = viewSizeStage.y;
                // On tall displays the rect keeps the safe-zone size, and the full view size is
                // stored as background dimensions and pushed to child UIScreens in play mode.
                // worldZoneHeight takes the larger of the two heights so the whole rect fits
                // vertically.
                if (ShouldConstrainToSafeZoneResolution())
                {
                    rectTransform.sizeDelta = new Vector2(boundedSafeZoneSize.x, boundedSafeZoneSize.y);
                    _backgroundLayerDimensions = viewSizeStage;
                    if (Application.isPlaying)
                    {
                        UIScreen[] childUIScreens = GetComponentsInChildren<UIScreen>();
                        if (childUIScreens.Length > 0)
                        {
                            foreach (UIScreen screen in childUIScreens)
                            {
                                screen.FitToBackground(viewSizeStage);
                            }
                        }
                    }
                    if (worldZoneHeight < rectTransform.sizeDelta.y)
                    {
                        worldZoneHeight = rectTransform.sizeDelta.y;
                    }
                }
                else
                {
                    // Otherwise the canvas rect takes the aspect-adjusted view size directly.
                    rectTransform.sizeDelta = viewSizeStage;
                }
                float scale = 1f;
                if (_canvas.worldCamera.orthographic)
                {
                    // An orthographic camera sees 2*orthographicSize world units of height; size 5
                    // and height 1080 give 10/1080 ≈ 0.00926.
                    scale = 2f * _canvas.worldCamera.orthographicSize / worldZoneHeight;
                }
                else
                {
                    // Visible height at distance d is 2·d·tan(fov/2); d equals the absolute
                    // _renderDistance, since the canvas was just placed along the camera's unit
                    // forward vector.
                    float dist = Vector3.Distance(_canvas.worldCamera.transform.position, transform.position);
                    scale = 2 * dist * Mathf.Tan(Mathf.Deg2Rad * (_canvas.worldCamera.fieldOfView * 0.5f)) / worldZoneHeight;
                }

                rectTransform.localScale = new Vector3(scale, scale, scale);

                // Only in editor play mode on a tall display: the reference image prefab is loaded
                // from Resources once, parented to the canvas and sized to the view.
                if (HasAspectRatioTallerThanWidescreen(_displayType) && _cachedIPhoneXReferenceImage == null && Application.isEditor && Application.isPlaying)
                {
                    _cachedIPhoneXReferenceImage = Instantiate(Resources.Load(_iPhoneXReferenceImagePrefabPath, typeof(Image)), _canvas.transform) as Image;
                    SetupIPhoneXReferenceImage(_cachedIPhoneXReferenceImage, viewSizeStage);
                }
            }
        }
        else
        {
            Debug.LogError("This Object requires its Canvas reference slot to be hooked up in the inspector before it can function");
        }
    }
    public float GetHeaderStretchHeight()
    {
        // Half the extra height of the background over the safe zone, the band above or below it;
        // background 1200 and safe zone 1080 give 60. The background is set only by the
        // tall-display branch of TransformToFitCamera.
        return (_backgroundLayerDimensions.y - GetSafeZoneResolution().y) / 2;
    }
    public Vector2 GetSafeZoneResolution()
    {
        if (HasAspectRatioTallerThanWidescreen(_displayType))
        {
            return _iPhoneXSafeZoneResolution;
        }
        return _defaultSafeZoneResolution;
    }

    #region External Methods
    /// <summary>
    /// Copies layout settings but not the reference image prefab path, then refits at once.
    /// </summary>
    public void AdoptSettings(WorldspaceCanvasCameraFitter cameraFitterToMimmick)
    {
        _renderDistance = cameraFitterToMimmick._renderDistance;
        _dominantAxis = cameraFitterToMimmick._dominantAxis;
        _defaultSafeZoneResolution = cameraFitterToMimmick._defaultSafeZoneResolution;
        _iPhoneXSafeZoneResolution = cameraFitterToMimmick._iPhoneXSafeZoneResolution;
        TransformToFitCamera();
    }
    public void CacheCanvasReference()
    {
        if (_canvas == null)
        {
            _canvas = GetComponent<Canvas>();
        }
    }
    protected CanvasDominantAxis GetDominantAxis()
    {
        // Tall displays swap the configured axis: HeightDominant becomes WidthDominant and the
        // other way round.
        if (HasAspectRatioTallerThanWidescreen(_displayType))
        {
            if (_dominantAxis == CanvasDominantAxis.HeightDominant)
            {
                return CanvasDominantAxis.WidthDominant;
            }
            return CanvasDominantAxis.HeightDominant;
        }
        return _dominantAxis;
    }
    protected void SetupIPhoneXReferenceImage(Image iphoneXReferenceImage, Vector2 aspectRatioAdjustedSize)
    {
        RectTransformHelper.CenterPivotAndAnchors(iphoneXReferenceImage.rectTransform);
        iphoneXReferenceImage.rectTransform.sizeDelta = aspectRatioAdjustedSize;

        // If the prefab carries its own Canvas, override sorting is enabled so it uses its own
        // sort order.
        Canvas canvasToOverrideSorting = iphoneXReferenceImage.GetComponent<Canvas>();
        if (canvasToOverrideSorting != null)
        {
            canvasToOverrideSorting.overrideSorting = true;
        }
    }
    public bool ShouldConstrainToSafeZoneResolution()
    {
        return HasAspectRatioTallerThanWidescreen(_displayType);
    }
    #endregion //External Methods
    #region Support Functions
    protected int GetCameraWidth()
    {
        int width = _canvas.worldCamera.pixelWidth;
        // Only a secondary display in the editor can get an override, because both checks below
        // are false for secondary outside the editor. The camera's pixel size is then replaced by
        // a configured landscape resolution from GeneralConfig.
        if (_displayType == SOLBEZODisplayType.Secondary)
        {
            if (HasAspectRatioTallerThanWidescreen(_displayType))
            {
                width = (int)GeneralConfig.Singleton().iPhoneXLandscapeScreenResolution.x;
            }
            else if (IsVirtualCastIPad(_displayType))
            {
                width = (int)GeneralConfig.Singleton().iPadLandscapeScreenResolution.x;
            }
        }
        return width;
    }
    protected int GetCameraHeight()
    {
        int height = _canvas.worldCamera.pixelHeight;
        if (_displayType == SOLBEZODisplayType.Secondary)
        {
            if (HasAspectRatioTallerThanWidescreen(_displayType))
            {
                height = (int)GeneralConfig.Singleton().iPhoneXLandscapeScreenResolution.y;
            }
            else if (IsVirtualCastIPad(_displayType))
            {
                height = (int)GeneralConfig.Singleton().iPadLandscapeScreenResolution.y;
            }
        }
        return height;
    }
    static bool IsPhoneScreenTallerThanWidescreen()
    {
        float platformAspectRatio = 0;
        // Long side over short side, so orientation does not matter: 1000x2000 and 2000x1000 both
        // give 2.0.
        if (Screen.height > Screen.width)
        {
            platformAspectRatio = (float)Screen.height / (float)Screen.width;
        }
        else
        {
            platformAspectRatio = (float)Screen.width / (float)Screen.height;
        }

        bool isPlatformTallerThanWideScreen = platformAspectRatio > WIDESCREEN_ASPECT_RATIO_LIMIT;
        return isPlatformTallerThanWideScreen;
    }
    public static bool HasAspectRatioTallerThanWidescreen(SOLBEZODisplayType displayType)
    {
        bool displayIsTallerThanWidescreen = IsPhoneScreenTallerThanWidescreen();
        // Primary uses the real screen. Secondary follows the debug simulated cast type in the
        // editor and is always false outside it.
        if (Application.isEditor && displayType == SOLBEZODisplayType.Secondary)
        {
            displayIsTallerThanWidescreen = DebugConfig.Singleton().GetEditorSimulatedVirtualCastType() == SimulatedVirtualCastType.IPhoneX;
        }
        else if (displayIsTallerThanWidescreen && displayType == SOLBEZODisplayType.Secondary)
        {
            displayIsTallerThanWidescreen = false;
        }
        return displayIsTallerThanWidescreen;
    }
    public bool IsVirtualCastIPad(SOLBEZODisplayType displayType)
    {
        return Application.isEditor && displayType == SOLBEZODisplayType.Secondary && DebugConfig.Singleton().GetEditorSimulatedVirtualCastType() == SimulatedVirtualCastType.IPad;
    }
    public bool BackgroundLayerDimensionsSet()
    {
        // Zero means the tall-display branch of TransformToFitCamera has not run yet.
        return _backgroundLayerDimensions != Vector2.zero;
    }
    /// <summary>
    /// Snaps values within 2 units of the listed sizes: 1919.3 gives 1920 and 1078.5 gives 1080
    /// (off by 1.5), while 1077.9 is off by 2.1 and rounds to 1078.
    /// </summary>
    protected float RoundToNearestValidResolution(float value) //rounds to nearest valid resolution if within threshold, else rounds to nearest whole number
    {
        if (Mathf.Abs(value - 1080f) < 2f)
        {
            return 1080f;
        }
        if (Mathf.Abs(value - 1920f) < 2f)
        {
            return 1920f;
        }
        if (Mathf.Abs(value - 1280f) < 2f)
        {
            return 1280f;
        }
        if (Mathf.Abs(value - 1440f) < 2f)
        {
            return 1440f;
        }
        return Mathf.Round(value);
    }
    protected Vector2 WindowResolutionAsVector2()
    {
        _screenResolutionCalculationAllocation.x = Screen.width;
        _screenResolutionCalculationAllocation.y = Screen.height;
        return _screenResolutionCalculationAllocation;
    }
    #endregion //Support Functions

    #region Helper Methods
    public static void FitToBackground(RectTransform rectToFit, SOLBEZODisplayType displayType)
    {
        WorldspaceCanvasCameraFitter cameraFitter = Doubleton(displayType);
        // Leaves the rect unchanged unless background dimensions are set and the display is tall;
        // Init must have registered a fitter for displayType first.
        if (cameraFitter.BackgroundLayerDimensionsSet() && cameraFitter.ShouldConstrainToSafeZoneResolution())
        {
            FitToBackground(rectToFit, Doubleton(displayType).backgroundLayerDimensions);
        }
    }
    public static void FitToBackground(RectTransform rectToFit, Vector2 dimensions)
    {
        // Anchors and pivot are centered before sizeDelta is set, so the given dimensions size the
        // rect about its center.
        RectTransformHelper.CenterAnchorsAsNeeded(rectToFit);
        RectTransformHelper.CenterPivot(rectToFit);
        rectToFit.sizeDelta = dimensions;
    }
    public static WorldspaceCanvasCameraFitter Doubleton(SOLBEZODisplayType myDisplayType)
    {
        return myDisplayType == SOLBEZODisplayType.Primary ? _doubletonPrimary : _doubletonSecondary;
    }
    #endregion //Helper Methods
}
