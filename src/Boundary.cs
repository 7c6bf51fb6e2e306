/*
 * Holds a serializable 2D rectangle as its min and max corners.
 */
using System;
using UnityEngine;

[Serializable]
public class Boundary
{
    public Vector2 min;
    public Vector2 max;
}
