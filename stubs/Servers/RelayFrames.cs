// The frames of the Photon relay's wire protocol (stubs/Servers/PhotonRelay and the PUN stand-in's client): a
// little-endian length, a type byte, then the body. Built into both programs.
using System;
using System.Buffers.Binary;
using System.IO;

namespace Servers
{
    internal static class RelayFrames
    {
        public static byte[] Frame(byte type, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(0);
            w.Write(type);
            body?.Invoke(w);
            w.Flush();
            byte[] bytes = ms.ToArray();
            BinaryPrimitives.WriteInt32LittleEndian(bytes, bytes.Length - 4);
            return bytes;
        }

        public static byte[] ReadFrame(Stream s)
        {
            var head = new byte[4];
            if (s.ReadAtLeast(head, 4, false) < 4)
                return null;
            int length = BinaryPrimitives.ReadInt32LittleEndian(head);
            if (length < 1 || length > 16 << 20)
                throw new IOException("bad frame length " + length);
            var body = new byte[length];
            return s.ReadAtLeast(body, length, false) < length ? null : body;
        }
    }
}
