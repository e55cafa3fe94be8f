/*
 * Base class for a UI screen that the screen flow drives through a lifecycle. EnterScreen and
 * ExitScreen mark the screen entered or left, while DisableScreen and EnableScreen suspend and
 * restore it. Tweens and looping audio the screen registers are paused and resumed with it, then
 * killed or stopped on exit. Interactivity is toggled through the CanvasGroup plus every child
 * GraphicRaycaster, whose prior enabled states are remembered and restored. On entry the screen
 * stretches its background and header layers to the fitter's measured dimensions, and may switch
 * off some masks on tall displays.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Serialization;

[RequireComponent(typeof(Canvas), typeof(CanvasGroup), typeof(GraphicRaycaster))]
public abstract class UIScreen : RectTransformBehaviour
{
    /// <summary>
    /// Serialized but hidden, so a cached component reference can be stored with the object; Awake
    /// fills it when still null.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    protected Canvas _canvas;

    [HideInInspector]
    [SerializeField]
    protected CanvasGroup _canvasGroup;

    [Header("BASE Settings (UIScreen)")]
    [Tooltip("Assign UIScreen references that you want to also be loaded when this screen is loaded.")]
    [SerializeField]
    protected List<UIScreen> _additionalScreensToLoad = new List<UIScreen>();
    /// <summary>
    /// Optional; HasTransition reports whether it is set, and StartScreenTransition needs it.
    /// </summary>
    [SerializeField]
    protected UITransition _screenTransitionPrefab;
    [SerializeField]
    protected List<RectTransform> _backgroundLayers = new List<RectTransform>();
    [SerializeField]
    protected List<RectTransform> _headerLayers = new List<RectTransform>();
    /// <summary>
    /// Written to the global Input.multiTouchEnabled whenever this screen is entered or re-enabled,
    /// so the most recently activated screen decides.
    /// </summary>
    [SerializeField]
    protected bool _allowMultitouch;
    [SerializeField]
    protected List<RectMask2D> _rectMasksToDisableOnIPhoneX = new List<RectMask2D>();

    protected ScreenFlowState _screenFlowState;
    /// <summary>
    /// Recorded by HandleGameObjectSelected and pushed back into the EventSystem on enter and
    /// enable; null clears the selection.
    /// </summary>
    protected GameObject _lastSelectedChildGameObject;
    /// <summary>
    /// Created lazily by the first DoCameraShake.
    /// </summary>
    protected CameraShaker _cameraShaker;

    //Pause / Unpause some things when we enter or leave
    protected List<Tween> _myTweens = new List<Tween>();
    /// <summary>
    /// Unlike tweens, sources are not removed automatically; callers use
    /// RemoveLoopingAudioFromList.
    /// </summary>
    protected List<AudioSource> _myLoopingAudio = new List<AudioSource>();

    //Tracking 
    protected bool _screenActive;
    /// <summary>
    /// Starts false. EnterScreen sets it true directly, so no raycasters are touched on entry, and
    /// SetGraphicRaycastersActive only acts on a change.
    /// </summary>
    protected bool _graphicRaycastersActive;
    private List<GraphicRaycasterActiveState> _graphicRaycasterActiveStates = new List<GraphicRaycasterActiveState>();

    //---------------------------------------------------------//
    public bool screenActive
    {
        get { return _screenActive; }
    }

    public Action OnEnterScreen = () => {};
    public Action OnExitScreen = () => {};
    public Action OnDisableScreen = () => {};

    public virtual void EnterScreen(ScreenFlowState screenFlowState)
    {
        // Requires the display's canvas fitter to be registered. Its measured background size is
        // passed to FitToBackground, which reads the same fitter again.
        FitToBackground(WorldspaceCanvasCameraFitter.Doubleton(_displayType).backgroundLayerDimensions);
        DisableRectMask2DsOnIphoneX();

        _screenFlowState = screenFlowState;
        _screenActive = true;
        _graphicRaycastersActive = true;
        Input.multiTouchEnabled = _allowMultitouch;
        SelectLastSelectedChildGameObject();

        OnEnterScreen();

        // Unused assets are unloaded only when a non-popup screen is entered on the primary
        // display.
        if (_displayType == SOLBEZODisplayType.Primary && !(this is UIPopup))
        {
            Resources.UnloadUnusedAssets();
        }
    }

    public virtual void ExitScreen()
    {
        // Tweens are killed and audio stopped outright, so nothing remains to resume afterwards.
        KillAndClearTweens();
        StopAndClearLoopingAudio();

        _screenActive = false;
        _screenFlowState = null;

        OnExitScreen();
    }

    public virtual void EnableScreen()
    {
        // Reverses DisableScreen: tweens and looping audio resume, then raycasters return to their
        // remembered states.
        ResumeTweens();
        ResumeLoopingAudio();

        _screenActive = true;
        SetInteractivity(true);
        Input.multiTouchEnabled = _allowMultitouch;
        SelectLastSelectedChildGameObject();
    }

    public virtual void DisableScreen()
    {
        PauseTweens();
        PauseLoopingAudio();

        _screenActive = false;
        SetInteractivity(false);

        OnDisableScreen();
    }

    public virtual void UpdateScreen(float deltaTime)
    {
        if (_cameraShaker != null)
            _cameraShaker.UpdateCameraShake(deltaTime);
    }

    //---Size the screen to fit 'BEHIND' Areas---//
    public void FitToBackground(Vector2 dimensions)
    {
        WorldspaceCanvasCameraFitter canvasCameraFitter = WorldspaceCanvasCameraFitter.Doubleton(_displayType);
        // Does nothing unless the fitter has measured its background and is constraining to the
        // safe zone. Null entries are logged and skipped rather than stopping the loop.
        if (canvasCameraFitter.BackgroundLayerDimensionsSet() && canvasCameraFitter.ShouldConstrainToSafeZoneResolution())
        {
            for (int i = 0; i < _backgroundLayers.Count; i++)
            {
                if (_backgroundLayers[i] != null)
                {
                    WorldspaceCanvasCameraFitter.FitToBackground(_backgroundLayers[i], dimensions);
                }
                else
                {
                    Debug.LogErrorFormat("UIScreen {0}'s background layer reference at index {1} is NULL! :(", GetType(), i);
                }
            }

            for (int i = 0; i < _headerLayers.Count; i++)
            {
                if (_headerLayers[i] != null)
                {
                    // An offsetMax of (0, h) keeps the right edge on its anchor and lifts the top
                    // edge h units past it; with h = 44 the header stretches 44 units upward.
                    _headerLayers[i].offsetMax = new Vector2(0f, canvasCameraFitter.GetHeaderStretchHeight());
                }
                else
                {
                    Debug.LogErrorFormat("UIScreen {0}'s header layer reference at index {1} is NULL! :(", GetType(), i);
                }
            }

        }
    }

    //---Disabling RectMask2Ds For iPhoneX Stuff---//
    protected void DisableRectMask2DsOnIphoneX()
    {
        // Masks are only ever disabled here, never re-enabled.
        if (WorldspaceCanvasCameraFitter.HasAspectRatioTallerThanWidescreen(_displayType))
        {
            for (int i = 0; i < _rectMasksToDisableOnIPhoneX.Count; i++)
            {
                if (_rectMasksToDisableOnIPhoneX[i] != null)
                {
                    _rectMasksToDisableOnIPhoneX[i].enabled = false;
                }
            }
        }
    }

    //---Unity Methods---//
    protected virtual void SelectLastSelectedChildGameObject()
    {
        // Needs an active EventSystem; passing a null object clears the current selection.
        EventSystem.current.SetSelectedGameObject(_lastSelectedChildGameObject);
    }

    protected override void Awake()
    {
        base.Awake();

        CacheCanvas();
        CacheCanvasGroup();
    }

    //---Canvas---//
    public Canvas CacheCanvas()
    {
        // Can be called before Awake has run; the component lookup happens only while the field is
        // null.
        if (_canvas == null)
        {
            _canvas = gameObject.GetComponent<Canvas>();
        }
        return _canvas;
    }

    //---CanvasGroup---//
    public CanvasGroup CacheCanvasGroup()
    {
        if (_canvasGroup == null)
        {
            _canvasGroup = gameObject.GetComponent<CanvasGroup>();
        }
        return _canvasGroup;
    }

    protected void SetCanvasGroupInteractable(bool interactable)
    {
        _canvasGroup.interactable = interactable;
    }

    protected void SetGraphicRaycastersActive(bool active)
    {
        // No-op when the state already matches, so a second disable doesn't overwrite the saved
        // states with all-false ones.
        if (active != _graphicRaycastersActive)
        {
            if (!active)
            {
                _graphicRaycasterActiveStates = new List<GraphicRaycasterActiveState>();
                // Includes inactive children and this object's own raycaster. Each prior enabled
                // flag is stored, so a raycaster that was off stays off after restore.
                GraphicRaycaster[] raycasters = GetComponentsInChildren<GraphicRaycaster>(true);
                for (int i = 0; i < raycasters.Length; i++)
                {
                    _graphicRaycasterActiveStates.Add(new GraphicRaycasterActiveState(raycasters[i], raycasters[i].enabled));
                    raycasters[i].enabled = false;
                }
            }
            else
            {
                for (int i = 0; i < _graphicRaycasterActiveStates.Count; i++)
                {
                    // Raycasters destroyed while disabled are logged and skipped.
                    if (_graphicRaycasterActiveStates[i].raycaster != null)
                    {
                        _graphicRaycasterActiveStates[i].raycaster.enabled = _graphicRaycasterActiveStates[i].active;
                    }
                    else
                    {
                        Debug.LogError("You're trying to enable a Graphic Raycaster that is null!");
                    }
                }

                _graphicRaycasterActiveStates.Clear();
            }

            _graphicRaycastersActive = active;
        }

    }

    public void SetInteractivity(bool interactable)
    {
        SetCanvasGroupInteractable(interactable);
        SetGraphicRaycastersActive(interactable);
    }

    //----UIScreenFlowStates----//
    public UITransition StartScreenTransition()
    {
        // Call only when HasTransition is true. The transition is parented under the display's
        // canvas with its local layout kept, then registered with UIManager so the next
        // SpawnScreen can layer and end it.
        UITransition screenTransition = Instantiate(_screenTransitionPrefab);
        screenTransition.SetDisplayType(_displayType);
        screenTransition.transform.SetParent(UIManager.Doubleton(_displayType).canvas.transform, false);
        UIManager.Doubleton(_displayType).SetNextTransition(screenTransition);

        return screenTransition;
    }

    public bool HasTransition()
    {
        return (_screenTransitionPrefab != null);
    }

    public virtual void HandleGameObjectSelected(GameObject gameObject)
    {
        _lastSelectedChildGameObject = gameObject;
    }

    public SOLBEZODisplayType GetDisplayType()
    {
        return _displayType;
    }

    //---Pausing stuff!---//
    //Tweening
    public void AddTweenToList(Tween tween)
    {
        _myTweens.Add(tween);

        // Removes the tween from the list when it completes. DOTween's OnComplete replaces any
        // completion callback already set on the tween.
        tween.OnComplete(() => HandleTweenComplete(tween));

        // Registering while inactive pauses the tween at once, so it stays in step with the
        // screen.
        if (!_screenActive)
        {
            Debug.LogError("Tween is being started and registered to state " + this.name + " while it is paused!");
            tween.Pause();
        }
    }

    protected void HandleTweenComplete(Tween tween)
    {
        if (_myTweens.Contains(tween))
        {
            _myTweens.Remove(tween);
        }
    }

    protected void PauseTweens()
    {
        for (int i = 0; i < _myTweens.Count; i++)
        {
            _myTweens[i].Pause();
        }
    }

    protected void ResumeTweens()
    {
        for (int i = 0; i < _myTweens.Count; i++)
        {
            _myTweens[i].Play();
        }
    }

    protected void KillAndClearTweens()
    {
        for (int i = 0; i < _myTweens.Count; i++)
        {
            // Killing doesn't fire OnComplete, so the list is cleared explicitly afterwards.
            _myTweens[i].Kill();
        }

        _myTweens.Clear();
    }

    //Audio
    public void AddLoopingAudioToList(AudioSource audioSource)
    {
        _myLoopingAudio.Add(audioSource);

        if (!_screenActive)
        {
            Debug.LogError("Looping audio is being started and registered to state " + this.name + " while it is paused!");
            audioSource.Pause();
        }
    }

    public void RemoveLoopingAudioFromList(AudioSource audioSource)
    {
        if (_myLoopingAudio.Contains(audioSource))
        {
            _myLoopingAudio.Remove(audioSource);
        }
        else
        {
            // Removing an unregistered source only logs an error.
            Debug.LogErrorFormat("Audio source '{0}' was not found in list.", audioSource.name);
        }
    }

    protected void PauseLoopingAudio()
    {
        for (int i = 0; i < _myLoopingAudio.Count; i++)
        {
            _myLoopingAudio[i].Pause();
        }
    }

    protected void ResumeLoopingAudio()
    {
        for (int i = 0; i < _myLoopingAudio.Count; i++)
        {
            // UnPause only resumes sources that Pause halted; stopped ones stay stopped.
            _myLoopingAudio[i].UnPause();
        }
    }

    protected void StopAndClearLoopingAudio()
    {
        for (int i = 0; i < _myLoopingAudio.Count; i++)
        {
            _myLoopingAudio[i].Stop();
        }

        _myLoopingAudio.Clear();
    }

    //Camera Shaking
    public void DoCameraShake(CameraShaker.CameraShakeSettings settings, bool takeCurrentPosAsCenter = true)
    {
        if (_cameraShaker == null)
        {
            // The first call's settings build the shaker; later calls pass their settings only to
            // DoCameraShake.
            _cameraShaker = new CameraShaker(CameraHelper.GetCameraFromDisplayType(_displayType), settings, _displayType);
        }

        _cameraShaker.DoCameraShake(settings, takeCurrentPosAsCenter);
    }

    /// <summary>
    /// Pairs a raycaster with its enabled flag from before interactivity was switched off.
    /// </summary>
    private class GraphicRaycasterActiveState
    {
        public GraphicRaycaster raycaster;
        public bool active;

        public GraphicRaycasterActiveState(GraphicRaycaster _raycaster, bool _active)
        {
            raycaster = _raycaster;
            active = _active;
        }
    }
}
