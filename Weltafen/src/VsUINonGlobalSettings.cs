/*
 * Holds per-screen UI settings as a partial ScriptableObject. Each screen or popup has one
 * serialized struct field that gathers its texts, sprites, colors and font choices. The structs
 * are value types, so each one is stored inline in the asset, and a local copy taken from it is
 * detached. This class defines its own nested FontSettings with an Enabled flag. Inside this class
 * that name never refers to VsUIGlobalSettings.FontSettings, and values of the two types cannot be
 * assigned to each other.
 */
using UnityEngine;

namespace Weltafen
{
	public partial class VsUINonGlobalSettings : ScriptableObject
	{

		/// <summary>
		/// For a struct, new with no arguments yields the default value, so these initializers give
		/// only zero or null fields until the asset's stored values are loaded.
		/// </summary>
		public AboutWeltafenVariables                     AboutWeltafen                     = new AboutWeltafenVariables ();
		public AccountSettingsVariables                    AccountSettings                    = new AccountSettingsVariables ();
		public AlmostThereVariables                        AlmostThere                        = new AlmostThereVariables ();
		public ChallengeDetailsVariables                   ChallengeDetails                   = new ChallengeDetailsVariables ();
		public ChallengeInProgressDetailsVariables         ChallengeInProgressDetails         = new ChallengeInProgressDetailsVariables ();
		public ChallengeLostVariables                      ChallengeLost                      = new ChallengeLostVariables ();
		public ChallengeStartedVariables                   ChallengeStarted                   = new ChallengeStartedVariables ();
		public ChallengeWonVariables                       ChallengeWon                       = new ChallengeWonVariables ();
		public ChallengesAndPrizesVariables                ChallengesAndPrizes                = new ChallengesAndPrizesVariables ();
		public ChangePasswordVariables                     ChangePassword                     = new ChangePasswordVariables ();
		public EnterEmailResetPasswordVariables            EnterEmailResetPassword            = new EnterEmailResetPasswordVariables ();
		public ExplanationOfLocationPermissionVariables    ExplanationOfLocationPermission    = new ExplanationOfLocationPermissionVariables ();
		/// <summary>
		/// Writing through the field chain, as in Login.TitleText, changes this object; copying
		/// Login into a local first and editing that does not.
		/// </summary>
		public LoginVariables                              Login                              = new LoginVariables ();
		public NewTOSPopupVariables                        NewTOSPopup                        = new NewTOSPopupVariables ();
		public PasswordChangedSuccessfullyVariables        PasswordChangedSuccessfully        = new PasswordChangedSuccessfullyVariables ();
		public PasswordResetEmailSentVariables             PasswordResetEmailSent             = new PasswordResetEmailSentVariables ();
		public PrizeDetailsActionVariables                 PrizeDetailsAction                 = new PrizeDetailsActionVariables ();
		public PrizeDetailsVariables                       PrizeDetails                       = new PrizeDetailsVariables ();
		public PrizeNoLongerAvailableVariables             PrizeNoLongerAvailable             = new PrizeNoLongerAvailableVariables ();
		public SignUpFormVariables                         SignUpForm                         = new SignUpFormVariables ();
		public SweepstakeDetailsVariables                  SweepstakeDetails                  = new SweepstakeDetailsVariables ();
		public SweepstakesEmailSentVariables               SweepstakesEmailSent               = new SweepstakesEmailSentVariables ();
		public TimeOutVariables                            TimeOut                            = new TimeOutVariables ();
		public TurnOnLocationPopupVariables                TurnOnLocationPopUp                = new TurnOnLocationPopupVariables ();
		public GenericMessageVariables                     GenericMessage                     = new GenericMessageVariables ();




		/// <summary>
		/// Mixes button texts with a skip-button color, a menu background sprite and two font
		/// bundles.
		/// </summary>
		[System.Serializable]
		public struct AboutWeltafenVariables
		{
			public string      TitleText;
			public string      ExplanationText;
			public Sprite      PrizeImageSprite;
			public string      SignUpButtonText;
			public string      LoginButtonText;
			public string      SkipButtonText;
			public Color       SkipButtonColor;
			public Sprite      MenuBackgroundSprite;
			public FontSettings TitleFont;
			public FontSettings ExplanationFont;
		};

		[System.Serializable]
		public struct AccountSettingsVariables
		{
			/// <summary>
			/// Unlike most screens, fonts here are split into loose size, color and style fields,
			/// so there is no Enabled flag to switch them off.
			/// </summary>
			public Color      TopBarColor;
			public bool       TopBarShadowEnabled;
			public float      EmailAddressFontSize;
			public Color      EmailAddressFontColor;
			public TMPro.FontStyles EmailAddressFontStyle;
			public Color      MenuBackgroundColor;
			public float      ButtonFontSize;
			public Color      ButtonFontColor;
			public TMPro.FontStyles ButtonFontStyle;
			/// <summary>
			/// The border toggle and pressed tint for the account buttons are stored as loose
			/// fields rather than as a bundle.
			/// </summary>
			public bool       ButtonBorderEnabled;
			public Color      ButtonOnPressedColor;
		};

		[System.Serializable]
		public struct AlmostThereVariables
		{
			public string      TitleText;
			/// <summary>
			/// Four texts only, the title, the explanation and the resend and done labels, with no
			/// font entries.
			/// </summary>
			public string      ExplanationText;
			public string      ResendEmailButtonText;
			public string      DoneButtonText;
		};

		[System.Serializable]
		public struct ChallengeDetailsVariables
		{
			public Color      ShadowColor;
		};

		[System.Serializable]
		public struct ChallengeInProgressDetailsVariables
		{
			public FontSettings ChallengesButtonFont;
		};

		[System.Serializable]
		public struct ChallengeLostVariables
		{
			/// <summary>
			/// Only a title and a continue label; unlike the won screen, no font bundles.
			/// </summary>
			public string     TitleText;
			public string     ContinueButtonText;
		};

		[System.Serializable]
		public struct ChallengeStartedVariables
		{
			public string     TitleText;
			public string     ExplanationText;
			public string     ContinueButtonText;
			public FontSettings TitleFont;
		};

		[System.Serializable]
		public struct ChallengeWonVariables
		{
			public string TitleText;
			public string ExplanationText;
			public string ContinueButtonText;
			public FontSettings TitleFont;
			public FontSettings ExplanationFont;
		};

		[System.Serializable]
		public struct ChallengesAndPrizesVariables
		{
			/// <summary>
			/// Two tab styles share this struct: plain tabs with a background and underscore, and
			/// pill tabs with left, right and border sprites.
			/// </summary>
			public Sprite     TabBackgroundSprite;
			public Color      TabBackgroundColor;
			public Sprite     TabUnderscoreSprite;
			public Color      TabUnderscoreColor;
			public float      TabFontSize;
			public Color      TabFontColor;
			public TMPro.FontStyles TabFontStyles;
			public Sprite     PillTabBackgroundSprite;
			public Sprite     PillTabShadowSprite;
			public Sprite     PillTabLeftSprite;
			public Sprite     PillTabRightSprite;
			public Sprite     PillTabLeftBorderSprite;
			public Sprite     PillTabRightBorderSprite;
			/// <summary>
			/// Pill tabs keep separate selected and unselected colors for fill, border and text,
			/// plus one background and one shadow color.
			/// </summary>
			public Color      PillTabSelectedColor;
			public Color      PillTabUnselectedColor;
			public Color      PillTabSelectedBorderColor;
			public Color      PillTabUnselectedBorderColor;
			public Color      PillTabBackgroundColor;
			public Color      PillTabShadowColor;
			/// <summary>
			/// Only the pill-tab shadow has an on/off flag; the other loose colors here have none.
			/// </summary>
			public bool       PillTabShadowEnabled;
			public Color      PillTabSelectedTextColor;
			public Color      PillTabUnselectedTextColor;
			public float      PillTabFontSize;
			public TMPro.FontStyles PillTabFontStyle;
			public Sprite     BackgroundSprite;
			public float      TitleTextFontSize;
			public Color      TitleTextFontColor;
			public TMPro.FontStyles TitleTextFontStyle;
			public float      DescriptionTextFontSize;
			public Color      DescriptionTextFontColor;
			public TMPro.FontStyles DescriptionTextFontStyle;
			/// <summary>
			/// The small and large badge sprites share a single font size, color and style.
			/// </summary>
			public Sprite     UnseenBadgeSmall;
			public Sprite     UnseenBadgeLarge;
			public float      UnseenBadgeFontSize;
			public Color      UnseenBadgeFontColor;
			public TMPro.FontStyles UnseenBadgeFontStyle;
			/// <summary>
			/// Only these last three use the FontSettings bundle; all other text styling in this
			/// struct is loose fields.
			/// </summary>
			public FontSettings HomeButtonFont;
			public FontSettings MyAccountButtonFont;
			public FontSettings HeaderFont;
		};

		[System.Serializable]
		public struct ChangePasswordVariables
		{
			public string     TitleText;
			/// <summary>
			/// Three placeholders, one for each password field on the change form.
			/// </summary>
			public string     OldPasswordPlaceholderText;
			public string     NewPasswordPlaceholderText;
			public string     ConfirmPasswordPlaceholderText;
			public string     ChangePasswordButtonText;
			public string     CancelButtonText;
			public FontSettings TitleFont;
		};

		[System.Serializable]
		public struct EnterEmailResetPasswordVariables
		{
			public string               TitleText;
			public string               ExplanationText;
			public string               EmailAddressPlaceholderText;
			public string               ResetPasswordButtonText;
			public FontSettings         TitleFont;
			public FontSettings         ExplanationFont;
		};

		[System.Serializable]
		public struct ExplanationOfLocationPermissionVariables
		{
			public Sprite     LocationPermissionSprite;
			/// <summary>
			/// The display size is kept as its own Vector2 beside the sprite.
			/// </summary>
			public Vector2    LocationPermissionImageSize;
			public string     ExplanationText;
			public string     AllowButtonText;
		};

		[System.Serializable]
		public struct FontSettings
		{
			/// <summary>
			/// Enabled is the only field this version adds over VsUIGlobalSettings.FontSettings; in
			/// a fresh asset it is false.
			/// </summary>
			public bool              Enabled;
			public TMPro.TMP_FontAsset FontFamily;
			public Color             FontColor;
			public float             FontSize;
			public TMPro.FontStyles    FontStyles;
		};

		[System.Serializable]
		public struct LoginVariables
		{
			public string TitleText;
			public string EmailPlaceholderText;
			public string PasswordPlaceholderText;
			public string LoginButtonText;
			/// <summary>
			/// The login, sign-up and change-password screens each carry only a title font bundle;
			/// their placeholder and button texts have no font entry of their own.
			/// </summary>
			public FontSettings TitleFont;
		};

		[System.Serializable]
		public struct NewTOSPopupVariables
		{
			public string      TitleText;
			public string      ExplanationText;
			/// <summary>
			/// Both accept and decline labels are stored, one for each button of the popup.
			/// </summary>
			public string      AcceptButtonText;
			public string      DeclineButtonText;
			public FontSettings TitleFont;
			public FontSettings ExplanationFont;
		};

		[System.Serializable]
		public struct PasswordChangedSuccessfullyVariables
		{
			public string      TitleText;
			public string      ExplanationText;
			public string      ContinueButtonText;
			public FontSettings TitleFont;
			public FontSettings ExplanationFont;
		};

		[System.Serializable]
		public struct PasswordResetEmailSentVariables
		{
			public string TitleText;
			public string CloseButtonText;
			public FontSettings TitleFont;
			public FontSettings ExplanationFont;
		};
		
		[System.Serializable]
		public struct PrizeDetailsActionVariables
		{
			/// <summary>
			/// Instruction styling is split into a panel color and loose text size, color and
			/// style, beside a bundled font for the prizes button.
			/// </summary>
			public Color      InstructionPanelColor;
			public string     InstructionText;
			public float      InstructionTextFontSize;
			public Color      InstructionTextColor;
			public TMPro.FontStyles InstructionTextFontStyle;
			public string     ResendEmailButtonText;
			public FontSettings PrizesButtonFont;
		};

		[System.Serializable]
		public struct SignUpFormVariables
		{
			public string     TitleText;
			public string     EmailPlaceholderText;
			public string     PasswordPlaceholderText;
			/// <summary>
			/// Beyond email and password, sign-up stores a birthday placeholder.
			/// </summary>
			public string     BirthdayPlaceholderText;
			public string     SignUpButtonText;
			public FontSettings TitleFont;
		};

		[System.Serializable]
		public struct SweepstakeDetailsVariables
		{
			/// <summary>
			/// Status text uses loose size, color and style fields with no font asset entry.
			/// </summary>
			public float      StatusTextFontSize;
			public Color      StatusTextColor;
			public TMPro.FontStyles StatusTextFontStyle;
		};

		[System.Serializable]
		public struct SweepstakesEmailSentVariables
		{
			public string      ExplanationText;
			public string      CloseButtonText;
			public FontSettings TitleFont;
			public FontSettings ExplanationFont;
		};

		[System.Serializable]
		public struct TimeOutVariables
		{
			/// <summary>
			/// Time-out stores only texts; no font bundle is kept for this popup.
			/// </summary>
			public string TitleText;
			public string ExplanationText;
			public string ContinueButtonText;
		};

		[System.Serializable]
		public struct TurnOnLocationPopupVariables
		{
			public string      TitleText;
			public string      ExplanationText;
			public string      SettingsButtonText;
			public FontSettings TitleFont;
		};
	};

}
