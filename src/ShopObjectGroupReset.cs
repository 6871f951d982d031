/*
 * Rebuilds the sibling ShopObjectGroup's menu entries whenever Reset runs.
 */
using System;
using UnityEngine;
[Serializable]
public class ShopObjectGroupReset : MonoBehaviour
{
    public virtual void Reset() => GetComponent<ShopObjectGroup>().SetOptions();
}
