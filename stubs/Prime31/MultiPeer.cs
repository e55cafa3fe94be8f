// Stand-in for Prime31's MultiPeer plugin (Apple's MultipeerConnectivity: MultiPeerBinding's calls, MultiPeerManager's events):
// peers on this machine advertise, browse, invite and send raw data over loopback. Each peer listens on a TCP port of 127.0.0.1
// and announces it by UDP to a small range of ports there (MULTIPEER_PORT, default 5070, and the next 7), one per peer.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using StandIn;
using UnityEngine;

namespace Prime31
{
    // The plugin's events, raised on the main thread.
    public static class MultiPeerManager
    {
        public static event Action<MultiPeerDiscoveryInfo> foundPeerEvent;
        public static event Action<string> lostPeerEvent;
        // Asked when a peer invites this one: true accepts.
        public static event Func<string, bool> receivedInvitationEvent;
        public static event Action<string> peerDidChangeStateToConnectedEvent;
        public static event Action<string> peerDidChangeStateToNotConnectedEvent;
        public static event Action<string, byte[]> receivedRawDataEvent;

        internal static void FoundPeer(MultiPeerDiscoveryInfo info) { foundPeerEvent?.Invoke(info); }
        internal static void LostPeer(string peerId) { lostPeerEvent?.Invoke(peerId); }
        internal static bool Invited(string peerId) { return receivedInvitationEvent != null && receivedInvitationEvent(peerId); }
        internal static void Connected(string peerId) { peerDidChangeStateToConnectedEvent?.Invoke(peerId); }
        internal static void NotConnected(string peerId) { peerDidChangeStateToNotConnectedEvent?.Invoke(peerId); }
        internal static void ReceivedRawData(string peerId, byte[] data) { receivedRawDataEvent?.Invoke(peerId, data); }
    }

    public static class MultiPeerBinding
    {
        private static MultiPeerLink _link;

        // Advertises this peer with its discovery info and browses for the others of the service type.
        public static void start(string peerId, string serviceType, Dictionary<string, string> discoveryInfo)
        {
            stop();
            _link = new MultiPeerLink(peerId, serviceType, discoveryInfo);
        }

        public static void stopAdvertising()
        {
            _link?.StopAdvertising();
        }

        // Leaves every session and stops advertising and browsing.
        public static void stop()
        {
            _link?.Stop();
            _link = null;
        }

        public static void invitePeer(string peerId)
        {
            _link?.Invite(peerId);
        }

        // Loopback TCP is always reliable.
        public static bool sendRawData(string peerId, byte[] data, bool reliable)
        {
            // The reliable flag is ignored here, so every send arrives complete and in order,
            // whereas MultipeerConnectivity's unreliable mode may drop or reorder data; code that
            // copes with lost packets on a device is never exercised by this stub.
            return _link != null && _link.Send(peerId, data);
        }
    }

    // One started peer: its listener, its discovery socket and its sessions. Threads only queue; the events run on the main thread.
    internal sealed class MultiPeerLink
    {
        private const int Slots = 8, AnnounceMs = 500, LostMs = 2000;
        private const byte Invitation = 1, Acceptance = 2, RawData = 3;

        private sealed class Announcement
        {
            public string service, peer;
            public int port;
            public bool bye;
            public Dictionary<string, string> info;
        }

        private readonly string _id, _service;
        private readonly Dictionary<string, string> _info;
        private readonly int _base, _port;
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly UdpClient _udp;
        private readonly Timer _timer;
        // Found peers: their TCP port and when they were last heard.
        private readonly Dictionary<string, KeyValuePair<int, long>> _found = new Dictionary<string, KeyValuePair<int, long>>();
        private readonly Dictionary<string, TcpClient> _sessions = new Dictionary<string, TcpClient>();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private volatile bool _advertising = true, _stopped;

        internal MultiPeerLink(string id, string service, Dictionary<string, string> info)
        {
            _id = id;
            _service = service;
            _info = info;
            string port = Environment.GetEnvironmentVariable("MULTIPEER_PORT");
            _base = string.IsNullOrEmpty(port) ? 5070 : int.Parse(port);
            _listener.Start();
            _port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            for (int i = 0; i < Slots && _udp == null; i++)
            {
                try
                {
                    _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, _base + i));
                }
                catch (SocketException)
                {
                }
            }
            if (_udp == null)
            {
                Debug.LogWarning($"MultiPeer: ports {_base}-{_base + Slots - 1} are taken; this peer announces itself but finds no one");
                _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            }
            Run(AcceptInvitations);
            Run(Browse);
            _timer = new Timer(_ => Tick(), null, 0, AnnounceMs);
        }

        internal void StopAdvertising()
        {
            _advertising = false;
            Announce(true);
        }

        internal void Stop()
        {
            _stopped = true;
            _timer.Dispose();
            Announce(true);
            _listener.Stop();
            _udp.Close();
            lock (_clients)
            {
                _clients.ForEach(c => c.Close());
            }
        }

        internal void Invite(string peer)
        {
            int port;
            lock (_found)
            {
                if (!_found.ContainsKey(peer))
                {
                    Debug.LogError("MultiPeer: no peer " + peer + " to invite");
                    return;
                }
                port = _found[peer].Key;
            }
            Run(() =>
            {
                TcpClient client = Track(new TcpClient { NoDelay = true });
                try
                {
                    client.Connect(IPAddress.Loopback, port);
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                }
                Write(client, Invitation, Encoding.UTF8.GetBytes(_id));
                Serve(client, peer);
            });
        }

        internal bool Send(string peer, byte[] data)
        {
            TcpClient client;
            lock (_sessions)
            {
                _sessions.TryGetValue(peer, out client);
            }
            return client != null && Write(client, RawData, data);
        }

        // Every half second: announce while advertising, and lose the peers not heard from for a while.
        private void Tick()
        {
            if (_advertising)
            {
                Announce(false);
            }
            long now = Environment.TickCount64;
            lock (_found)
            {
                foreach (string peer in new List<string>(_found.Keys))
                {
                    if (now - _found[peer].Value > LostMs)
                    {
                        _found.Remove(peer);
                        Raise(() => MultiPeerManager.LostPeer(peer));
                    }
                }
            }
        }

        private void Announce(bool bye)
        {
            Announcement announcement = new Announcement { service = _service, peer = _id, port = _port, bye = bye, info = _info };
            byte[] datagram = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(announcement));
            for (int i = 0; i < Slots; i++)
            {
                try
                {
                    _udp.Send(datagram, datagram.Length, new IPEndPoint(IPAddress.Loopback, _base + i));
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                {
                }
            }
        }

        // The announcements of the other peers of the service type: new ones are found, a goodbye loses one.
        private void Browse()
        {
            IPEndPoint from = null;
            while (!_stopped)
            {
                Announcement a;
                try
                {
                    a = JsonConvert.DeserializeObject<Announcement>(Encoding.UTF8.GetString(_udp.Receive(ref from)));
                }
                catch (Exception e) when (e is SocketException || e is JsonException)
                {
                    continue;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                if (a == null || a.service != _service || a.peer == _id)
                {
                    continue;
                }
                lock (_found)
                {
                    bool known = _found.Remove(a.peer);
                    if (a.bye && known)
                    {
                        Raise(() => MultiPeerManager.LostPeer(a.peer));
                    }
                    else if (!a.bye)
                    {
                        _found[a.peer] = new KeyValuePair<int, long>(a.port, Environment.TickCount64);
                        if (!known)
                        {
                            Raise(() => MultiPeerManager.FoundPeer(new MultiPeerDiscoveryInfo(a.peer, a.info)));
                        }
                    }
                }
            }
        }

        private void AcceptInvitations()
        {
            try
            {
                while (true)
                {
                    TcpClient client = Track(_listener.AcceptTcpClient());
                    Run(() => Serve(client, null));
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        // Reads a session: the invitation (from a peer) or its answer (to a peer), then raw data until either side leaves.
        private void Serve(TcpClient client, string peer)
        {
            bool outgoing = peer != null;
            try
            {
                Stream stream = client.GetStream();
                byte[] frame;
                while ((frame = ReadFrame(stream)) != null)
                {
                    if (frame[0] == Invitation)
                    {
                        peer = Encoding.UTF8.GetString(frame, 1, frame.Length - 1);
                        string from = peer;
                        Raise(() => Answer(client, from));
                    }
                    else if (frame[0] == Acceptance)
                    {
                        Join(client, peer);
                    }
                    else if (frame[0] == RawData)
                    {
                        byte[] data = frame.AsSpan(1).ToArray();
                        string from = peer;
                        Raise(() => MultiPeerManager.ReceivedRawData(from, data));
                    }
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
            client.Close();
            lock (_sessions)
            {
                bool joined = peer != null && _sessions.TryGetValue(peer, out TcpClient known) && known == client;
                if (joined)
                {
                    _sessions.Remove(peer);
                }
                if (joined || outgoing)
                {
                    Raise(() => MultiPeerManager.NotConnected(peer));
                }
            }
        }

        // Main thread: the game decides; an accepted invitation is a session on both sides.
        private void Answer(TcpClient client, string peer)
        {
            if (MultiPeerManager.Invited(peer))
            {
                Join(client, peer);
                Write(client, Acceptance, new byte[0]);
            }
            else
            {
                client.Close();
            }
        }

        private void Join(TcpClient client, string peer)
        {
            lock (_sessions)
            {
                _sessions[peer] = client;
                Raise(() => MultiPeerManager.Connected(peer));
            }
        }

        // Runs the event on the main thread at the next frame, unless this peer has stopped by then.
        private void Raise(Action action)
        {
            Engine.Later(() =>
            {
                if (!_stopped)
                {
                    action();
                }
            });
        }

        private TcpClient Track(TcpClient client)
        {
            lock (_clients)
            {
                _clients.Add(client);
            }
            return client;
        }

        private static void Run(ThreadStart body)
        {
            new Thread(body) { IsBackground = true, Name = "MultiPeer" }.Start();
        }

        // A frame: its length (4 bytes), its type (1 byte), its payload. False once the session is gone.
        private static bool Write(TcpClient client, byte type, byte[] payload)
        {
            byte[] frame = new byte[5 + payload.Length];
            BinaryPrimitives.WriteInt32LittleEndian(frame, 1 + payload.Length);
            frame[4] = type;
            payload.CopyTo(frame, 5);
            try
            {
                lock (client)
                {
                    client.GetStream().Write(frame, 0, frame.Length);
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return false;
            }
        }

        private static byte[] ReadFrame(Stream stream)
        {
            byte[] length = new byte[4];
            if (stream.ReadAtLeast(length, 4, false) < 4)
            {
                return null;
            }
            byte[] frame = new byte[BinaryPrimitives.ReadInt32LittleEndian(length)];
            return stream.ReadAtLeast(frame, frame.Length, false) < frame.Length ? null : frame;
        }
    }
}
