using UnityEngine.Networking;

/// <summary>
/// Thin subclass of NetworkReader over a fixed byte buffer, so game state can be read with the
/// extension reads in SOLBEZOSerializationMethods.
/// </summary>
public class SOLBEZOBufferReader : NetworkReader {
    public SOLBEZOBufferReader(byte[] buffer) : base(buffer) { }
}
