/*
 * Asset holding feedback-request and notification settings plus badge animation parameters. Every
 * value is a serialized protected field edited in the inspector. Each is read through a get-only
 * property of the same name without the underscore, so code can read but not change them at
 * runtime.
 */
using UnityEngine;
using DG.Tweening;

[CreateAssetMenu(fileName = "CustomerSupportConfig", menuName = "ScriptableObject/CustomerSupportConfig")]
public class CustomerSupportConfig : ScriptableObject
{
  [Header("Feedback Request Popup")]
  [SerializeField] protected int _gameRoundsBeforeShowingFeedbackRequestPopup = 3;
  /// <summary>
  /// Stored as a double number of hours with a default of 3.0, so fractional delays such as 0.5 for
  /// half an hour are possible.
  /// </summary>
  [SerializeField] protected double _feedbackRequestNotificationDelayHours = 3.0;
  [SerializeField] protected string _feedbackRequestNotificationBodyText = string.Empty;
  [SerializeField] protected string _feedbackRequestNotificationActionButtonText = string.Empty;
  
  [Header("Notifications (General)")]
  [SerializeField] protected string _notificationOriginInfoKey = "origin";
  [SerializeField] protected string _feedbackRequestReminderOriginValue = "feedbackRequest";

  [Header("Notification Badge Animations")]
  [SerializeField] protected float _badgeRevealAnimationDuration = 0.5f;
  /// <summary>
  /// The default curve maps 0 to 0 and 1 to 1 in a straight line, so the reveal progresses evenly
  /// over the duration.
  /// </summary>
  [SerializeField] protected AnimationCurve _badgeRevealAnimationCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f ,1.0f);
  /// <summary>
  /// Hide animation settings are built with a 0.5 duration and an InOutExpo ease by default.
  /// </summary>
  [SerializeField] protected DOTweenValues _badgeHideAnimationValues = new DOTweenValues(0.5f, Ease.InOutExpo);
  
  /// GETTERS / SETTERS
  
  public int gameRoundsBeforeShowingFeedbackRequestPopup
  {
    get { return _gameRoundsBeforeShowingFeedbackRequestPopup; }
  }
  
  public double feedbackRequestNotificationDelayHours
  {
    get { return _feedbackRequestNotificationDelayHours; }
  }

  public string feedbackRequestNotificationBodyText
  {
    get { return _feedbackRequestNotificationBodyText; }
  }

  public string feedbackRequestNotificationActionButtonText
  {
    get { return _feedbackRequestNotificationActionButtonText; }
  }

  public string notificationOriginInfoKey
  {
    get { return _notificationOriginInfoKey; }
  }

  public string feedbackRequestReminderOriginValue
  {
    get { return _feedbackRequestReminderOriginValue; }
  }

  public float badgeRevealAnimationDuration
  {
    get { return _badgeRevealAnimationDuration; }
  }

  public AnimationCurve badgeRevealAnimationCurve
  {
    get { return _badgeRevealAnimationCurve; }
  }

  public DOTweenValues badgeHideAnimationValues
  {
    get { return _badgeHideAnimationValues; }
  }
}
