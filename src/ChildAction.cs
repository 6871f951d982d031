/*
 * Serializable action that nests ObjectAction entries with a horizontal GUI offset.
 */
using UnityEngine;

[System.Serializable]
public class ChildAction : ObjectAction
{
    public float guiX;
    public ObjectAction[] actions;
}
