// Stand-in for PUN 2's networking client (Photon.Pun/Photon.Realtime internals): the TCP link to the relay in
// stubs/Servers, a reader thread that queues what arrives, and a hidden handler that dispatches it each frame.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ExitGames.Client.Photon;
using Photon.Realtime;
using static Servers.RelayFrames;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

namespace Photon.Pun
{
    internal sealed class PunClient
    {
        // Frame types, the same numbers as stubs/Servers/PhotonRelay.cs. Client -> relay:
        internal const byte Hello = 1, CreateRoom = 2, JoinRoom = 3, JoinOrCreateRoom = 4, RaiseEventOp = 6, Rpc = 7,
            InstantiateOp = 8, SetProperties = 9, DestroyPlayerObjectsOp = 10, Ping = 11, Bye = 12;
        // Relay -> client:
        const byte Welcome = 101, Joined = 102, OpFailed = 103, PlayerEntered = 104, PlayerLeft = 105, Event = 107,
            RpcCall = 108, Instantiated = 109, PlayerProperties = 110, PlayerObjectsDestroyed = 111, Pong = 112;
        // Values of the game's ServerConnection.
        const int MasterServer = 0, GameServer = 1, NameServer = 2;
        const int TimeoutMs = 10000;

        enum State { Disconnected, Connecting, Ready, Joining, Disconnecting }

        sealed class Link
        {
            internal readonly TcpClient Tcp = new TcpClient { NoDelay = true };
            internal readonly Stopwatch Clock = Stopwatch.StartNew();
            internal Stream Stream;
            internal Timer Pinger;
            internal long HelloSent, LastReceived;
            internal volatile bool Closing;

            // The farewell frame and the Closing mark go together, so the reader never reports the relay's answer
            // to it as a lost link.
            internal void Close(byte[] farewell)
            {
                lock (this)
                {
                    if (farewell != null)
                        Write(this, farewell);
                    Closing = true;
                }
                Pinger?.Dispose();
                Tcp.Close();
            }
        }

        // A frame from the relay, or (Frame null) the end of the link with its cause.
        sealed class Incoming
        {
            internal Link Link;
            internal byte[] Frame;
            internal DisconnectCause Cause;
        }

        static PunClient _current;

        readonly PhotonHandler _handler;
        readonly ConcurrentQueue<Incoming> _inbox = new ConcurrentQueue<Incoming>();
        readonly List<MonoBehaviourPunCallbacks> _targets = new List<MonoBehaviourPunCallbacks>();
        readonly Dictionary<int, PhotonView> _views = new Dictionary<int, PhotonView>();
        Link _link;
        State _state;
        int _lastViewSubId;
        volatile int _ping;

        internal readonly Player LocalPlayer = new Player(-1, true);
        internal Room Room;
        internal string Region;
        internal int Server;

        PunClient()
        {
            var go = new GameObject("PhotonMono");
            Object.DontDestroyOnLoad(go);
            _handler = go.AddComponent<PhotonHandler>();
            _handler.Client = this;
        }

        // The client of the running engine. Engine.Boot destroys the handler; the booted app starts with a fresh
        // client, as a restarted app would.
        internal static PunClient Current
        {
            get
            {
                if (_current == null || _current._handler == null)
                {
                    if (_current != null && _current._link != null)
                        _current._link.Close(null);
                    _current = new PunClient();
                }
                return _current;
            }
        }

        internal static PunClient Existing { get { return _current; } }

        // As in PUN, connecting and disconnecting count as connected.
        internal bool IsConnected { get { return _state != State.Disconnected; } }
        internal bool IsConnectedAndReady { get { return _state == State.Ready; } }
        internal int RoundTripTime { get { return _ping; } }

        internal void AddTarget(MonoBehaviourPunCallbacks target)
        {
            if (!_targets.Contains(target))
                _targets.Add(target);
        }

        internal void RemoveTarget(MonoBehaviourPunCallbacks target)
        {
            _targets.Remove(target);
        }

        internal void Forget(PhotonView view)
        {
            PhotonView known;
            if (_views.TryGetValue(view.ViewID, out known) && known == view)
                _views.Remove(view.ViewID);
        }

        internal bool Connect(AppSettings settings, string gameVersion)
        {
            if (_state != State.Disconnected)
            {
                Debug.LogError("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + _state);
                return false;
            }
            var link = new Link();
            _link = link;
            _state = State.Connecting;
            Server = NameServer;
            Region = null;
            byte[] hello = Frame(Hello, w =>
            {
                w.Write(gameVersion ?? "");
                w.Write(settings.FixedRegion ?? "");
                WriteLocalPlayer(w);
            });
            string host = settings.Server;
            int port = settings.Port;
            // Without network the connect fails at once.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _inbox.Enqueue(new Incoming { Link = link, Cause = DisconnectCause.ExceptionOnConnect });
                return true;
            }
            new Thread(() => Run(link, host, port, hello)) { IsBackground = true, Name = "Photon client" }.Start();
            return true;
        }

        // The reader thread: connects, says hello, pings every second and queues every frame but the pongs.
        void Run(Link link, string host, int port, byte[] hello)
        {
            DisconnectCause cause = DisconnectCause.ExceptionOnConnect;
            try
            {
                link.Tcp.Connect(host, port);
                link.Stream = link.Tcp.GetStream();
                cause = DisconnectCause.DisconnectByServer;
                link.HelloSent = link.LastReceived = link.Clock.ElapsedMilliseconds;
                Write(link, hello);
                link.Pinger = new Timer(_ => Write(link, Frame(Ping, w => w.Write(link.Clock.ElapsedMilliseconds))), null, 1000, 1000);
                if (link.Closing)
                    link.Pinger.Dispose();
                byte[] frame;
                while ((frame = ReadFrame(link.Stream)) != null)
                {
                    long now = link.LastReceived = link.Clock.ElapsedMilliseconds;
                    if (frame[0] == Pong)
                    {
                        _ping = (int)(now - BinaryPrimitives.ReadInt64LittleEndian(frame.AsSpan(1)));
                        continue;
                    }
                    if (frame[0] == Welcome)
                        _ping = (int)(now - link.HelloSent);
                    _inbox.Enqueue(new Incoming { Link = link, Frame = frame });
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException || e is ArgumentException)
            {
            }
            lock (link)
            {
                if (!link.Closing)
                    _inbox.Enqueue(new Incoming { Link = link, Cause = cause });
            }
        }

        // Main thread, once a frame: what arrived before this frame, in order.
        internal void Dispatch()
        {
            // A device without network loses its link (the relay sees it leave).
            if (_link != null && _state != State.Connecting && _state != State.Disconnecting
                && (_link.Clock.ElapsedMilliseconds - _link.LastReceived > TimeoutMs
                    || Application.internetReachability == NetworkReachability.NotReachable))
                Finish(DisconnectCause.TimeoutDisconnect);
            Incoming item;
            for (int n = _inbox.Count; n > 0 && _inbox.TryDequeue(out item); n--)
            {
                if (item.Link != _link)
                    continue;
                if (item.Frame == null)
                    Finish(item.Cause);
                else if (!item.Link.Closing)
                    Handle(item.Frame);
            }
        }

        void Handle(byte[] frame)
        {
            var r = new BinaryReader(new MemoryStream(frame, 1, frame.Length - 1));
            switch (frame[0])
            {
                case Welcome:
                    Region = r.ReadString();
                    Server = MasterServer;
                    _state = State.Ready;
                    Call("OnConnectedToMaster", t => t.OnConnectedToMaster());
                    break;
                case Joined:
                    var room = new Room(r.ReadString(), r.ReadByte());
                    bool created = r.ReadBoolean();
                    LocalPlayer.ActorNumber = r.ReadInt32();
                    room.MasterClientId = r.ReadInt32();
                    for (int n = r.ReadInt32(); n > 0; n--)
                    {
                        Player player = ReadPlayer(r);
                        room.Players[player.ActorNumber] = player;
                    }
                    Room = room;
                    Server = GameServer;
                    _state = State.Ready;
                    if (created)
                        Call("OnCreatedRoom", t => t.OnCreatedRoom());
                    Call("OnJoinedRoom", t => t.OnJoinedRoom());
                    break;
                case OpFailed:
                    byte op = r.ReadByte();
                    short code = r.ReadInt16();
                    string message = r.ReadString();
                    _state = State.Ready;
                    if (op == CreateRoom)
                        Call("OnCreateRoomFailed " + code, t => t.OnCreateRoomFailed(code, message));
                    else
                        Call("OnJoinRoomFailed " + code, t => t.OnJoinRoomFailed(code, message));
                    break;
                case PlayerEntered:
                    Player entered = ReadPlayer(r);
                    Room.Players[entered.ActorNumber] = entered;
                    Call("OnPlayerEnteredRoom", t => t.OnPlayerEnteredRoom(entered));
                    break;
                case PlayerLeft:
                    Player left = Room.Players[r.ReadInt32()];
                    // The master client is replaced without a callback here; PUN calls
                    // OnMasterClientSwitched when it changes.
                    Room.MasterClientId = r.ReadInt32();
                    Room.Players.Remove(left.ActorNumber);
                    DestroyObjectsOf(left.ActorNumber);
                    Call("OnPlayerLeftRoom", t => t.OnPlayerLeftRoom(left));
                    break;
                // The player is updated without a callback here; PUN calls
                // OnPlayerPropertiesUpdate with the changed properties.
                case PlayerProperties:
                    Player changed;
                    if (Room.Players.TryGetValue(r.ReadInt32(), out changed))
                    {
                        changed.NickName = r.ReadString();
                        changed.CustomProperties = ReadProperties(r);
                    }
                    break;
                case Event:
                    r.ReadInt32();
                    r.ReadByte();
                    var photonEvent = new EventData { Code = r.ReadByte(), CustomData = ReadValue(r) };
                    Log(2, "OnEvent " + photonEvent.Code);
                    // Only enabled MonoBehaviourPunCallbacks that implement IOnEventCallback get
                    // events here; PUN delivers them to any registered callback target with that
                    // interface and to NetworkingClient.EventReceived.
                    foreach (MonoBehaviourPunCallbacks t in _targets.ToArray())
                    {
                        Type callback = t == null ? null : t.GetType().GetInterface("Photon.Realtime.IOnEventCallback");
                        if (callback != null)
                            callback.GetMethod("OnEvent").Invoke(t, BindingFlags.DoNotWrapExceptions, null, new object[] { photonEvent }, null);
                    }
                    break;
                case RpcCall:
                    r.ReadInt32();
                    int viewId = r.ReadInt32();
                    ExecuteRpc(viewId, r.ReadString(), (object[])ReadValue(r));
                    break;
                case Instantiated:
                    int owner = r.ReadInt32();
                    string prefabName = r.ReadString();
                    var position = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                    var rotation = new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
                    var ids = new int[r.ReadInt32()];
                    for (int i = 0; i < ids.Length; i++)
                        ids[i] = r.ReadInt32();
                    Spawn(prefabName, position, rotation, owner, ids);
                    break;
                case PlayerObjectsDestroyed:
                    r.ReadInt32();
                    DestroyObjectsOf(r.ReadInt32());
                    break;
            }
        }

        // Leaving the room (by a disconnect) takes its network objects away, as in PUN; then OnLeftRoom, OnDisconnected.
        void Finish(DisconnectCause cause)
        {
            _link.Close(null);
            _link = null;
            _state = State.Disconnected;
            if (Room != null)
            {
                foreach (PhotonView view in _views.Values.ToArray())
                    if (view != null)
                        Object.Destroy(view.gameObject);
                _views.Clear();
                Room = null;
                LocalPlayer.ActorNumber = -1;
                Call("OnLeftRoom", t => t.OnLeftRoom());
            }
            Call("OnDisconnected " + cause, t => t.OnDisconnected(cause));
        }

        internal void Disconnect()
        {
            if (_link == null || _state == State.Disconnecting)
                return;
            _link.Close(Frame(Bye, null));
            _state = State.Disconnecting;
            _inbox.Enqueue(new Incoming { Link = _link, Cause = DisconnectCause.DisconnectByClientLogic });
        }

        internal bool Join(byte op, string roomName, RoomOptions options)
        {
            if (_state != State.Ready || Room != null)
            {
                Debug.LogError("Joining room " + roomName + " failed. Client is in state " + _state + (Room != null ? ", in a room." : "."));
                return false;
            }
            _state = State.Joining;
            Write(_link, Frame(op, w =>
            {
                w.Write(roomName);
                // Only MaxPlayers and EmptyRoomTtl reach the relay here; PUN also sends the other
                // room options, such as visibility, PlayerTtl and custom room properties.
                if (op != JoinRoom)
                {
                    w.Write(options == null ? (byte)0 : options.MaxPlayers);
                    w.Write(options == null ? 0 : options.EmptyRoomTtl);
                }
            }));
            return true;
        }

        internal bool RaiseEvent(byte eventCode, object content, byte receivers)
        {
            if (Room == null)
            {
                Debug.LogWarning("RaiseEvent(" + eventCode + ") failed. Your event is not being sent! Check if your are in a Room");
                return false;
            }
            Write(_link, Frame(RaiseEventOp, w =>
            {
                w.Write(receivers);
                w.Write(eventCode);
                WriteValue(w, content);
            }));
            return true;
        }

        internal void SendRpc(PhotonView view, string methodName, object[] parameters)
        {
            if (Room == null || view.ViewID == 0)
            {
                Debug.LogError("PhotonView.RPC(" + methodName + ") failed: the view has no ViewID or the client is not in a room.");
                return;
            }
            Log(2, "RPC " + methodName + " to view " + view.ViewID);
            Write(_link, Frame(Rpc, w =>
            {
                w.Write(view.ViewID);
                w.Write(methodName);
                WriteValue(w, parameters ?? new object[0]);
            }));
        }

        // Every component on the view's GameObject that has the method marked [PunRPC] with fitting parameters runs it.
        void ExecuteRpc(int viewId, string methodName, object[] args)
        {
            PhotonView view;
            if (!_views.TryGetValue(viewId, out view) || view == null)
            {
                Debug.LogError("Received RPC \"" + methodName + "\" for viewID " + viewId + " but this PhotonView does not exist!");
                return;
            }
            bool found = false;
            foreach (MonoBehaviour behaviour in view.GetComponents<MonoBehaviour>())
            {
                foreach (MethodInfo method in behaviour.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name != methodName || !method.IsDefined(typeof(PunRPC), true) || parameters.Length != args.Length)
                        continue;
                    if (parameters.Where((p, i) => args[i] == null ? p.ParameterType.IsValueType : !p.ParameterType.IsInstanceOfType(args[i])).Any())
                        continue;
                    found = true;
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
                    break;
                }
            }
            if (!found)
                Debug.LogError("PhotonView with ID " + viewId + " has no method \"" + methodName + "\" marked with [PunRPC] that takes these parameters.");
        }

        internal GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            if (Room == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
                return null;
            }
            GameObject go = Spawn(prefabName, position, rotation, LocalPlayer.ActorNumber, null);
            if (go == null)
                return null;
            int[] ids = go.GetComponentsInChildren<PhotonView>(true).Select(v => v.ViewID).ToArray();
            Write(_link, Frame(InstantiateOp, w =>
            {
                w.Write(prefabName);
                foreach (float f in new[] { position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w })
                    w.Write(f);
                w.Write(ids.Length);
                foreach (int id in ids)
                    w.Write(id);
            }));
            return go;
        }

        // The Resources prefab is copied while inactive, so its scripts wake up with their views' ids set.
        // ids null: new ids of the local player.
        GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner, int[] ids)
        {
            var prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
                return null;
            }
            bool wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject go = Object.Instantiate(prefab, position, rotation);
            prefab.SetActive(wasActive);
            PhotonView[] views = go.GetComponentsInChildren<PhotonView>(true);
            // A PhotonView is added to a prefab that has none; PUN instead logs an error and
            // instantiates nothing.
            if (views.Length == 0)
                views = new[] { go.AddComponent<PhotonView>() };
            for (int i = 0; i < views.Length; i++)
            {
                views[i].ViewID = ids == null ? NextViewId() : i < ids.Length ? ids[i] : 0;
                views[i].OwnerActor = owner;
                _views[views[i].ViewID] = views[i];
            }
            // OnPhotonInstantiate of IPunInstantiateMagicCallback is not called on the new object
            // here, unlike PUN, which calls it.
            Log(2, "Instantiated " + prefabName + " for actor " + owner);
            go.SetActive(wasActive);
            return go;
        }

        int NextViewId()
        {
            int id;
            do
            {
                _lastViewSubId = _lastViewSubId % 999 + 1;
                id = LocalPlayer.ActorNumber * 1000 + _lastViewSubId;
            }
            while (_views.ContainsKey(id));
            return id;
        }

        internal void DestroyPlayerObjects(int actor)
        {
            // There is no ownership check here; PUN lets only the player itself or the master
            // client destroy a player's objects and logs an error otherwise.
            if (Room != null)
                Write(_link, Frame(DestroyPlayerObjectsOp, w => w.Write(actor)));
            DestroyObjectsOf(actor);
        }

        void DestroyObjectsOf(int actor)
        {
            foreach (PhotonView view in _views.Values.ToArray())
            {
                if (view != null && view.OwnerActor == actor)
                {
                    _views.Remove(view.ViewID);
                    Object.Destroy(view.gameObject);
                }
            }
        }

        // The nick name and properties go with the hello, and to the relay whenever they change while connected.
        internal void SendLocalPlayer()
        {
            if (_state == State.Ready || _state == State.Joining)
                Write(_link, Frame(SetProperties, WriteLocalPlayer));
        }

        void WriteLocalPlayer(BinaryWriter w)
        {
            w.Write(LocalPlayer.NickName ?? "");
            var ms = new MemoryStream();
            using (var pw = new BinaryWriter(ms))
                WriteValue(pw, LocalPlayer.CustomProperties);
            byte[] properties = ms.ToArray();
            w.Write(properties.Length);
            w.Write(properties);
        }

        Player ReadPlayer(BinaryReader r)
        {
            int actor = r.ReadInt32();
            Player player = actor == LocalPlayer.ActorNumber ? LocalPlayer : new Player(actor, false);
            string nickName = r.ReadString();
            Hashtable properties = ReadProperties(r);
            if (!player.IsLocal)
            {
                player.NickName = nickName;
                player.CustomProperties = properties;
            }
            return player;
        }

        static Hashtable ReadProperties(BinaryReader r)
        {
            byte[] bytes = r.ReadBytes(r.ReadInt32());
            return bytes.Length == 0 ? new Hashtable() : (Hashtable)ReadValue(new BinaryReader(new MemoryStream(bytes)));
        }

        void Call(string name, Action<MonoBehaviourPunCallbacks> callback)
        {
            Log(1, name);
            foreach (MonoBehaviourPunCallbacks target in _targets.ToArray())
                if (target != null)
                    callback(target);
        }

        // PunLogLevel: Informational (1) logs the callbacks, Full (2) also events, RPCs and instantiations.
        static void Log(int level, string message)
        {
            if (PhotonNetwork.LogLevel != null && Convert.ToInt32(PhotonNetwork.LogLevel) >= level)
                Debug.Log("PUN: " + message);
        }

        static void Write(Link link, byte[] frame)
        {
            lock (link)
            {
                try
                {
                    if (!link.Closing && link.Stream != null)
                        link.Stream.Write(frame, 0, frame.Length);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    // the reader thread reports the lost link
                }
            }
        }

        // The values Photon carries: primitives, strings, byte arrays, enums (by type name, so the peer gets the
        // same enum back), object arrays and Hashtables.
        static void WriteValue(BinaryWriter w, object value)
        {
            switch (value)
            {
                case null: w.Write((byte)0); break;
                case bool v: w.Write((byte)1); w.Write(v); break;
                case byte v: w.Write((byte)2); w.Write(v); break;
                case short v: w.Write((byte)3); w.Write(v); break;
                case int v: w.Write((byte)4); w.Write(v); break;
                case long v: w.Write((byte)5); w.Write(v); break;
                case float v: w.Write((byte)6); w.Write(v); break;
                case double v: w.Write((byte)7); w.Write(v); break;
                case string v: w.Write((byte)8); w.Write(v); break;
                case byte[] v: w.Write((byte)9); w.Write(v.Length); w.Write(v); break;
                case Enum v:
                    w.Write((byte)10);
                    w.Write(v.GetType().FullName + ", " + v.GetType().Assembly.GetName().Name);
                    w.Write(Convert.ToInt64(v));
                    break;
                case object[] v:
                    w.Write((byte)11);
                    w.Write(v.Length);
                    foreach (object item in v)
                        WriteValue(w, item);
                    break;
                case Hashtable v:
                    w.Write((byte)12);
                    w.Write(v.Count);
                    foreach (KeyValuePair<object, object> entry in v)
                    {
                        WriteValue(w, entry.Key);
                        WriteValue(w, entry.Value);
                    }
                    break;
                // Types that PUN registers or Photon serializes natively, such as Vector3,
                // Quaternion, Player, typed arrays like int[] and dictionaries, are not handled
                // here and throw.
                default:
                    throw new ArgumentException("Photon cannot serialize a value of type " + value.GetType());
            }
        }

        static object ReadValue(BinaryReader r)
        {
            switch (r.ReadByte())
            {
                case 1: return r.ReadBoolean();
                case 2: return r.ReadByte();
                case 3: return r.ReadInt16();
                case 4: return r.ReadInt32();
                case 5: return r.ReadInt64();
                case 6: return r.ReadSingle();
                case 7: return r.ReadDouble();
                case 8: return r.ReadString();
                case 9: return r.ReadBytes(r.ReadInt32());
                case 10:
                    Type type = Type.GetType(r.ReadString());
                    long number = r.ReadInt64();
                    return type != null && type.IsEnum ? Enum.ToObject(type, number) : number;
                case 11:
                    var array = new object[r.ReadInt32()];
                    for (int i = 0; i < array.Length; i++)
                        array[i] = ReadValue(r);
                    return array;
                case 12:
                    var table = new Hashtable();
                    for (int n = r.ReadInt32(); n > 0; n--)
                        table[ReadValue(r)] = ReadValue(r);
                    return table;
                default:
                    return null;
            }
        }
    }

    // The hidden DontDestroyOnLoad object's script: dispatches what the relay sent, once a frame.
    internal sealed class PhotonHandler : MonoBehaviour
    {
        internal PunClient Client;

        void Update()
        {
            if (Client != null)
                Client.Dispatch();
        }
    }
}
