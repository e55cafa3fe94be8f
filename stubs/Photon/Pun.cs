// Stand-in for Photon.Pun (PUN 2): PhotonNetwork, PhotonView, the callbacks base class and the ServerSettings asset.
// The client talks to the relay in stubs/Servers (PunClient.cs). The game declares PunLogLevel and ServerConnection
// itself, so LogLevel takes any enum and Server compares with the game's enum by number.
using System;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonNetwork
    {
        static ServerSettings _settings;

        public static string GameVersion { get; set; }
        public static Enum LogLevel { get; set; }
        public static bool AutomaticallySyncScene { get; set; }

        public static ServerSettings PhotonServerSettings
        {
            get
            {
                if (_settings == null)
                    _settings = Resources.Load<ServerSettings>("PhotonServerSettings");
                return _settings;
            }
        }

        public static string NickName
        {
            get { return LocalPlayer.NickName; }
            set
            {
                LocalPlayer.NickName = value;
                PunClient.Current.SendLocalPlayer();
            }
        }

        public static Player LocalPlayer { get { return PunClient.Current.LocalPlayer; } }
        public static Room CurrentRoom { get { return PunClient.Current.Room; } }
        public static bool InRoom { get { return CurrentRoom != null; } }
        public static bool IsMasterClient { get { return InRoom && CurrentRoom.MasterClientId == LocalPlayer.ActorNumber; } }
        public static bool IsConnected { get { return PunClient.Current.IsConnected; } }
        public static bool IsConnectedAndReady { get { return PunClient.Current.IsConnectedAndReady; } }
        public static string CloudRegion { get { return PunClient.Current.Region; } }
        public static StandIn.PhotonServer Server { get { return new StandIn.PhotonServer(PunClient.Current.Server); } }

        public static int GetPing()
        {
            return PunClient.Current.RoundTripTime;
        }

        public static bool ConnectUsingSettings()
        {
            return PunClient.Current.Connect(PhotonServerSettings.AppSettings, GameVersion);
        }

        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null, TypedLobby typedLobby = null)
        {
            // The lobby is ignored here; PUN creates the room in the given lobby.
            return PunClient.Current.Join(PunClient.CreateRoom, roomName, roomOptions);
        }

        public static bool JoinRoom(string roomName)
        {
            return PunClient.Current.Join(PunClient.JoinRoom, roomName, null);
        }

        public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
        {
            return PunClient.Current.Join(PunClient.JoinOrCreateRoom, roomName, roomOptions);
        }

        public static bool RaiseEvent(byte eventCode, object eventContent, RaiseEventOptions raiseEventOptions, SendOptions sendOptions)
        {
            // Only Receivers is read from the options here; PUN also honours TargetActors,
            // CachingOption and InterestGroup.
            Enum receivers = raiseEventOptions == null ? null : raiseEventOptions.Receivers;
            return PunClient.Current.RaiseEvent(eventCode, eventContent, receivers == null ? (byte)0 : Convert.ToByte(receivers));
        }

        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
        {
            // The group is ignored here, unlike PUN, which puts the new object's views into that
            // interest group.
            return PunClient.Current.Instantiate(prefabName, position, rotation);
        }

        public static void DestroyPlayerObjects(Player targetPlayer)
        {
            PunClient.Current.DestroyPlayerObjects(targetPlayer.ActorNumber);
        }

        // Frames are written to the relay as they are made, so nothing is left waiting here.
        public static void SendAllOutgoingCommands()
        {
        }

        public static void Disconnect()
        {
            PunClient.Current.Disconnect();
        }
    }

    public enum RpcTarget
    {
        Others
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    // Network objects get their ViewID (actor number * 1000 + n) from PhotonNetwork.Instantiate, the same on both peers.
    public class PhotonView : MonoBehaviour
    {
        /// <summary>
        /// These are internal fields here; in PUN, ViewID and the owner's actor number are public
        /// properties the game can read.
        /// </summary>
        internal int ViewID;
        internal int OwnerActor;

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            // The target is ignored here, so the frame carries no receivers; in PUN the RpcTarget
            // picks who gets the call, and targets such as All also run the method locally.
            PunClient.Current.SendRpc(this, methodName, parameters);
        }

        void OnDestroy()
        {
            if (PunClient.Existing != null)
                PunClient.Existing.Forget(this);
        }
    }

    // Registered for the callbacks while enabled, as in PUN.
    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnEnable()
        {
            PunClient.Current.AddTarget(this);
        }

        public virtual void OnDisable()
        {
            if (PunClient.Existing != null)
                PunClient.Existing.RemoveTarget(this);
        }

        public virtual void OnConnectedToMaster() { }
        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnCreatedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnLeftRoom() { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
        public virtual void OnPlayerLeftRoom(Player otherPlayer) { }
    }

    // Declared for the game's IPunObservable and IPunInstantiateMagicCallback; nothing here streams view state.
    public class PhotonStream
    {
    }

    public struct PhotonMessageInfo
    {
    }

    public class ServerSettings : ScriptableObject
    {
        public AppSettings AppSettings;
    }
}

namespace StandIn
{
    // PhotonNetwork.Server: compares with the game's Photon.Realtime.ServerConnection by number
    // (MasterServer 0, GameServer 1, NameServer 2).
    public struct PhotonServer
    {
        readonly int _value;

        internal PhotonServer(int value)
        {
            _value = value;
        }

        public static bool operator ==(PhotonServer a, Enum b) { return b != null && a._value == Convert.ToInt32(b); }
        public static bool operator !=(PhotonServer a, Enum b) { return !(a == b); }
        public override bool Equals(object other) { return other is Enum && this == (Enum)other; }
        public override int GetHashCode() { return _value; }
    }
}
