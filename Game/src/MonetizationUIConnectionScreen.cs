using UnityEngine;

// The store part of the connection screen's device home page: the button to the pass info
// overlay, shown only while this device holds a pass (the overlay has nothing to show otherwise).
public class MonetizationUIConnectionScreen : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField] protected GameObject _passInfoButton;

    public void Setup()
    {
        _passInfoButton.SetActive(PassManager.Singleton().HasLocalPass());
    }
}
