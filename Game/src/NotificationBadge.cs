/*
 * Shows a numeric badge that scales in when given a count above zero, and scales out when the
 * count is zero or less. On phones and tablets it starts hidden and registers itself with
 * CustomerSupportHelper in Start, then unregisters in OnDestroy. On other devices it just starts
 * hidden. Reveal and hide both cancel any running tween first, and use _revealed to ignore
 * repeated calls. Animation timing and easing come from the customer support config fetched in
 * Start.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;

public class NotificationBadge : RectTransformBehaviour {

	#region Members

	#region Serialized

	[Header("References")]
    [SerializeField]
	protected TextMeshProUGUI _badgeTextTMP = default;
	[SerializeField]
	protected Image _heartBadge = default;

	[Header("Settings")]
	[SerializeField]
	protected bool _showHeartBadge = false;

    #endregion

    #region Protected

    protected bool _neededForThisDevice = false;
	protected CustomerSupportConfig _customerSupportConfig;
    protected bool _heartBadgeForbidden;
    protected Tweener _activeTweener;

    /// <summary>
    /// Starts true so that the non-animated HideBadge call in Start actually runs and hides the
    /// badge. If it started false, that call would be skipped.
    /// </summary>
    protected bool _revealed = true;

	#endregion

	#endregion

	#region Unity Lifecycle
	void Start() {
		// This config supplies the duration and easing used by the animated reveal and hide paths.
		_customerSupportConfig = MainController.Singleton().customerSupportConfig;
		
		if (SOLBEZO.IsPhoneOrTablet(SOLBEZO.GetProductCategory())) {
			_neededForThisDevice = true;

			//start Hidden
			HideBadge(false);

			// Registration happens only on this branch, which is why OnDestroy checks
			// _neededForThisDevice before removing.
			CustomerSupportHelper.Singleton().AddToBadgeList(this);
		}
		else {
			_neededForThisDevice = false;

			HideBadge(false);
		}
    }

	void OnDestroy() {
		if (_neededForThisDevice) {
            CustomerSupportHelper.Singleton().RemoveFromBadgeList(this);
        }
	}
	#endregion

	#region Public Methods

	public void ForbidHeartBadge() {
        _heartBadgeForbidden = true;
    }

    public void AllowHeartBadge() {
        _heartBadgeForbidden = false;
    }

    /// <summary>
    /// Example: a count of 3 hides the heart icon, reveals the badge and sets its text to "3". A
    /// count of 0 or below hides the whole badge.
    /// </summary>
    public void SetBadgeCount(int count, bool animateBadge = true) {
		bool isManagerNull = GlobalDataManager.Singleton() == null;
		bool isGlobalDataNull = false;
		if (!isManagerNull) {
			isGlobalDataNull = GlobalDataManager.Singleton().globalData == null;
        }
		


        if (count > 0) {
			HideHeartIcon();
			RevealBadge(animateBadge);
			_badgeTextTMP.text = count.ToString();
		}
		else {
			HideBadge(animateBadge);
        }
	}

	#endregion

	#region Protected Methods

	/// <summary>
	/// The animated reveal sets the scale to zero and activates the object before tweening to 1, so
	/// the badge grows from nothing. The non-animated reveal snaps straight to full scale.
	/// </summary>
	protected void RevealBadge(bool animateBadge = true) {
		if (!_revealed) {
			KillActiveTweener();

			_revealed = true;
            if (animateBadge) {
				rectTransform.localScale = Vector3.zero;
				this.gameObject.SetActive(true);
				_activeTweener = rectTransform.DOScale(1, _customerSupportConfig.badgeRevealAnimationDuration).SetEase(_customerSupportConfig.badgeRevealAnimationCurve);
            }
            else {
				rectTransform.localScale = Vector3.one;
				this.gameObject.SetActive(true);
            }
        }
	}

	/// <summary>
	/// The animated hide only tweens the scale to zero and leaves the GameObject active. The
	/// non-animated path also deactivates it.
	/// </summary>
	protected void HideBadge(bool animateBadge = true) {
		if (_revealed) {
            KillActiveTweener();
			
            _revealed = false;
            if (animateBadge) {
				_activeTweener = rectTransform.DOScale(0, _customerSupportConfig.badgeHideAnimationValues);
            }
            else {
				rectTransform.localScale = Vector3.zero;
				this.gameObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Kill(false) stops the tween without jumping to its end value, so the next reveal or hide
    /// starts from the current scale.
    /// </summary>
    protected void KillActiveTweener() {
        if (_activeTweener != null) {
            _activeTweener.Kill(false);
        }
    }

    /// <summary>
    /// Clears the count text so only the heart shows. Does nothing if no heart image is assigned.
    /// </summary>
    protected void ShowHeartIcon() {
        if (_heartBadge != null) {
            _badgeTextTMP.text = string.Empty;
            _heartBadge.gameObject.SetActive(true);
        }
    }

    protected void HideHeartIcon() {
        if (_heartBadge != null) {
            _heartBadge.gameObject.SetActive(false);
        }
    }
	#endregion
}
