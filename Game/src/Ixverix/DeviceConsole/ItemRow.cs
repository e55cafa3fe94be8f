/*
 * One row of a scrolling list UI, holding the bound item, its index, the row's RectTransform and
 * its ItemDrawer. Create instantiates the prefab, caches both components (null if missing) and
 * parents it without keeping its world position, so the row takes the parent's local layout.
 * GetItemHeight prefers a layout element's preferred height over the RectTransform's own height.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixverix.DeviceConsole
{
    public class ItemRow
    {
        public object item;
        public int itemIndex;
        public RectTransform rect;
        public ItemDrawer drawer;

        public static ItemRow Create(Transform itemParent, GameObject itemPrefab)
        {
            ItemRow itemRow = new ItemRow();

            GameObject item = GameObject.Instantiate(itemPrefab);
            itemRow.rect = item.GetComponent(typeof(RectTransform)) as RectTransform;
            itemRow.drawer = item.GetComponent(typeof(ItemDrawer)) as ItemDrawer;
            item.transform.SetParent(itemParent, false);

            return itemRow;
        }

        public static float GetItemHeight(GameObject item)
        {
            float itemHeight = 0;

            ILayoutElement itemLayout = item.GetComponent(typeof(ILayoutElement)) as ILayoutElement;
            if (itemLayout == null)
            {
                RectTransform itemRT = item.GetComponent(typeof(RectTransform)) as RectTransform;
                itemHeight = itemRT.rect.height;
            }
            else
            {
                itemHeight = itemLayout.preferredHeight;
            }
            return itemHeight;
        }

    }
}
