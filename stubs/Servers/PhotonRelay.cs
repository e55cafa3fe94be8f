// The Photon relay: named rooms of at most two players over a small TCP protocol on 127.0.0.1; state in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using static Servers.RelayFrames;

namespace Servers
{
    // Frame: Int32 length (little endian), then a type byte and its payload (BinaryWriter encoding).
    // The client side is stubs/Photon/PunClient.cs; both keep these numbers.
    public sealed class PhotonRelay : LoopbackServer
    {
        // client -> relay
        const byte Hello = 1, CreateRoom = 2, JoinRoom = 3, JoinOrCreateRoom = 4, LeaveRoom = 5, RaiseEvent = 6,
            Rpc = 7, Instantiate = 8, SetProperties = 9, DestroyPlayerObjects = 10, Ping = 11, Bye = 12;
        // relay -> client
        const byte Welcome = 101, Joined = 102, OpFailed = 103, PlayerEntered = 104, PlayerLeft = 105, LeftRoom = 106,
            Event = 107, RpcCall = 108, Instantiated = 109, PlayerProperties = 110, PlayerObjectsDestroyed = 111, Pong = 112;
        // Photon's error codes
        const short OperationNotAllowed = -3, GameDoesNotExist = 32758, GameFull = 32765, GameIdAlreadyExists = 32766;
        // The region a client gets when it asks for none (Photon's "best region").
        const string DefaultRegion = "us";

        sealed class Peer
        {
            public TcpClient Tcp;
            public Stream Stream;
            public string Key;
            public string Nick = "";
            public byte[] Props = new byte[0];
            public Room Room;
            public int Actor;
        }

        sealed class Room
        {
            public string Key, Name;
            public int MaxPlayers, EmptyTtl, NextActor = 1, Master;
            public DateTime EmptySince;
            public readonly List<Peer> Players = new List<Peer>();
            public readonly List<KeyValuePair<int, byte[]>> Instantiations = new List<KeyValuePair<int, byte[]>>();
        }

        readonly object _gate = new object();
        readonly List<Peer> _peers = new List<Peer>();
        readonly Dictionary<string, Room> _rooms = new Dictionary<string, Room>();
        public override void Stop()
        {
            base.Stop();
            lock (_gate)
            {
                foreach (Peer p in _peers)
                    p.Tcp.Close();
                _peers.Clear();
                _rooms.Clear();
            }
        }

        protected override void Accepted(TcpClient tcp)
        {
            tcp.NoDelay = true;
            var peer = new Peer { Tcp = tcp, Stream = tcp.GetStream() };
            lock (_gate)
                _peers.Add(peer);
            new Thread(() => Serve(peer)) { IsBackground = true, Name = "Photon relay peer" }.Start();
        }

        void Serve(Peer p)
        {
            try
            {
                byte[] frame;
                while ((frame = ReadFrame(p.Stream)) != null && Handle(p, frame)) { }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
            lock (_gate)
            {
                Leave(p);
                _peers.Remove(p);
            }
            p.Tcp.Close();
        }

        // False ends the connection.
        bool Handle(Peer p, byte[] frame)
        {
            var r = new BinaryReader(new MemoryStream(frame, 1, frame.Length - 1));
            byte type = frame[0];
            lock (_gate)
            {
                if (p.Key == null && type != Hello)
                    return false;
                switch (type)
                {
                    case Hello:
                        string version = r.ReadString(), region = r.ReadString();
                        region = region.Length == 0 ? DefaultRegion : region.ToLowerInvariant();
                        p.Key = region + "/" + version + "/";
                        p.Nick = r.ReadString();
                        p.Props = r.ReadBytes(r.ReadInt32());
                        Send(p, Frame(Welcome, w => w.Write(region)));
                        break;
                    case CreateRoom:
                    case JoinRoom:
                    case JoinOrCreateRoom:
                        Join(p, type, r);
                        break;
                    case LeaveRoom:
                        Leave(p);
                        Send(p, Frame(LeftRoom, null));
                        break;
                    case RaiseEvent:
                        if (p.Room == null)
                            break;
                        byte receivers = frame[1];
                        // Only players in the room at this moment get the event; unlike Photon's
                        // room event cache, nothing is kept for players who join later.
                        foreach (Peer q in p.Room.Players.ToArray())
                            if (receivers == 1 || (receivers == 0 && q != p) || (receivers == 2 && q.Actor == p.Room.Master))
                                Send(q, Forward(Event, p, frame));
                        break;
                    case Rpc:
                        // The RPC goes only to the other players present now; unlike Photon's
                        // buffered RPC targets, none is kept for players who join later.
                        ToOthers(p, Forward(RpcCall, p, frame));
                        break;
                    case Instantiate:
                        if (p.Room == null)
                            break;
                        byte[] instantiated = Forward(Instantiated, p, frame);
                        p.Room.Instantiations.Add(new KeyValuePair<int, byte[]>(p.Actor, instantiated));
                        ToOthers(p, instantiated);
                        break;
                    case SetProperties:
                        p.Nick = r.ReadString();
                        p.Props = r.ReadBytes(r.ReadInt32());
                        ToOthers(p, Forward(PlayerProperties, p, frame));
                        break;
                    case DestroyPlayerObjects:
                        int owner = r.ReadInt32();
                        if (p.Room == null || (owner != p.Actor && p.Actor != p.Room.Master))
                            break;
                        p.Room.Instantiations.RemoveAll(i => i.Key == owner);
                        ToOthers(p, Forward(PlayerObjectsDestroyed, p, frame));
                        break;
                    case Ping:
                        long stamp = r.ReadInt64();
                        Send(p, Frame(Pong, w => w.Write(stamp)));
                        break;
                    default:
                        // Bye or an unknown frame
                        return false;
                }
            }
            return true;
        }

        void Join(Peer p, byte op, BinaryReader r)
        {
            string name = r.ReadString();
            int maxPlayers = 2, emptyTtl = 0;
            if (op != JoinRoom)
            {
                maxPlayers = r.ReadByte();
                emptyTtl = r.ReadInt32();
            }
            Room room;
            if (_rooms.TryGetValue(p.Key + name, out room) && room.Players.Count == 0
                && (DateTime.UtcNow - room.EmptySince).TotalMilliseconds > room.EmptyTtl)
            {
                _rooms.Remove(room.Key);
                room = null;
            }
            if (p.Room != null)
                Fail(p, op, OperationNotAllowed, "Already in a room.");
            else if (op == CreateRoom && room != null)
                Fail(p, op, GameIdAlreadyExists, "A game with the specified id already exist.");
            else if (op == JoinRoom && room == null)
                Fail(p, op, GameDoesNotExist, "Game does not exist");
            else if (room != null && room.Players.Count >= room.MaxPlayers)
                Fail(p, op, GameFull, "Game full");
            else
                Enter(p, room, name, maxPlayers, emptyTtl);
        }

        void Fail(Peer p, byte op, short error, string message)
        {
            Send(p, Frame(OpFailed, w => { w.Write(op); w.Write(error); w.Write(message); }));
        }

        void Enter(Peer p, Room room, string name, int maxPlayers, int emptyTtl)
        {
            bool created = room == null;
            if (created)
            {
                // A requested MaxPlayers of 0 or above 2 becomes 2 here, whereas Photon reads 0 as
                // no limit and allows rooms of more than two players.
                room = new Room { Key = p.Key + name, Name = name, MaxPlayers = maxPlayers < 1 || maxPlayers > 2 ? 2 : maxPlayers, EmptyTtl = emptyTtl };
                _rooms[room.Key] = room;
                Print("[photon] room " + room.Key + " created by " + p.Nick);
            }
            p.Room = room;
            p.Actor = room.NextActor++;
            room.Players.Add(p);
            if (room.Players.Count == 1)
                room.Master = p.Actor;
            Print("[photon] " + p.Nick + " joined " + room.Key + " as actor " + p.Actor);
            Send(p, Frame(Joined, w =>
            {
                w.Write(name);
                w.Write((byte)room.MaxPlayers);
                w.Write(created);
                w.Write(p.Actor);
                w.Write(room.Master);
                w.Write(room.Players.Count);
                foreach (Peer q in room.Players)
                    WritePlayer(w, q);
            }));
            ToOthers(p, Frame(PlayerEntered, w => WritePlayer(w, p)));
            foreach (KeyValuePair<int, byte[]> i in room.Instantiations)
                Send(p, i.Value);
        }

        // The leaver's instantiated objects leave the room with it; an empty room lives on for its EmptyRoomTtl.
        void Leave(Peer p)
        {
            Room room = p.Room;
            if (room == null)
                return;
            room.Players.Remove(p);
            room.Instantiations.RemoveAll(i => i.Key == p.Actor);
            p.Room = null;
            Print("[photon] " + p.Nick + " left " + room.Key);
            if (room.Players.Count == 0)
            {
                room.EmptySince = DateTime.UtcNow;
                if (room.EmptyTtl <= 0)
                    _rooms.Remove(room.Key);
                return;
            }
            if (room.Master == p.Actor)
                room.Master = room.Players[0].Actor;
            foreach (Peer q in room.Players.ToArray())
                Send(q, Frame(PlayerLeft, w => { w.Write(p.Actor); w.Write(room.Master); }));
        }

        void ToOthers(Peer p, byte[] frame)
        {
            if (p.Room == null)
                return;
            foreach (Peer q in p.Room.Players.ToArray())
                if (q != p)
                    Send(q, frame);
        }

        void Send(Peer p, byte[] frame)
        {
            try
            {
                p.Stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                p.Tcp.Close();
            }
        }

        static void WritePlayer(BinaryWriter w, Peer q)
        {
            w.Write(q.Actor);
            w.Write(q.Nick);
            w.Write(q.Props.Length);
            w.Write(q.Props);
        }

        // The sender's payload passed on unchanged, after the new type and the sender's actor number.
        static byte[] Forward(byte type, Peer sender, byte[] frame)
        {
            return Frame(type, w => { w.Write(sender.Actor); w.Write(frame, 1, frame.Length - 1); });
        }
    }
}
