using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Phones on Photon and on MultiPeer speak one wire protocol: an id means the same call in both.
public class NetworkIdsRulesTests
{
    [Fact]
    public void EveryIdRunsTheSameHandlerInThePunAndTheMultiPeerLayer()
    {
        RulesWorld.Boot();
        Dictionary<short, string> pun = Handlers<SOLBEZONetworkLayerPUN>();
        Dictionary<short, string> multiPeer = Handlers<SOLBEZONetworkLayerMultiPeer>();

        Assert.Equal(148, pun.Count);
        Assert.Equal(multiPeer.OrderBy(p => p.Key), pun.OrderBy(p => p.Key));
    }

    // A MultiPeer device name is cut to the bytes its broadcast holds, a character that doesn't fit being left out whole.
    [Fact]
    public void ADeviceNameCutToTheBroadcastsSizeKeepsWholeCharacters()
    {
        string name = new string('a', 60) + "\U0001F600";
        Assert.Equal(new string('a', 60), name.ShortenToUTF8ByteSize(SOLBEZOMultiPeerManager.MAX_DEVICE_NAME_BYTE_SIZE));
    }

    // The layer's id table, built in Awake (which stops after it here, no device being connected).
    static Dictionary<short, string> Handlers<T>() where T : SOLBEZONetworkLayer
    {
        T layer = new GameObject(typeof(T).Name).AddComponent<T>();
        Dictionary<short, Action<SOLBEZOBufferReader>> table = (Dictionary<short, Action<SOLBEZOBufferReader>>)typeof(T).GetField("_functionTable", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(layer);
        return table.ToDictionary(p => p.Key, p => p.Value.Method.Name);
    }
}
