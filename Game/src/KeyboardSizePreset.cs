/*
 * Describes an emoji keyboard grid and applies it to a Unity GridLayoutGroup, sizing square cells
 * to fit the container.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class KeyboardSizePreset
{
  public int columns = 1;
  public int rows = 1;
  
  public Padding padding = new Padding(20, 20, 20, 20);
  public Vector2 spacing = new Vector2(15, 15);

  public int GetEmojiCapacity()
  {
    return columns * rows;
  }

  public void AdjustGridSetup(GridLayoutGroup gridLayoutGroup, RectTransform gridContainer)
  {
    float containerWidth = gridContainer.rect.width;
    float containerHeight = gridContainer.rect.height;

    gridLayoutGroup.padding.left = padding.left;
    gridLayoutGroup.padding.right = padding.right;
    gridLayoutGroup.padding.top = padding.top;
    gridLayoutGroup.padding.bottom = padding.bottom;

    gridLayoutGroup.spacing = spacing;

    // Fixing the row count lets the layout group derive the number of columns from the child
    // count.
    gridLayoutGroup.constraint = GridLayoutGroup.Constraint.FixedRowCount;
    gridLayoutGroup.constraintCount = rows;

    // For example, a 400 by 300 container with 4 columns, 3 rows, padding 20 and spacing 15 gives
    // a cell width of 315/4 = 78.75 and a cell height of 230/3 ≈ 76.67.
    var totalPaddingWidth = padding.left + padding.right + (spacing.x * (columns - 1));
    var cellWidth = (containerWidth - totalPaddingWidth) / columns;
    var totalPaddingHeight = padding.top + padding.bottom + (spacing.y * (rows - 1));
    var cellHeight = (containerHeight - totalPaddingHeight) / rows;
    // The smaller side wins, so cells stay square and fit both ways; in the example both become
    // about 76.67.
    if (cellHeight > cellWidth)
    {
      cellHeight = cellWidth;
    }
    else
    {
      cellWidth = cellHeight;
    }
    gridLayoutGroup.cellSize = new Vector2(cellWidth, cellHeight);
  }

  [Serializable]
  public class Padding
  {
    public int left = 20;
    public int right = 20;
    public int top = 20;
    public int bottom = 20;

    public Padding(int _left = 20, int _right = 20, int _top = 20, int _bottom = 20)
    {
      left = _left;
      right = _right;
      top = _top;
      bottom = _bottom;
    }
  }
}
