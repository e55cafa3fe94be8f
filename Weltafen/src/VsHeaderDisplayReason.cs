/*
 * Header display reasons: OutOfGeofence (0) or LocationServicesOff (1).
 */
namespace Weltafen {
public enum VsHeaderDisplayReason {
	OutOfGeofence,
	LocationServicesOff
}
}
