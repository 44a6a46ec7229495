/*
 * Ad slot kinds; NATIVE_MUL takes the implicit next value, 4.
 */
using UnityEngine;

[HideInInspector]
public enum ADType
{
    NORMAL_1 = 0,
    NORMAL_2 = 1,
    NATIVE_1 = 2,
    NATIVE_2 = 3,
    NATIVE_MUL
}
