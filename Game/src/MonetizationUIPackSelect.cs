using System.Collections.Generic;
using UnityEngine;

// The pack-select screen's store parts: the VIP banner while a pass is active, the pass purchase
// buttons and the store-unavailable notice, the skew of locked pack buttons, and the balloon
// fillers that close odd pack grids. The typer sets the store up and spawns balloons; the guesser
// mirrors both through the network layer.
public class MonetizationUIPackSelect : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected PassPurchaseButtons _passPurchaseButtons;
    [SerializeField] protected GameObject _storeUnavailableObject;
    [SerializeField] protected VipBanner _vipBanner;
    [SerializeField] protected PassPurchaseAnimator _passPurchaseAnimatorPrefab;

    [Header("Locked Pack Buttons")]
    [SerializeField] protected Vector2 _packButtonLeftSkewedOffset;
    [SerializeField] protected Vector2 _packButtonRightSkewedOffset;

    [Header("Balloons")]
    [SerializeField] protected BalloonFiller _balloonFillerPrefab;
    [SerializeField] protected Balloon _balloonPrefab;
    [SerializeField] protected int _balloonsPerFiller = 3;

    protected List<BalloonFiller> _balloonFillers = new List<BalloonFiller>();

    public PassPurchaseButtons passPurchaseButtons { get { return _passPurchaseButtons; } }
    public GameObject StoreUnavailableObject { get { return _storeUnavailableObject; } }
    public PassPurchaseAnimator passPurchaseAnimatorPrefab { get { return _passPurchaseAnimatorPrefab; } }
    public Vector2 packButtonLeftSkewedOffset { get { return _packButtonLeftSkewedOffset; } }
    public Vector2 packButtonRightSkewedOffset { get { return _packButtonRightSkewedOffset; } }

    // Runs before the pack buttons are added, so the balloon fillers they ask for are numbered
    // from 0 on both devices alike.
    public void Init(SOLBEZODisplayType displayType)
    {
        SetDisplayType(displayType);
        _balloonFillers.Clear();

        bool hasActivePass = PassManager.Singleton().HasActivePass();
        if (_vipBanner != null)
        {
            _vipBanner.gameObject.SetActive(hasActivePass);
            if (hasActivePass)
            {
                _vipBanner.SetupBanner(displayType);
            }
        }

        // The guesser gets its store state from the typer.
        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input)
        {
            SetupPassPurchaseStore(IsStoreAvailable());
        }
    }

    // The typer passes the same setup on to the guesser.
    public void SetupPassPurchaseStore(bool isStoreAvailable)
    {
        _passPurchaseButtons.Init(_displayType, isStoreAvailable);
        _storeUnavailableObject.SetActive(!isStoreAvailable);

        if (ScreenFlowStateMachine.Doubleton(_displayType).deviceRole == SOLBEZODeviceRole.Input && SOLBEZO.IsNetworkLayerActive())
        {
            SOLBEZONetworkLayer.Doubleton(_displayType).SOLBEZOCallSetupPassPurchaseStore(isStoreAvailable);
        }
    }

    public void BouncePassPurchaseButtons()
    {
        _passPurchaseButtons.BouncePassPurchaseButtons();
    }

    // The grid's scroll hook. Nothing here moves per scroll: the balloons sit in the grid's cells
    // and scroll with it.
    public void OnGridScrolled()
    {
    }

    // A filler's number is its order of creation; SpawnBalloon and TapBalloon calls from the other
    // device find it by that number.
    public void AddNewBalloonFiller(Transform parent)
    {
        BalloonFiller balloonFiller = Instantiate(_balloonFillerPrefab, parent);
        balloonFiller.SetupBalloon(_displayType, _balloonPrefab, _balloonsPerFiller, _balloonFillers.Count);
        _balloonFillers.Add(balloonFiller);
    }

    // A call for a filler this screen does not have (yet) is dropped.
    public void SpawnBalloon(int balloonFillerIndex, Vector2 relativePosition, int balloonSpriteIndex, int secretEmojiSpriteIndex)
    {
        if (ListHelper.IndexInRange(_balloonFillers, balloonFillerIndex))
        {
            _balloonFillers[balloonFillerIndex].SpawnBalloon(relativePosition, balloonSpriteIndex, secretEmojiSpriteIndex);
        }
    }

    public void TapBalloon(int balloonFillerIndex, int balloonIndex)
    {
        if (ListHelper.IndexInRange(_balloonFillers, balloonFillerIndex))
        {
            _balloonFillers[balloonFillerIndex].TapBalloon(balloonIndex);
        }
    }

    // Premium editions have no store; otherwise the store is unavailable only once its
    // initialisation has failed (while it is still starting, the buttons wait for the prices).
    protected bool IsStoreAvailable()
    {
        if (SOLBEZO.IsPremiumDownloadProduct())
        {
            return false;
        }

        IAPStoreInitResult storeInitState = IAPProxy.Singleton().GetStoreInitState();
        return storeInitState.isSuccess || storeInitState.failureReasonUnknown;
    }
}
