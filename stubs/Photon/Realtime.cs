// Stand-in for Photon.Realtime (Photon Realtime, under PUN 2): players, rooms, options, settings, causes and error codes.
// The game declares ReceiverGroup, LobbyType and ServerConnection itself, so those arrive here as System.Enum.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    public class Player
    {
        internal int ActorNumber;

        internal Player(int actorNumber, bool isLocal)
        {
            ActorNumber = actorNumber;
            IsLocal = isLocal;
            CustomProperties = new Hashtable();
        }

        public string NickName { get; internal set; }
        public bool IsLocal { get; private set; }
        public Hashtable CustomProperties { get; internal set; }

        // A null value removes its key; the local player's properties reach the room's other player.
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            foreach (KeyValuePair<object, object> entry in propertiesToSet)
            {
                if (entry.Value == null)
                    CustomProperties.Remove(entry.Key);
                else
                    CustomProperties[entry.Key] = entry.Value;
            }
            if (IsLocal)
                PunClient.Current.SendLocalPlayer();
            return true;
        }
    }

    // Declared for the game's ILobbyCallbacks.
    public class RoomInfo
    {
    }

    public class Room : RoomInfo
    {
        internal int MasterClientId;

        internal Room(string name, byte maxPlayers)
        {
            Name = name;
            MaxPlayers = maxPlayers;
            Players = new Dictionary<int, Player>();
        }

        public string Name { get; private set; }
        public byte MaxPlayers { get; private set; }
        public Dictionary<int, Player> Players { get; private set; }
        public int PlayerCount { get { return Players.Count; } }
    }

    public class RoomOptions
    {
        public byte MaxPlayers;
        public int EmptyRoomTtl;
    }

    // Rooms are found by name alone here, so the lobby only records what it was given.
    public class TypedLobby
    {
        internal readonly string Name;
        internal readonly Enum Type;

        public TypedLobby(string name, Enum type)
        {
            Name = name;
            Type = type;
        }
    }

    // Declared for the game's ILobbyCallbacks.
    public class TypedLobbyInfo
    {
    }

    public class RaiseEventOptions
    {
        public static readonly RaiseEventOptions Default = new RaiseEventOptions();

        // A ReceiverGroup: Others (the default), All or MasterClient.
        public Enum Receivers;
    }

    [Serializable]
    public class AppSettings
    {
        public string FixedRegion;
        public string Server;
        public int Port;
    }

    public enum DisconnectCause
    {
        None,
        ExceptionOnConnect,
        Exception,
        TimeoutDisconnect,
        DisconnectByServer,
        DisconnectByServerUserLimit,
        DisconnectByServerLogic,
        DisconnectByServerReasonUnknown,
        InvalidAuthentication,
        CustomAuthenticationFailed,
        AuthenticationTicketExpired,
        MaxCcuReached,
        InvalidRegion,
        OperationNotAllowedInCurrentState,
        DisconnectByClientLogic
    }

    public class ErrorCode
    {
        public const int GameFull = 32765;
        public const int GameIdAlreadyExists = 32766;
    }
}
