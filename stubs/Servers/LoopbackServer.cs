// What the servers here share: a TCP listener on 127.0.0.1, the thread that accepts its connections, and the log.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Servers
{
    public abstract class LoopbackServer
    {
        TcpListener _listener;

        public int Port { get; private set; }
        public TextWriter Log { get; set; }

        // Port 0 picks a free port; Port then tells which.
        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = GetType().Name }.Start();
        }

        public virtual void Stop() { _listener?.Stop(); }

        // A connection that has come in, on the accepting thread.
        protected abstract void Accepted(TcpClient client);

        protected void Print(string line)
        {
            TextWriter log = Log;
            if (log != null)
            {
                lock (log)
                {
                    log.WriteLine(line);
                    log.Flush();
                }
            }
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    Accepted(_listener.AcceptTcpClient());
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException) { }
        }
    }
}
