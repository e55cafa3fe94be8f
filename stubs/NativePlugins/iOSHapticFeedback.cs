// Stand-in for iOSHapticFeedback (iOS haptic feedback asset): the taptic engine's entry point; this machine has none, so a trigger is felt nowhere.
using UnityEngine;

public class iOSHapticFeedback : MonoBehaviour
{
    public enum iOSFeedbackType
    {
        ImpactLight,
        ImpactMedium,
        ImpactHeavy,
        Failure,
        None
    }

    private static iOSHapticFeedback _instance;

    public static iOSHapticFeedback Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("iOSHapticFeedback");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<iOSHapticFeedback>();
            }
            return _instance;
        }
    }

    public void Trigger(iOSFeedbackType feedbackType)
    {
    }
}
