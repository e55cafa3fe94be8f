using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The two-device lock for pause, play pack, choose mode and buying a pass (NetworkedConflictHelper).
public class ConflictRulesTests
{
    const SOLBEZODisplayType A = SOLBEZODisplayType.Primary, B = SOLBEZODisplayType.Secondary;

    [Fact]
    public void AnActionPendingOnEitherDeviceRefusesEveryOtherUntilBothAreFreed()
    {
        RulesWorld.Boot();
        Wire.Make(A);
        Wire.Make(B);

        // Both tap at once, A twice: each device refuses the other's request and both are freed.
        NetworkedConflictHelper.TryAction(A, NetworkedAction.PlayPack);
        NetworkedConflictHelper.TryAction(A, NetworkedAction.ChooseMode);
        NetworkedConflictHelper.TryAction(B, NetworkedAction.PlayPack);
        Assert.Equal(new[] { "Primary DeterminePermission PlayPack", "Secondary DeterminePermission PlayPack" }, Wire.Deliver());
        Assert.Equal(new[] { "Secondary ReceivePermission PlayPack False", "Primary ReceivePermission PlayPack False" }, Wire.Deliver());
        Assert.Empty(Wire.Deliver());

        // Alone, A is granted; B stays locked until A has done it and told B so.
        NetworkedConflictHelper.TryAction(A, NetworkedAction.PlayPack);
        Assert.Equal(new[] { "Primary DeterminePermission PlayPack" }, Wire.Deliver());
        Assert.Equal(new[] { "Secondary ReceivePermission PlayPack True" }, Wire.Deliver());
        NetworkedConflictHelper.TryAction(B, NetworkedAction.ChooseMode);
        Assert.Equal(new[] { "Primary SendReceiptOfAction PlayPack" }, Wire.Deliver());
        Assert.Equal(new[] { "Secondary ActionReceivedByOtherDevice PlayPack" }, Wire.Deliver());
        Assert.Equal(new[] { "Primary ReenableInteractivity" }, Wire.Deliver());
        Assert.Empty(Wire.Deliver());

        NetworkedConflictHelper.TryAction(B, NetworkedAction.ChooseMode);
        Assert.Equal(new[] { "Secondary DeterminePermission ChooseMode" }, Wire.Deliver());
    }
}

// The network between two devices, a display each: a call reaches the other device's layer, which
// runs the base implementation as PUN's Cmd handlers do, when the test delivers it.
class Wire : SOLBEZONetworkLayer
{
    static readonly List<KeyValuePair<string, Action>> s_inFlight = new List<KeyValuePair<string, Action>>();
    bool _arriving;

    public static void Make(SOLBEZODisplayType displayType)
    {
        s_inFlight.Clear();
        GameObject go = new GameObject("Wire " + displayType);
        go.SetActive(false);
        go.AddComponent<Wire>()._displayType = displayType;
        go.SetActive(true);
    }

    // Delivers the calls in flight and names them; the calls they make go in the next round.
    public static List<string> Deliver()
    {
        List<KeyValuePair<string, Action>> round = new List<KeyValuePair<string, Action>>(s_inFlight);
        s_inFlight.Clear();
        round.ForEach(call => call.Value());
        return round.ConvertAll(call => call.Key);
    }

    // False for a call arriving from the other device: it runs here.
    bool Sent(string call, Action<Wire> arrive)
    {
        if (_arriving)
        {
            _arriving = false;
            return false;
        }
        Wire other = (Wire)Doubleton(_displayType.GetOtherDisplayType());
        s_inFlight.Add(new KeyValuePair<string, Action>(_displayType + " " + call, () => { other._arriving = true; arrive(other); }));
        return true;
    }

    public override void SOLBEZOCallDeterminePermission(NetworkedAction action)
    {
        if (!Sent("DeterminePermission " + action, w => w.SOLBEZOCallDeterminePermission(action)))
        {
            base.SOLBEZOCallDeterminePermission(action);
        }
    }

    public override void SOLBEZOCallReceivePermissionFromOtherDevice(NetworkedAction action, bool allowAction)
    {
        if (!Sent("ReceivePermission " + action + " " + allowAction, w => w.SOLBEZOCallReceivePermissionFromOtherDevice(action, allowAction)))
        {
            base.SOLBEZOCallReceivePermissionFromOtherDevice(action, allowAction);
        }
    }

    public override void SOLBEZOCallSendReceiptOfAction(NetworkedAction action)
    {
        if (!Sent("SendReceiptOfAction " + action, w => w.SOLBEZOCallSendReceiptOfAction(action)))
        {
            base.SOLBEZOCallSendReceiptOfAction(action);
        }
    }

    public override void SOLBEZOCallActionReceivedByOtherDevice(NetworkedAction action)
    {
        if (!Sent("ActionReceivedByOtherDevice " + action, w => w.SOLBEZOCallActionReceivedByOtherDevice(action)))
        {
            base.SOLBEZOCallActionReceivedByOtherDevice(action);
        }
    }

    public override void SOLBEZOCallReenableInteractivity()
    {
        if (!Sent("ReenableInteractivity", w => w.SOLBEZOCallReenableInteractivity()))
        {
            base.SOLBEZOCallReenableInteractivity();
        }
    }
}
