/*
 * Keys for data-layer operations, paired with TrySucceedFail stages when callbacks are registered,
 * as for Login in VsUI_DemoGame. Values are positional, so inserting a member renumbers every
 * later one.
 */
namespace Weltafen {
public enum VsDataLayerAction {
	ApplicationInfo,
	Login,
	LoginPassword,
	LoginToken,
	Logout,
	Ping,
	RegistrationCheck,
	SignUp, 
	GetAgreements,
	AcceptAgreementsForGame,
	AcceptAgreementsForWeltafen,
	RegisterPlayer,
	CreateSession,
	EndSession,
	GetAvailableChallenges,
	GetActiveChallenges,
	GetHistoryChallenges,
	JoinChallenge,
	GetPrizes,
	RedeemPrize,
	ResendRedeemPrizeEmail,
	MarkPrizeFulfilled,
	ResendVerificationEmail,
	SendPasswordResetEmail,
	ChangePassword
}
}
