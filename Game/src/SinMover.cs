/*
 * Moves a rect back and forth along _amplitude around the position it had in Start. The phase is
 * measured from _startTimestamp.
 */
using UnityEngine;

public class SinMover : RectTransformBehaviour
{
    [Header("Settings")]
    [SerializeField] protected Vector2 _amplitude;
    [SerializeField] protected float _frequency;

    protected float _startTimestamp;
    protected Vector2 _originalAnchoredPos;

    private void Start()
    {
        _startTimestamp = Time.time;
        _originalAnchoredPos = rectTransform.anchoredPosition;
    }

    private void Update()
    {
        // Both axes share one sine, so the rect moves along a straight line.
        Vector2 sinVector = Mathf.Sin((Time.time - _startTimestamp) * _frequency) * _amplitude;
        Vector2 finalPosition = _originalAnchoredPos + sinVector;

        rectTransform.anchoredPosition = finalPosition;
    }

    public void Activate()
    {
        enabled = true;
        // Restarting the timestamp makes the sine begin at zero, so the rect starts from its
        // original position with no jump.
        _startTimestamp = Time.time;
    }
}
