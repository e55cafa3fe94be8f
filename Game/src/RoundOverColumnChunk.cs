/*
 * One segment of a team's round-over score column, holding a team-colored dot and a number label.
 * RoundOverScale sets the color and the starting count when it spawns the segment, then raises the
 * count each time a newer scored segment is added.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class RoundOverColumnChunk : RectTransformBehaviour
{
    [Header("References")]
    [SerializeField]
    protected Image _dot;
    [SerializeField]
    protected TextMeshProUGUI _scoreText;

    /// <summary>
    /// The count shown by _scoreText; IncrementScore adds to this value.
    /// </summary>
    protected int _score;

    /// <summary>
    /// Starts true and nothing here changes it, so SetScore and IncrementScore change the label
    /// text without making the label visible again.
    /// </summary>
    protected bool _disableFunctionality = true;

    public void SetDotColor(Color color)
    {
        _dot.color = color;
    }
    public void SetScore(int score)
    {
        _score = score;
        if (!_disableFunctionality) _scoreText.gameObject.SetActive(true);
        _scoreText.text = score.ToString();
    }
    public void IncrementScore()
    {
        _score++;
        if (!_disableFunctionality) _scoreText.gameObject.SetActive(true);
        _scoreText.text = _score.ToString();
    }
    public void TurnOffScore()
    {
        _scoreText.gameObject.SetActive(false);
    }
    public void SetDot(bool active)
    {
        _dot.gameObject.SetActive(active);
    }
}
