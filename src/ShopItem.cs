/*
 * Adds price, texture, texDiff, description text and number, container object, message and event
 * number to ClassWithNameNum.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopItem : ClassWithNameNum
{
	public int price;

	public Texture tex;

	public float texDiff;

	public string about;

	public int aboutNum;

	public GameObject cont;

	public string message;

	public int eventNum;
}
