/*
 * Callback signature that receives a Light2D and a GameObject and returns nothing.
 */
using UnityEngine;
public delegate void Light2DEvent( Light2D lightObject, GameObject objectInLight );
