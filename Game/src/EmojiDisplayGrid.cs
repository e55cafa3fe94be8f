/*
 * Resizes a fixed-column grid so its cells stay square and fit the rect, and reports when the
 * content crosses between one row and several. _prevNumRows carries the row count from call to
 * call, so each crossing is reported once.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmojiDisplayGrid : EmojiGrid
{
    protected int _prevNumRows = 1;

    public System.Action OnSecondRowAdded = delegate { };
    public System.Action OnSecondRowRemoved = delegate { };

    public EmojiGridAnchor InstantiateEmojiGridAnchor(EmojiGridAnchor gridAnchorPrefab)
    {
        EmojiGridAnchor gridAnchor = Instantiate(gridAnchorPrefab);
        gridAnchor.rectTransform.SetParent(rectTransform, false);
        return gridAnchor;
    }

    /// <summary>
    /// For example, constraintCount 5 with 7 objects gives 5 columns and 2 rows. With a 500 by 200
    /// rect, padding of 10 on each side and spacing of 10, the column width is 88 and the row
    /// height is 85, so the cells become 85 square because the smaller side wins.
    /// </summary>
    public void RecalculateEmojiGrid(int numGridObjects)
    {
        float resizerWidth = rectTransform.rect.width;
        float resizerHeight = rectTransform.rect.height;

        if (constraint == Constraint.FixedColumnCount)
        {
            int numCols;
            int numRows;
            if (numGridObjects > constraintCount)
            {
                numCols = constraintCount;
                if (_prevNumRows == 1)
                {
                    OnSecondRowAdded();
                }
                numRows = _prevNumRows = Mathf.CeilToInt((float)numGridObjects / (float)numCols);
            }
            else
            {
                numCols = numGridObjects;
                if (_prevNumRows > 1)
                {
                    OnSecondRowRemoved();
                }
                numRows = _prevNumRows = 1;
            }

            float colPadding = padding.left + padding.right + spacing.x * (numCols - 1);
            float colWidth = (resizerWidth - colPadding) / numCols;

            float rowPadding = padding.top + padding.bottom + spacing.y * (numRows - 1);
            float rowHeight = (resizerHeight - rowPadding) / numRows;
            if (rowHeight > colWidth)
            {
                rowHeight = colWidth;
            }
            else
            {
                colWidth = rowHeight;
            }

            cellSize = new Vector2(colWidth, rowHeight);
        }
        else
        {
            Debug.Log("This resizer only functions if GridLayoutGroup.Constraint is set to FixedColumnCount.");
        }
    }
}
