/*
 * Immutable pairing of an inventory cell's index with the sprite of its item.
 */
using UnityEngine;

public class InventoryCellInfo
{
	public int CellIndex { get; }
	public Sprite CellItemSprite { get; }

	public InventoryCellInfo(int cellIndex, Sprite cellItemSprite)
	{
		CellIndex = cellIndex;
		CellItemSprite = cellItemSprite;
	}
}
