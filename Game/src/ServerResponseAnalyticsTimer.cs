/*
 * Every 30 seconds under Scheduler, reports Photon ping and cloud region to analytics, but only
 * while connected and ready.
 */
using System.Collections;
using Photon.Pun;

public class ServerResponseAnalyticsTimer : ITimer
{
    public IEnumerator Tick()
    {
        if (PhotonNetwork.IsConnectedAndReady)
        {
            AnalyticsManager.Singleton().ServerResponse(PhotonNetwork.GetPing(), PhotonNetwork.CloudRegion);
        }

        yield return null;
    }

    public float delay { get { return 30; } }
}
