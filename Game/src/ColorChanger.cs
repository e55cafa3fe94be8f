/*
 * Tweens a UI Graphic's color over a given time with DOTween, on a target set in the inspector or
 * by SetTargetGraphic.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour
{
    //Reference
    [Header("References")]
    [SerializeField] protected Graphic _targetGraphic;

    //Methods

    //Changes color
    public void ChangeColor(Color _color, float _time)
    {
        _targetGraphic.DOColor(_color, _time);
    }

    public void SetTargetGraphic(Graphic graphic)
    {
        _targetGraphic = graphic;
    }
}
