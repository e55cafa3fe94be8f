/*
 * Holds a SelectableFeedback and a RectTransform handed in by Init and exposes both read-only.
 * Until Init runs, both properties return null.
 */
using UnityEngine;

[RequireComponent(typeof(RectTransform))]
public class SelectableFeedbackPivot : MonoBehaviour
{
    protected SelectableFeedback _selectableFeedback;
    protected RectTransform _rectTransform;

    public SelectableFeedback selectableFeedback
    {
        get { return _selectableFeedback; }
    }

    public RectTransform rectTransform
    {
        get { return _rectTransform; }
    }

    public void Init(SelectableFeedback selectableFeedback, RectTransform rectTransform)
    {
        _selectableFeedback = selectableFeedback;
        _rectTransform = rectTransform;
    }
}
