/*
 * Shows a banner coloured and labelled for the current mode; when pressed, it asks the networked
 * conflict helper to run the choose-mode action for the screen it sits in.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChooseModeBanner : RectTransformBehaviour {
    [Header("References")]
    [SerializeField]
    protected Image _bannerImage;
    [SerializeField]
    protected TextMeshProUGUI _bannerText;
    [SerializeField]
    protected Button _bannerButton;
   
    private void Start() {
        Init();
    }

    /// <summary>
    /// Public and also run from Start; each call adds another click listener, so two calls make one
    /// press run the handler twice.
    /// </summary>
    public void Init() {
        SetBannerColor();
        SetBannerText();
        _bannerButton.onClick.AddListener(HandleBannerButtonPressed);
     }

    protected void SetBannerColor() {
        _bannerImage.color = ModeManager.Singleton().GetModeColor(ModeManager.Singleton().currentMode);
    }

    protected void SetBannerText() {
        // For example, a mode whose ToString gives Casual is shown as MODE: CASUAL.
        _bannerText.text = string.Format("MODE: {0}", ModeManager.Singleton().currentMode.ToString().ToUpper());
    }

    protected void HandleBannerButtonPressed() {
        // The display type comes from the nearest UIScreen above this banner, so with no such
        // parent the press is ignored.
        UIScreen screen = GetComponentInParent<UIScreen>();
        if (screen != null) {
            NetworkedConflictHelper.TryAction(screen.GetDisplayType(), NetworkedAction.ChooseMode);
        }
    }
}
