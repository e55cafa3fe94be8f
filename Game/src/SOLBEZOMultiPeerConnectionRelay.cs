/*
 * Handles MultiPeer control messages carried under negative command IDs. It sends a
 * manual-disconnect command to a peer and, when one arrives, raises OnManualDisconnect with the
 * sending peer's ID. The MultiPeer manager creates it, calls Init and Deinit, and forwards
 * negatively numbered raw messages to HandleConnectionMessage.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;
using Prime31;

public class SOLBEZOMultiPeerConnectionRelay
{
    // EVENTS
    public event Action<string> OnManualDisconnect;

    // FUNCTION REFERENCES
    // None

    // CLASSES
    // None

    // ENUMS
    // None

    // GAME OBJECTS
    // None

    // COMPONENTS
    // None

    // DATA MEMBERS
    protected static SOLBEZOMultiPeerConnectionRelay _singleton;

    public void Init()
    {
        _singleton = this;
    }

    public void Deinit()
    {
        if(_singleton == this)
        {
            _singleton = null;
        }
    }

    #region PUBLIC

    public void HandleConnectionMessage(string peerId, short commandId, NetworkReader reader)
    {
        SOLBEZOMultiPeerConnectionCmd command = ToCommand(commandId);

        if(command == SOLBEZOMultiPeerConnectionCmd.Invalid)
        {
            return;
        }
        else if(command == SOLBEZOMultiPeerConnectionCmd.ManualDisconnect)
        {
            OnManualDisconnect.fire(peerId);
        }
    }

    public void SendManualDisconnect(string targetPeerId)
    {
        NetworkWriter writer = new NetworkWriter();
        // The command ID as an Int16 is the whole payload; the receiving manager reads that Int16
        // first and routes a negative one here.
        writer.Write(ToShort(SOLBEZOMultiPeerConnectionCmd.ManualDisconnect));
        SOLBEZOMultiPeerManager.Singleton().SendRawDataCall(targetPeerId, writer, true);
    }

    #endregion

    #region PROTECTED

    protected short ToShort(SOLBEZOMultiPeerConnectionCmd command)
    {
        return (short)command;
    }

    protected SOLBEZOMultiPeerConnectionCmd ToCommand(short id)
    {
        SOLBEZOMultiPeerConnectionCmd command = (SOLBEZOMultiPeerConnectionCmd)id;
        // The manager passes -1 when the ID could not be read, and non-negative IDs go to
        // OnNetworkCall instead, so only -2 and below are accepted as commands.
        if (id >= -1)
        {
            Debug.LogError($"id of {id} is invalid!");
            command = SOLBEZOMultiPeerConnectionCmd.Invalid;
        }
        return command;
    }

    #endregion

    public static SOLBEZOMultiPeerConnectionRelay Singleton()
    {
        return _singleton;
    }
}
