// Stand-in for iOS AirPlay screen mirroring (the system side, no library): the TV becomes the second display and the app's native listener gets the message iOS sends.
using System.Reflection;
using UnityEngine;

namespace StandIn
{
    public static class AirPlay
    {
        // Turns mirroring on or off; the message reaches the listener object on a later frame, as UnitySendMessage does.
        public static void SetMirroring(bool on)
        {
            Display.SetDisplayCount(on ? 2 : 1);
            Later.Run(() =>
            {
                GameObject listener = GameObject.Find("SOLBEZOAirplayHelper");
                if (listener == null)
                {
                    return;
                }
                foreach (MonoBehaviour behaviour in listener.GetComponents<MonoBehaviour>())
                {
                    MethodInfo method = behaviour.GetType().GetMethod("ReceiveAirplayConnectedMessage", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    method?.Invoke(behaviour, new object[] { on ? "YES mirroring" : "NO" });
                }
            });
        }
    }
}
