/*
 * Scene component that exposes connection-screen tuning through a static accessor: one
 * warning-ribbon state for each Wi-Fi/Bluetooth combination, a warning color, and DOTween
 * durations and eases. Awake stores the instance in a static field, so Singleton() returns null
 * until an instance has woken, and after that returns the most recently woken one.
 */
using UnityEngine;
using DG.Tweening;

public class ConnectionScreenConfig : MonoBehaviour
{
  protected static ConnectionScreenConfig _singleton;
  
  [Header("Warning Banner States")]
  public ConnectionWarningRibbon.ConnectingWarningRibbonState noWarningState;
  public ConnectionWarningRibbon.ConnectingWarningRibbonState wifiDisconnectedWarningState;
  public ConnectionWarningRibbon.ConnectingWarningRibbonState bluetoothOffWarningState;
  public ConnectionWarningRibbon.ConnectingWarningRibbonState wifiAndBluetoothWarningState;
  public ConnectionWarningRibbon.ConnectingWarningRibbonState onlyWifiDisconnectedWarningState;
  public ConnectionWarningRibbon.ConnectingWarningRibbonState onlyBluetoothOffWarningState;

  [Header("Colors")]
  public Color unfinishedFeatureWarningColor;
  
  [Header("Device Button Intro Animation")]
  public float deviceButtonInTime = 0.5f;
  public Ease deviceButtonInEase = Ease.InOutExpo;
  [Header("Device Button Outro Animation")]
  public float deviceButtonOutTime = 0.5f;
  public Ease deviceButtonOutEase = Ease.InOutExpo;
  [Header("Device Button Pressed Animations")]
  public Vector3 deviceButtonPressScale = new Vector3(0.9f, 0.9f, 0.9f);
  public float deviceButtonPressInTime = 0.1f;
  public Ease deviceButtonPressInEase = Ease.Linear;
  public float deviceButtonPressOutTime = 0.1f;
  public Ease deviceButtonPressOutEase = Ease.Linear;
  [Header("Connection Help Prompt Intro Animation")]
  public float connectionHelpPromptInTime = 0.5f;
  public Ease connectionHelpPromptInEase = Ease.InOutExpo;
  [Header("Connection Help Prompt Outro Animation")]
  public float connectionHelpPromptOutTime = 0.5f;
  public Ease connectionHelpPromptOutEase = Ease.InOutExpo;
  [Header("Warning Banner Text Slide Transitions")]
  public float warningBannerTitleTransitionInTime = 0.5f;
  public Ease warningBannerTitleTransitionInEase = Ease.InOutExpo;
  public float warningBannerSubtitleTransitionInTime = 0.5f;
  public Ease warningBannerSubtitleTransitionInEase = Ease.InOutExpo;
  public float warningBannerTitleTransitionOutTime = 0.5f;
  public Ease warningBannerTitleTransitionOutEase = Ease.InOutExpo;
  public float warningBannerSubtitleTransitionOutTime = 0.5f;
  public Ease warningBannerSubtitleTransitionOutEase = Ease.InOutExpo;
  [Header("Warning Banner Height Scale Intro")]
  public float warningBannerIntroTime = 0.5f;
  public Ease warningBannerIntroEase = Ease.InOutExpo;
  [Header("Warning Banner Height Scale Outro")]
  public float warningBannerOutroTime = 0.5f;
  public Ease warningBannerOutroEase = Ease.InOutExpo;
  [Header("Searching For Devices Height Scale Intro")]
  public float searchingForDevicesIntroTime = 0.5f;
  public Ease searchingForDevicesIntroEase = Ease.InOutExpo;
  [Header("Searching For Devices Height Scale Outro")]
  public float searchingForDevicesOutroTime = 0.5f;
  public Ease searchingForDevicesOutroEase = Ease.InOutExpo;
  
  /// <summary>
  /// Runs when the component wakes; a second instance in the scene overwrites the first.
  /// </summary>
  private void Awake(){
    _singleton = this;
  }
  
  public static ConnectionScreenConfig Singleton(){
    return _singleton;
  }
}
