/*
 * Holds app-wide UI styling as a ScriptableObject asset, grouped under Header sections in the
 * Inspector. It has a default font, then colors, sprites, sizes, toggles and offsets for each kind
 * of element. Most entries reuse four nested serializable structs, so each section is built from
 * sprite, border, font or button bundles rather than loose fields. Values come from the asset as
 * Unity serializes it. Renaming a serialized field drops its stored value unless
 * FormerlySerializedAs carries it over.
 */
using UnityEngine;

namespace Weltafen
{
	/// <summary>
	/// The nested settings are structs, so reading one into a local gives a copy; changing that
	/// copy does not touch the asset.
	/// </summary>
	public class VsUIGlobalSettings : ScriptableObject
	{
		// ============================================================
		//  Global Fonts ---------------------------------------------
		//

		[Header ("Global Font Family")]
		public TMPro.TMP_FontAsset FontFamily;




		// ============================================================
		//  Titles ---------------------------------------------------
		//

		[Header ("Titles")]
		public FontSettings MenuTitleSettings;
		public FontSettings PopupTitleSettings;




		// ============================================================
		//  Popup Explanation ----------------------------------------
		//

		[Header ("Popup Explanation")]
		public FontSettings PopupExplanationSettings;




		// ============================================================
		//  Challenge & Prize Text Details ---------------------------
		//

		[Header ("Challenge & Prize Text Details")]
		public FontSettings ChallengeAndPrizeTitleSettings;
		public FontSettings ChallengeAndPrizeDescriptionSettings;
		/// <summary>
		/// In a fresh asset, Color fields stay at all zeros, which is fully transparent, until set
		/// in the Inspector.
		/// </summary>
		public Color ChallengeAndPrizeDescriptionBackgroundColor;




		// ============================================================
		//  Primary Buttons ------------------------------------------
		//

		[Header ("Primary Buttons")]
		public FontSettings PrimaryButtonFontSettings;
		public SpriteSettings PrimaryButtonSettings;
		/// <summary>
		/// BorderSettings adds an on/off flag to a sprite bundle, so a button's fill and border are
		/// styled through separate entries.
		/// </summary>
		public BorderSettings PrimaryButtonBorderSettings;
		public bool PrimaryButtonShadowEnabled;




		// ============================================================
		//  Secondary Buttons ----------------------------------------
		//

		[Header ("Secondary Buttons")]
		public FontSettings SecondaryButtonFontSettings;
		public SpriteSettings SecondaryButtonSettings;
		public BorderSettings SecondaryButtonBorderSettings;
		public bool SecondaryButtonShadowEnabled;




		// ============================================================
		//  Close Buttons --------------------------------------------
		//

		[Header ("Close Buttons")]
		public SpriteSettings CloseButtonSettings;
		/// <summary>
		/// Close buttons keep a separate pressed tint instead of using the ButtonSettings struct,
		/// even though that struct also pairs a press color with a sprite bundle.
		/// </summary>
		public Color CloseButtonPressedColor;




		// ============================================================
		//  Error Explanations ---------------------------------------
		//

		[Header ("Error Explanations")]
		public FontSettings ErrorExplanationFontSettings;




		// ============================================================
		//  Text Fields ----------------------------------------------
		//

		[Header ("Text Fields")]
		public FontSettings TextFieldFontSettings;
		/// <summary>
		/// Placeholder text has its own font entry, so it can differ from typed text in color, size
		/// or style.
		/// </summary>
		public FontSettings TextFieldPlaceholderFontSettings;
		public SpriteSettings TextFieldFillSettings;
		public BorderSettings TextFieldBorderSettings;




		// ============================================================
		//  Navigation -----------------------------------------------
		//

		[Header ("Navigation")]
		public FontSettings NavigationFontSettings;
		public SpriteSettings NavigationPanelSettings;
		public SpriteSettings NavigationBackIconSettings;
		public SpriteSettings NavigationAccountIconSettings;
		/// <summary>
		/// The navigation shadow reuses BorderSettings, so it can be switched off through its
		/// Enabled flag.
		/// </summary>
		public BorderSettings NavigationShadowSettings;
		/// <summary>
		/// Range only bounds the Inspector slider; code or an edited asset can still store a value
		/// outside 0 to 1.
		/// </summary>
		[Range (0f, 1f)]
		public float NavigationOnPressedOpacity;
		/// <summary>
		/// Four separate offsets let the back and account icons and their labels be moved
		/// independently; all are zero in a fresh asset.
		/// </summary>
		public Vector2 NavigationBackIconOffset;
		public Vector2 NavigationAccountIconOffset;
		public Vector2 NavigationBackTextOffset;
		public Vector2 NavigationAccountTextOffset;




		// ============================================================
		//  Powered by Weltafen -------------------------------------
		//

		[Header ("Powered by Weltafen")]
		public FontSettings PoweredByWeltafenFontSettings;
		/// <summary>
		/// Index into WeltafenLogos; it has to stay below that array's length or the lookup goes out
		/// of range.
		/// </summary>
		public int PoweredByWeltafenLogoChoice;
		/// <summary>
		/// Menu and popup placements of the logo and its text are tuned separately.
		/// </summary>
		public Vector2 PoweredByWeltafenIconOffsetMenu;
		public Vector2 PoweredByWeltafenTextOffsetMenu;
		public Vector2 PoweredByWeltafenIconOffsetPopup;
		public Vector2 PoweredByWeltafenTextOffsetPopup;
		public Sprite[] WeltafenLogos;




		// ============================================================
		//  Link -----------------------------------------------------
		//

		[Header ("Link")]
		public FontSettings LinkFontSettings;




		// ============================================================
		//  Overlay Background ---------------------------------------
		//

		[Header ("Overlay Background")]
		[Range (0f, 1f)]
		public float OverlayBackgroundOpacity;




		// ============================================================
		//  Menu Background ------------------------------------------
		//

		[Header ("Menu Background")]
		public Color MenuBackgroundColor;




		// ============================================================
		//  Popup Background -----------------------------------------
		//

		[Header ("Popup Background")]
		public SpriteSettings PopupBackgroundFillSettings;
		public BorderSettings PopupBackgroundBorderSettings;
		public bool PopupBackgroundShadowEnabled;




		// ============================================================
		//  Challenge Border -----------------------------------------
		//

		[Header ("Challenge Border")]
		public BorderSettings ChallengeBackgroundBorderSettings;




		// ============================================================
		//  Prize Border ---------------------------------------------
		//

		[Header ("Prize Border")]
		public BorderSettings PrizeBackgroundBorderSettings;




		// ============================================================
		//  Learn More Buttons ---------------------------------------
		//

		[Header ("Learn More Buttons")]
		public FontSettings LearnMoreButtonFontSettings;
		public SpriteSettings LearnMoreButtonFillSettings;
		public BorderSettings LearnMoreButtonBorderSettings;




		// ============================================================
		//  Check Box ------------------------------------------------
		//

		[Header ("Check Box")]
		public SpriteSettings CheckBoxIconSettings;
		public SpriteSettings CheckBoxCheckSettings;




		// ============================================================
		//  Progress Bars --------------------------------------------
		//

		[Header ("Progress Bars")]
		public FontSettings ProgressBarFontSettings;
		/// <summary>
		/// Progress bars use plain colors rather than sprite bundles for the track and the fill.
		/// </summary>
		public Color ProgressBarBackgroundColor;
		public Color ProgressBarFillColor;




		// ============================================================
		//  Status Bars ----------------------------------------------
		//

		[Header ("Status Bars")]
		public FontSettings StatusBarFontSettings;
		public Color StatusBarPanelColor;




		// ============================================================
		//  Carousel Image Viewer ------------------------------------
		//

		[Header ("Carousel Image Viewer")]
		public Color ActivePipColor;
		public Color InactivePipColor;




		// ============================================================
		//  Reveal & Obscure Password Icons --------------------------
		//

		[Header ("Reveal & Obscure Password Icons")]
		public Sprite RevealPasswordIcon;
		/// <summary>
		/// The normal and pressed colors below are shared by both sprites rather than set per
		/// sprite.
		/// </summary>
		public Sprite ObscurePasswordIcon;
		public Color RevealIconNormalColor;
		public Color RevealIconPressedColor;
		/// <summary>
		/// RevealIconSize is a plain Vector2, separate from the Size inside the SpriteSettings used
		/// elsewhere.
		/// </summary>
		public Vector2 RevealIconSize;




		// ============================================================
		//  Prize Cards ----------------------------------------------
		//

		[Header ("Prize Cards")]
		public SpriteSettings PrizeCardFillSettings;
		/// <summary>
		/// Expired prize cards get their own background and font entries alongside the normal fill
		/// and status font.
		/// </summary>
		public SpriteSettings PrizeCardExpiredBackgroundSettings;
		public BorderSettings PrizeCardBorderSettings;
		public BorderSettings PrizeCardPrizeBorderSettings;
		/// <summary>
		/// Shadows are stored as BorderSettings here, so each card shadow has a sprite, color, size
		/// and Enabled flag.
		/// </summary>
		public BorderSettings PrizeCardShadowSettings;
		public FontSettings PrizeCardStatusFontSettings;
		public FontSettings PrizeCardExpiredFontSettings;




		// ============================================================
		//  Challenge Cards ------------------------------------------
		//

		[Header ("Challenge Cards")]
		public SpriteSettings ChallengeCardFillSettings;
		public BorderSettings ChallengeCardSeparatorSettings;
		public BorderSettings ChallengeCardBorderSettings;
		public BorderSettings ChallengeCardShadowSettings;
		public FontSettings ChallengeCardTitleSettings;
		public FontSettings ChallengeCardDescriptionSettings;




		// ============================================================
		//  Challenge In Progress Cards ------------------------------
		//

		[Header ("Challenge In Progress Cards")]
		public SpriteSettings ChallengeProgressCardLabelBackgroundSettings;
		/// <summary>
		/// Keep this field name as it stands: renaming it loses the value already stored in the
		/// asset.
		/// </summary>
		public FontSettings ChallengeProgressCardLabelStatuSettings;








		// ============================================================
		//  Structs and Enums ----------------------------------------
		//


		// SettingsForBorders -----------------
		[System.Serializable]
		public struct BorderSettings
		{
			/// <summary>
			/// Enabled and the sprite bundle are independent: switching Enabled off keeps the
			/// stored sprite, color and size.
			/// </summary>
			public bool Enabled;
			public SpriteSettings SpriteSettings;
		};

		// SettingsForButtons -----------------
		[System.Serializable]
		public struct ButtonSettings
		{
			public Color OnPressColor;
			public SpriteSettings SpriteSettings;
		};

		// SettingsForFonts -------------------
		[System.Serializable]
		public struct FontSettings
		{
			/// <summary>
			/// Each entry carries its own font asset, separate from the class-level FontFamily.
			/// </summary>
			public TMPro.TMP_FontAsset FontFamily;
			public Color FontColor;
			public float FontSize;
			/// <summary>
			/// FontStyles is a flags enum, so bold, italic and the other styles can be combined in
			/// one value.
			/// </summary>
			public TMPro.FontStyles FontStyles;
		};

		// SettingsForSprites -----------------
		[System.Serializable]
		public struct SpriteSettings
		{
			public Color Color;
			public Sprite Sprite;
			/// <summary>
			/// Size defaults to (0, 0) in a fresh asset.
			/// </summary>
			public Vector2 Size;
		};
	};

}
