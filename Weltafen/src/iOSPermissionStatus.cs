/*
 * Enum of iOS permission states, declared in the global namespace rather than in Weltafen.
 */
using UnityEngine;

public enum iOSPermissionStatus {
    notDetermined,
    restricted,
    denied,
    authorizedAlways,
    authorizedWhenInUse,
    disabled
}
