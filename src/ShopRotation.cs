/*
 * Serializable camera pose (position and Euler rotation) used as a shop view.
 */
using UnityEngine;

[System.Serializable]
public class ShopRotation
{
    public Vector3 pos;
    public Vector3 rot;
}
