/*
 * Overlay that shows the local player's pass image and time remaining once the base overlay setup
 * is done. With no local pass it only logs an error and leaves the image and display unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverlayPassInfoPage : OverlayPage
{
    [Header("References")]
    [SerializeField] protected TimeRemainingDisplay _passTimeRemainingDisplay;
    [SerializeField] protected Image _passImage;


    public override void Init()
    {
        base.Init();
        ShowPassInfo();
    }

    public void ShowPassInfo()
    {
        bool hasPass = PassManager.Singleton().HasLocalPass();
        if (hasPass)
        {
            _passImage.sprite = MainController.Singleton().passConfig.GetSpriteForPassType(PassManager.Singleton().GetLocalPassType());
            _passTimeRemainingDisplay.ShowTimeRemainingOnActivePass();
        }
        else
        {
            Debug.LogError("Should not be able to reach this screen if you don't have a pass!");
        }
    }
}
