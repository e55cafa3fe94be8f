/// <summary>
/// Network error codes with explicit values that are not contiguous. Setup and connection errors
/// run from 69 to 81, None is 0 and Ninjas is -4. The remaining codes are spread from 343 up to
/// 32767. Declaration order does not follow the numbers: PUN_DisconnectByClientLogic is 802 but is
/// listed before 801. Every value is distinct, so casting an integer back to this enum lands on at
/// most one name.
/// </summary>
public enum SOLBEZONetworkError
{
	BroadcastTimeout = 69,
	ConnectionManuallyCancelled = 70,
	CastConnectionFailed_NoError = 71,
	CastConnectionFailed_ErrorCodeMalformed = 72,
	CastConnectionFailed_GooglePlayServicesUpdateRequired = 73,
	CastConnectionFailed_RemoteDisplayConfigurationRejected = 74,
	CastConnectionFailed_RemoteDisplayUnsupported = 75,
	AirplayConnectionFailed_UserClosedPopup = 76,
	AirplayConnectionFailed_WifiDisconnected = 77,
	UnimplementedConnectionType = 78,
	DisconnectionBeforeSetupComplete = 79,
	DisconnectDuringReconstruction = 80,
	MismatchedAppVersion = 81,
	None = 0,
	Ninjas = -4,
	ConnectToServerFailed = 404,
	CodeLedToAbandonedRoom = 343,
	LostInternetConnection = 788,
	LostWifiConnection = 789,
	PUN_DisconnectByServerUserLimit = 790,
	PUN_ExceptionOnConnect = 791,
	PUN_DisconnectByServer = 792,
	PUN_TimeoutDisconnect = 793,
	PUN_Exception = 794,
	PUN_InvalidAuthentication = 32767,
	PUN_MaxCcuReached = 32757,
	PUN_InvalidRegion = 32756,
	PUN_OperationNotAllowedInCurrentState = 798,
	PUN_CustomAuthenticationFailed = 32755,
	PUN_DisconnectByServerLogic = 800,
	PUN_AuthenticationTicketExpired = 32753,
	PUN_DisconnectByClientLogic = 802,
	PUN_DisconnectByServerReasonUnknown = 801
}
