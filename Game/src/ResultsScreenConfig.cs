/*
 * Scene singleton of tuning values for the results-screen reward progress bar: DOTween durations
 * and eases for incrementing, colouring and filling.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ResultsScreenConfig : MonoBehaviour
{
    protected static ResultsScreenConfig _singleton;

    [Header("Reward Progress Bar")]
    public float progressMaxTotalAnimationTime = 3.0f;
    public float progressMinIncrementTime = 0.1f;
    public float progressMaxIncrementTime = 1.0f;
    public Ease progressIncrementEase = Ease.InOutExpo;

    [Header("Reward Progress Bar Color")]
    public Color progressRewardColor = Color.green;
    public float progressRewardColorTime = 0.5f;
    public Ease progressRewardColorEase = Ease.InOutExpo;

    [Header("Reward Progress Bar Fill")]
    public float progressRewardFillTime = 0.5f;
    public Ease progressRewardFillEase = Ease.InOutExpo;

    /// <summary>
    /// Singleton() returns null before this runs and the most recently awakened instance if several
    /// exist.
    /// </summary>
    protected void Awake()
    {
        _singleton = this;
    }

    public static ResultsScreenConfig Singleton()
    {
        return _singleton;
    }
}
