/*
 * An asset listing network error presets plus a default preset. SortListByErrorCode orders the
 * list in place by ascending error code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[CreateAssetMenu( menuName = "ScriptableObject/NetworkErrorData", fileName = "NetworkErrorData" )]
public class NetworkErrorData : ScriptableObject
{
    public NetworkErrorPreset defaultErrorPreset;
    public List<NetworkErrorPreset> errorData;

    public void SortListByErrorCode()
    {
        errorData.Sort( delegate ( NetworkErrorPreset x, NetworkErrorPreset y )
        {
            // List.Sort is not stable, so presets with equal codes may end up in any order.
            return x.errorCode.CompareTo( y.errorCode );
        } );
    }
}
