/*
 * Lobby state for Photon rooms. It waits until the room holds at least two players, then reads the
 * other player's nickname, product type and device ID from their custom properties and moves to
 * the connecting state configured with that peer. The join and game-server-disconnect handlers are
 * attached on entry and removed on exit. A failure leads to the deactivating state while
 * reconnecting, and otherwise to the base failure handling.
 */
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SOLBEZOStateInLobby_PUN : SOLBEZOStateInLobby
{
	public SOLBEZOStateInLobby_PUN() : base()
	{
	}

	public override void Enter()
	{
		base.Enter();
		if (GCNPUNManager.Singleton().ConnectionPopup != null)
		{
			GCNPUNManager.Singleton().ConnectionPopup.AnimateToInRoomState();
		}
		GCNPUNManager.Singleton().onDisconnectedFromGameServer += this.HandlePhotonDisconnected;
		// If the other player is already in the room, the state proceeds at once instead of
		// waiting for a join event.
		if (PhotonNetwork.CurrentRoom.PlayerCount >= 2)
		{
			AtLeastTwoPlayersInLobby();
		}
		else
		{
			// An Input device that finds itself alone outside a reconnect reports an abandoned
			// room and leaves before subscribing to joins.
			if (GCNPUNManager.Singleton().TargetRole == SOLBEZODeviceRole.Input)
			{
				if (!_manager.reconnecting)
				{
					SOLBEZO.HandleNetworkError(SOLBEZOConnectionType.PUN, SOLBEZONetworkError.CodeLedToAbandonedRoom);
					FailOut();
					return;
				}
			}
			GCNPUNManager.Singleton().onPlayerEnteredRoom += this.HandlePlayerJoined;
		}
	}

	public override void Exit()
	{
		GCNPUNManager.Singleton().onPlayerEnteredRoom -= this.HandlePlayerJoined;
		GCNPUNManager.Singleton().onDisconnectedFromGameServer -= this.HandlePhotonDisconnected;
		base.Exit();
	}

	protected void HandlePhotonDisconnected(DisconnectCause cause)
	{
		FailOut();
	}

	public override bool StopMatchmaking()
	{
		DoManualDisconnectInternal();
		return true;
	}

	protected void HandlePlayerJoined(Player player)
	{
		if (PhotonNetwork.CurrentRoom.PlayerCount >= 2)
		{
			AtLeastTwoPlayersInLobby();
		}
	}

	protected void AtLeastTwoPlayersInLobby()
	{
		Player otherPlayer = null;
		// Takes the first non-local player in the order the room's player dictionary yields them.
		List<Player> players = PhotonNetwork.CurrentRoom.Players.Values.ToList();
		for (int i = 0; i < players.Count; i++)
		{
			if (!players[i].IsLocal)
			{
				otherPlayer = players[i];
				break;
			}
		}
		if (otherPlayer != null)
		{
			Hashtable properties = otherPlayer.CustomProperties;
			string playerName = otherPlayer.NickName;
			SOLBEZOProductType productType = SOLBEZOProductType.Unknown;
			// A missing or mistyped property falls back to the Unknown product type or an empty
			// device ID instead of failing.
			if (properties.ContainsKey("productType"))
			{
				SOLBEZOProductType foundProductType;
				if (ObjectHelper.TryCast(properties["productType"], out foundProductType))
				{
					productType = foundProductType;
				}
				else
				{
					Debug.LogError("Could not cast value.");
				}
			}
			string deviceID = string.Empty;
			if (properties.ContainsKey("deviceID"))
			{
				string foundDeviceID;
				if (ObjectHelper.TryCast(properties["deviceID"], out foundDeviceID))
				{
					deviceID = foundDeviceID;
				}
				else
				{
					Debug.LogError("Could not cast value.");
				}
			}
			SOLBEZODiscoveredDeviceOption serverOption = new SOLBEZODiscoveredDeviceOption(deviceID, playerName, string.Empty, -1, SOLBEZOConnectionType.PUN, productType, SOLBEZOWifiBroadcastCmd.None, string.Empty, false);
			OnEnoughPlayersInLobby(serverOption, _manager.roomCode, SOLBEZOConnectionType.PUN);
			// The last argument is true when this device's target role is Display.
			_manager.connectingState.ConfigureConnection(serverOption, true, GCNPUNManager.Singleton().TargetRole == SOLBEZODeviceRole.Display);
			OnChangeState.Invoke(_manager.connectingState);
		}
		else
		{
			Debug.LogError("No other players in lobby!");
			FailOut();
		}
	}

	protected override void FailOut()
	{
		if (_manager.reconnecting)
		{
			OnChangeState.Invoke(_manager.deactivatingState);
		}
		else
		{
			base.FailOut();
		}
	}

	public override bool ManualDisconnect(bool requestedFromOtherDevice)
	{
		if (!requestedFromOtherDevice)
		{
			// A disconnect is announced to the other device only when it starts locally, so a
			// request that came from the other device is not echoed back.
			GCNPUNManager.RaiseDisconnectEvent();
		}
		return base.ManualDisconnect(requestedFromOtherDevice);
	}
}
