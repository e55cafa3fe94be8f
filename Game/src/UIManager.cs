/*
 * Owns the canvas for one display, primary or secondary, and spawns UI screens onto it. Each
 * constructed instance registers itself as the static instance for its display type, which
 * Doubleton returns. Construction immediately builds a portrait canvas when that display's screen
 * flow has the Input role, otherwise a landscape one, plus a CameraMover. Screens come from
 * prefabs looked up by type through the game's UI loader. A pending UITransition set by
 * SetNextTransition is layered against newly spawned screens and ended either automatically or
 * through StartEndingTransition. Deinitialize destroys the canvas and clears the static slot only
 * if it still points to this instance.
 */
using UnityEngine;

public class UIManager
{
    //----Member Variables----//
    public readonly SOLBEZODisplayType displayType;

    //----Reference Variables----//
    protected Canvas _canvas;
    protected RectTransform _canvasRectTransform;
    protected WorldspaceCanvasCameraFitter _worldspaceCanvasCameraFitter;
    /// <summary>
    /// Set by SetNextTransition; nothing in this class clears it, so the same transition is checked
    /// on every later spawn until replaced.
    /// </summary>
    protected UITransition _currentTransition;
    protected CameraMover _cameraMover;

    //----Singleton Variables----//
    protected static UIManager _doubletonPrimary;
    /// <summary>
    /// One slot per display type; constructing another manager for the same type overwrites the
    /// slot without deinitializing the previous one.
    /// </summary>
    protected static UIManager _doubletonSecondary;

    public UIManager(SOLBEZODisplayType _displayType)
    {
        displayType = _displayType;
        // Any display type other than Primary goes into the secondary slot.
        if (displayType == SOLBEZODisplayType.Primary)
        { 
            _doubletonPrimary = this; 
        }
        else
        { 
            _doubletonSecondary = this; 
        }

        // Init reads this display's screen flow state machine, so one must already be registered
        // for this display type before construction.
        Init();
    }

    public Canvas canvas
    {
        get { return _canvas; }
    }

    public RectTransform canvasRectTransform
    {
        get { return _canvasRectTransform; }
    }

    public CameraMover cameraMover
    {
        get { return _cameraMover; }
    }

    public void Init()
    {
        //Make canvas
        switch (ScreenFlowStateMachine.Doubleton(displayType).deviceRole)
        {
            // Input-role devices get the portrait canvas; every other role falls through to
            // landscape.
            case SOLBEZODeviceRole.Input:
                SpawnCanvas(MainController.Singleton().gameUILoader.defaultPortraitCanvasPrefab);
                break;
            default:
                SpawnCanvas(MainController.Singleton().gameUILoader.defaultLandscapeCanvasPrefab);
                break;
        }

        _cameraMover = new CameraMover(displayType);
    }

    public void Deinitialize()
    {
        if (_canvas != null)
        {
            GameObject.Destroy(_canvas.gameObject);
        }

        // Clears the static slot only while it still holds this instance, so deinitializing a
        // replaced manager leaves the newer one registered.
        if (displayType == SOLBEZODisplayType.Primary && _doubletonPrimary == this)
        {
            _doubletonPrimary = null;
        }
        else if (displayType == SOLBEZODisplayType.Secondary && _doubletonSecondary == this)
        {
            _doubletonSecondary = null;
        }
    }

    public void SetCamera(Camera camera)
    {
        if (camera != null)
        {
            _canvas.worldCamera = camera;
        }
        else
        {
            // A null camera is still applied, but a warning is logged.
            _canvas.worldCamera = null;
            Debug.LogWarning(GetType().ToString() + "'s " + _canvas.name + " set to null.");
        }
    }

    public void SetNextTransition(UITransition transition)
    {
        _currentTransition = transition;
    }

    public UITransition GetNextTransition()
    {
        return _currentTransition;
    }

    //-----For In-App Notifications-----//
    protected void SetInAppNotificationPauseState(bool paused)
    {
        if (CustomerSupportHelper.Singleton() != null)
        {
            CustomerSupportHelper.Singleton().PauseDisplayOfInAppNotifications(paused);
        }
    }

    //----Spawn Objects (Public)----//
    //Spawn Canvas
    public void SpawnCanvas(WorldspaceCanvasCameraFitter canvasCameraFitterPrefab)
    {
        // Replacing the canvas destroys the old one along with every screen parented under it.
        if (_canvas != null)
        {
            GameObject.Destroy(_canvas.gameObject);
        }
        
        //Instantiate & set position
        _worldspaceCanvasCameraFitter = GameObject.Instantiate(canvasCameraFitterPrefab);
        _canvas = _worldspaceCanvasCameraFitter.canvas;
        // For example, a prefab named Canvas on the primary display is named "Canvas (Primary)".
        _canvas.name = canvasCameraFitterPrefab.name + " (" + displayType.ToString() + ")";

        //Get reference to its RectTransform
        _canvasRectTransform = _worldspaceCanvasCameraFitter.rectTransform;

        //Send display type
        _worldspaceCanvasCameraFitter.Init(displayType);
    }

    /// <summary>
    /// Reapplies the same role-based portrait or landscape choice as Init, but to the existing
    /// fitter, so screens already on the canvas are kept.
    /// </summary>
    public void UpdateCanvasSettings()
    {
        switch (ScreenFlowStateMachine.Doubleton(displayType).deviceRole)
        {
            case SOLBEZODeviceRole.Input:
                _worldspaceCanvasCameraFitter.AdoptSettings(MainController.Singleton().gameUILoader.defaultPortraitCanvasPrefab);
                break;
            default:
                _worldspaceCanvasCameraFitter.AdoptSettings(MainController.Singleton().gameUILoader.defaultLandscapeCanvasPrefab);
                break;
        }
    }

    public int GetCanvasSiblingIndex()
    {
        return _canvas.transform.GetSiblingIndex();
    }

    //Spawn a screen
    public T SpawnScreen<T>() where T : UIScreen
    {
        T uiScreenPrefab = MainController.Singleton().gameUILoader.GetUIPrefab<T>(displayType);
        if (uiScreenPrefab != null)
        {
            T spawnedUIScreen = GameObject.Instantiate(uiScreenPrefab, _canvas.transform, false);
            spawnedUIScreen.SetDisplayType(displayType);

            // A bailing transition is left alone. Otherwise it is moved to the last child so it
            // draws over the new screen. The exception is a reconnecting popup: it was
            // instantiated as the last child, so it stays above the transition.
            if (_currentTransition != null && !_currentTransition.bailing)
            {
                if (!ShouldBeAboveTransition(uiScreenPrefab))
                {
                    _currentTransition.gameObject.transform.SetAsLastSibling();
                }           

                // Auto-finishing transitions begin ending as soon as a screen is spawned; others
                // wait for StartEndingTransition.
                if (_currentTransition.finishTransitionAutomatically)
                {
                    _currentTransition.StartEndingTransition();
                }
            }
            return spawnedUIScreen;
        }
        else
        {
            // Returns null when the loader has no prefab for this type and display, so callers
            // must check the result.
            Debug.LogError("Could not spawn " + typeof(T).Name + " because its value is null!");
            return null;
        }
    }

    protected bool ShouldBeAboveTransition(Object screenPrefab)
    {
        // Only reconnecting popups stay drawn above an active transition.
        return screenPrefab is UIReconnectingPopup;
    }

    public void DestroyScreen<T>(T screen) where T : UIScreen
    {
        if (screen != null)
        {
            GameObject.Destroy(screen.gameObject);
        }
    }

    public void StartEndingTransition()
    {
        if (DebugConfig.Singleton().GetLogScreenFlowStateMachine())
        {
            Debug.Log("UIManager StartEndingTransition");
        }

        if (_currentTransition != null && !_currentTransition.bailing)
        {
            // Only manually finished transitions are ended here; an auto-finishing one is ended
            // from SpawnScreen, so this path logs an error instead.
            if (!_currentTransition.finishTransitionAutomatically)
            {
                _currentTransition.StartEndingTransition();
            }
            else
            {
                Debug.LogError("Should not be manually ending this transition, since it is set to 'finishTransitionAutomatically'");
            }
        }
    }

    /// <summary>
    /// True only for a phone or tablet primary display acting as input, and only once SOLBEZO is
    /// initialized.
    /// </summary>
    public static bool PortraitRotatedToLandscape(SOLBEZODisplayType displayType, SOLBEZODeviceRole deviceRole)
    {
        return SOLBEZO.initialized
            && displayType == SOLBEZODisplayType.Primary
            && deviceRole == SOLBEZODeviceRole.Input
            && SOLBEZO.IsPhoneOrTablet(SOLBEZO.productCategory);
    }

    public static UIManager Doubleton(SOLBEZODisplayType myDisplayType)
    {
        // Returns null for a display whose manager was never constructed or has been
        // deinitialized.
        return (myDisplayType == SOLBEZODisplayType.Primary) ? _doubletonPrimary : _doubletonSecondary;
    }
}
