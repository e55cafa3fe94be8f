/*
 * Identifies backend endpoints. Its numbering does not line up with VsDataLayerAction (Ping is 1
 * here but 5 there), so map between them by name, not by cast.
 */
namespace Weltafen {
public enum VsEndpointIdentity {
	ApplicationInfo,
	Ping,
	RegistrationCheck,
	SignUp,
	GetAgreements,
	AcceptGameAgreements,
	AcceptWeltafenAgreements,
	CreateSession,
	EndSession,
	GetAvailableChallenges,
	GetActiveChallenges,
	GetHistoryChallenges,
	JoinChallenge,
	GetPrizes,
	RedeemPrize,
	ResendVerificationEmail,
	ResendRedeemPrizeEmail,
	SendPasswordResetEmail,
	ChangePassword,
	Login,
	ProgressEvent,
	MarkPrizeFulfilled,
	RegisterPlayer,
}
}
