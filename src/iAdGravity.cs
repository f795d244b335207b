/*
 * Two gravity values, TOP as 0 and default, BOTTOM as 1.
 */
using UnityEngine;

public enum iAdGravity
{
    TOP,
    BOTTOM
}
