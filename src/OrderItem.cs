/*
 * Extends ShopItem with a group number and an item number.
 */
using System;
using UnityEngine;

[Serializable]
public class OrderItem : ShopItem
{
	public int groupNum;

	public int itemNum;
}
