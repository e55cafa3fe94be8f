using System.Collections.Generic;
using Photon.Pun;
using UnityEngine;


/// <summary>
/// Connecting state for Photon; the room is already joined, so the connection succeeds at once.
/// </summary>
public class SOLBEZOStateConnecting_PUN
    : SOLBEZOStateConnecting
{
    /// <summary>
	/// Override your base constructor, runs when instantiated
	/// </summary>
    public SOLBEZOStateConnecting_PUN() { }






    protected override void CacheTimeoutLengthFromConfigFile()
    {
        _timeoutLength = SOLBEZOConfig.Singleton().connectionTimeoutPUN;
    }






    /// <summary>
	/// Method that implementations of manager state classes should override in-order to add additional network layers
	/// based on the connection type.
	/// </summary>
	protected override List<SOLBEZONetworkLayer> SpawnNetworkLayers()
    {
        // Only the master client creates the networked layer, and PhotonNetwork.Instantiate copies
        // it to the others; every other client returns null.
        if (PhotonNetwork.IsMasterClient)
        {
            List<SOLBEZONetworkLayer> networkLayers = new List<SOLBEZONetworkLayer>();
            var go = PhotonNetwork.Instantiate("SOLBEZONetworkLayerPUN", Vector3.zero, new Quaternion(), 0);
            networkLayers.Add(go.GetComponent<SOLBEZONetworkLayerPUN>());

            return networkLayers;
        }
        return null;
    }

    /// <summary>
    /// Success is reported straight away on both the Connect and Respond paths.
    /// </summary>
    protected override void Connect(bool beServer)
    {
        base.Connect(beServer);

        // Inform super-class class that we've connected successfully
        ConnectionSucceeded();
    }

    protected override void Respond(bool beServer)
    {
        base.Respond(beServer);

        // Inform super-class class that we've connected successfully
        ConnectionSucceeded();
    }
}
