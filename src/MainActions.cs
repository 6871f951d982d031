/*
 * Top-level action holding ChildAction entries, with a horizontal GUI offset.
 */
using UnityEngine;

[System.Serializable]
public class MainActions : ObjectAction
{
    public float guiX;
    public ChildAction[] actions;
}
