/*
 * Holds three wind values that can be tuned in the inspector, each with a range and a default;
 * this component does not read or apply them itself.
 */
using UnityEngine;
using System;

public class FV_Wind : MonoBehaviour
{
    [Header("Global Wind Parameters")]

    [Range(0, 3)] [Space(10)] [Tooltip("0 = No Shaking, 1 = Normal Shaking, 3 = Normal Shaking X 3")]
    public float Wind_Intensity = 0.73f;

    [Range(1, 3)] [Space(10)] [Tooltip("How much sway do you need in the branches? 1 = Normal, 3 = 3 times Normal")]
    public float Angle_Multipler = 1.45f;

    [Range(0.01f, 1)] [Space(10)] [Tooltip("How fast do the branches sway? 0.01 = Way too Fast, 1 = Normal")]
    public float Shake_Distance = 0.8f;
}
