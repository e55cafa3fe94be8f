/*
 * Grid layout base class that destroys all of its starting children, but only at play time. It
 * reports the distance from one cell to the next as spacing plus cell size.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class EmojiGrid : GridLayoutGroup
{
    protected override void Awake()
    {
        if(Application.isPlaying == true)
        {
            ClearGrid();
        }

        base.Awake();
    }

    public virtual void ClearGrid()
    {
        for (int i = 0; i < rectTransform.childCount; ++i)
        {
            if (Application.isPlaying == true)
            {
                Destroy(rectTransform.GetChild(i).gameObject);
            }
        }
    }

    public Vector2 GetGridSize()
    {
        return spacing + cellSize;
    }

    public RectTransform GetRectTransform()
    {
        return rectTransform;
    }
}
