/*
 * Extends ShopItem with a lead time, a diffCUse value and nested shop items.
 */
using System;
using UnityEngine;

[Serializable]
public class MainItem : ShopItem
{
	public float leadTime;

	public int diffCUse;

	public ShopItem[] item;
}
