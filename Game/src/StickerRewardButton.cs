/*
 * Wraps a sticker reward choice as a pressable button: it shows the chosen sticker's sprite,
 * reports its sticker ID and itself through OnButtonPressed when clicked, and plays either the
 * selected or the plain outro animation trigger.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button), typeof(Animator))]
public class StickerRewardButton : RectTransformBehaviour {

    [Header("References")]
    [SerializeField]
    protected Button _button;
    [SerializeField]
    protected Animator _animator;
    [SerializeField]
    protected Image _stickerImage;

    /// <summary>
    /// The empty default lambda means invoking the callback never hits a null delegate when nobody
    /// has subscribed.
    /// </summary>
    public System.Action<int, StickerRewardButton> OnButtonPressed = (int a, StickerRewardButton b) => {};

    /// <summary>
    /// Stays -1 until SetStickerRewardChoice assigns a sticker.
    /// </summary>
    protected int _stickerID = -1;
    public int stickerID { get { return _stickerID; } }

    protected override void Awake() {
        base.Awake();
        _button.onClick.AddListener(HandleButtonPressed);
    }

	protected virtual void OnDestroy () {
        _button.onClick.RemoveAllListeners();
    }

	protected virtual void HandleButtonPressed () {
        OnButtonPressed(_stickerID, this);
	}

    public void SetButtonEnabled(bool enabled) {
        _button.interactable = enabled;
    }

    public void OutroButton (bool selected) {
        if (selected) {
            _animator.SetTrigger("RewardSelected");
        } else {
            _animator.SetTrigger("Outro");
        }
    }

    public void SetStickerRewardChoice (int stickerID) {
        _stickerID = stickerID;

        // The sprite is looked up through StickerRewardManager, so the ID must exist there.
        _stickerImage.sprite = StickerRewardManager.Singleton().GetStickerWithID(stickerID).sprite;
    }
}
