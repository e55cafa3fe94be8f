/*
 * Lists the saved players of the current mode and team as PlayerPhotoDisplayButton widgets and
 * offers a button to add a new player. Picking a widget selects that player temporarily and raises
 * OnPlayerSelected with its index. Adding a player raises OnCreateNewPlayer unless the mode's
 * player limit is reached, in which case a max-players popup state is pushed. ExitPlayerMenu
 * unsubscribes and destroys every widget it created.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class TyperPlayerMenuContainer : RectTransformBehaviour
{
    #region References
    [Header("References")]
    [SerializeField]
    protected RectTransform _playerWidgetContainer = null;
    [SerializeField]
    protected PlayerPhotoDisplayButton _playerWidgetPrefab = null;
    [SerializeField]
    protected Button _newPlayerButton = null;

    protected List<PlayerPhotoDisplayButton> _playerWidgetList = new List<PlayerPhotoDisplayButton>();
    #endregion // References


    #region Events
    public Action OnCreateNewPlayer = delegate () { };
    public Action<int> OnPlayerSelected = delegate (int a) { };
    #endregion // Events


    public void EnterPlayerMenu()
    {
        PrimaryGradientController.Singleton().StartGradientTransition("hotGradient");

        _newPlayerButton.onClick.AddListener(HandleNewPlayerButtonPressed);

        // With no players and a fresh group there is nothing to pick, so the menu goes straight to
        // the new-player flow.
        if (PlayerDataManager.Singleton().GetPlayerCount(ModeManager.Singleton().currentMode) > 0 ||
            PlayerDataManager.Singleton().IsFreshGroup() == false)
        {
            // Start adding previous players. 
            var thelist = PlayerDataManager.Singleton().GetCurrentModeAndTeamPlayerDataList();

            for (int i = 0; i < thelist.Count; i++)
            {
                AddPlayerButton(thelist[i], true);
            }
        }
        else
        {
            HandleNewPlayerButtonPressed();
        }
    }
    public void ExitPlayerMenu()
    {
        _newPlayerButton.onClick.RemoveListener(HandleNewPlayerButtonPressed);

        for (int i = 0; i < _playerWidgetList.Count; i++)
        {
            _playerWidgetList[i].OnPressed -= HandleOldPlayerButtonPressed;

            Destroy(_playerWidgetList[i].gameObject);
        }

        _playerWidgetList.Clear();
    }

    protected void HandleNewPlayerButtonPressed()
    {
        // Example: with maxPlayers 4 and four players already in the list, the popup is shown
        // instead of starting a new player.
        if (PlayerDataManager.Singleton().GetCurrentModeAndTeamPlayerDataList().Count < ModeManager.Singleton().GetCurrentModeConfig().maxPlayers)
        {
            PlayerDataManager.Singleton().SetAddingNewPlayer(true);

            OnCreateNewPlayer();
        }
        else
        {
            ScreenFlowStateMachine.Doubleton(_displayType).PushState(new ScreenFlowStateMaxPlayersPopup());
        }
    }
    protected void HandleOldPlayerButtonPressed(int index)
    {
        PlayerDataManager.Singleton().SelectPlayerTemporarily(ModeManager.Singleton().currentMode, index);

        OnPlayerSelected(index);
    }

    protected void AddPlayerButton(PlayerData data, bool isMainDevice)
    {
        var newPlayerWidget = Instantiate(_playerWidgetPrefab);

        // SetParent with worldPositionStays false keeps the prefab's local layout values under the
        // container.
        newPlayerWidget.rectTransform.SetParent(_playerWidgetContainer, false);

        // Competitive mode also passes the current team definition to the widget.
        if (ModeManager.Singleton().IsCompetitiveMode())
        {
            newPlayerWidget.Init(data, _displayType, CompetitiveModeManager.Singleton().GetCurrentTeamDefinition());
        }
        else
        {
            newPlayerWidget.Init(data, _displayType);
        }

        // Only widgets on the main device respond to presses; every call in this file passes true.
        if (isMainDevice)
        {
            newPlayerWidget.OnPressed += HandleOldPlayerButtonPressed;
        }

        _playerWidgetList.Add(newPlayerWidget);
    }
}
