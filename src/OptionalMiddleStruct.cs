/*
 * Value bundle of a name, a Color and a drag float, copied on assignment.
 */
using UnityEngine;

public struct OptionalMiddleStruct
{
    public string name;
    public Color color;
    public float drag;
}
