/*
 * Page identifiers. VsUIPageManager uses each value as a list index, so the member order must
 * exactly match its constructor's registration order.
 */
namespace Weltafen {
public enum VsUIPage {
	AboutWeltafen,
	ExplanationOfLocationPermission,
	SignUpForm,
	Login,
	EnterEmailResetPassword,
	TurnOnLocationPopUp,
	ChallengesAndPrizes,
	ChallengeDetails,
	ChallengeInProgressDetails,
	PrizeDetailsPopUp,
	PrizeDetailsAction,
	SweepstakeDetails,
	ChallengeWon,
	AccountSettings,
	ChangePassword,
	AlmostThere,
	TimeOut,
	SweepstakesEmailSent,
	PasswordChangedSuccessfully,
	NewTOSPopup,
	ChallengeStarted,
	PasswordResetEmailSent,
	GenericMessage
}
}
