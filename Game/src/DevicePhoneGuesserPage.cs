/*
 * Shows the phone guesser's room code with a back button. Init swaps the instantiator for its
 * prefab and keeps the RoomCodeDisplayWidget found in its children.
 */
using UnityEngine;
using UnityEngine.UI;

public class DevicePhoneGuesserPage: ConnectionPage
{
    [Header("References")]
    [SerializeField] protected Button _backButton;
    [SerializeField] protected GenericInstantiator _codeDisplayInstantiator;
    protected RoomCodeDisplayWidget _codeDisplay;


    public override void Init()
    {
        base.Init();

        InstantiateCodeDisplay();
        _backButton.onClick.AddListener(HandleBackButtonClicked);
    }

    protected void InstantiateCodeDisplay()
    {
        _codeDisplay = _codeDisplayInstantiator.InstantiatePrefabAndDestroySelf().GetComponentInChildren<RoomCodeDisplayWidget>();
        if (_codeDisplay == null)
        {
            Debug.LogError("Something went wrong when instantiating RoomCodeDisplayWidget on DevicePhonePage.");
        }
    }

    protected void HandleBackButtonClicked()
    {
        // The widget is deinitialized before leaving, because a Left transition destroys this page
        // when it completes.
        _codeDisplay.Deinitialize(true);
        ConnectionPageManager.Singleton().GoToPage(ConnectionPageType.DeviceHome, ConnectionPageTransitionType.Left);
    }
}
