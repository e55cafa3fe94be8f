using UnityEngine.Networking;

/// <summary>
/// NetworkWriter under a game-specific name, filled through the Write extensions in
/// SOLBEZOSerializationMethods.
/// </summary>
public class SOLBEZOBufferWriter : NetworkWriter {
}
