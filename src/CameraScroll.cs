/*
 * Two-value serializable enum naming the x and z axes for camera scrolling.
 */
using System;

[Serializable]
public enum CameraScroll
{
    x,
    z
}
