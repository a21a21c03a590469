/*
 * Read-only data for one buffer cell in the item-changer view: its index, sprite, level and item
 * name, passed from the inventory client through the presenter.
 */
using UnityEngine;

namespace Valdalia
{
    public class ItemChangerViewItemAddedEventArgs
    {
        public int Index { get; }
        public Sprite ItemSprite { get; }

        public int ItemLevel { get; }
        public string ItemName { get; }

        public ItemChangerViewItemAddedEventArgs(int index, Sprite itemSprite, int itemLevel, string itemName)
        {
            Index = index;
            ItemSprite = itemSprite;
            ItemLevel = itemLevel;
            ItemName = itemName;
        }
    }
}
