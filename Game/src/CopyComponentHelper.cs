/*
 * Extension method that copies a LayoutElement's ignoreLayout flag and its minimum, preferred and
 * flexible sizes onto another, called as target.CopyLayoutElementFrom(source).
 */
using UnityEngine;
using UnityEngine.UI;

public static class CopyComponentHelper
{
    public static void CopyLayoutElementFrom(this LayoutElement target, LayoutElement copyFrom)
    {
        target.ignoreLayout = copyFrom.ignoreLayout;
        target.minWidth = copyFrom.minWidth;
        target.minHeight = copyFrom.minHeight;
        target.preferredWidth = copyFrom.preferredWidth;
        target.preferredHeight = copyFrom.preferredHeight;
        target.flexibleWidth = copyFrom.flexibleWidth;
        target.flexibleHeight = copyFrom.flexibleHeight;
    }
}
