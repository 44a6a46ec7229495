/*
 * Distinguishes base-class from subclass objects in the JSON examples.
 */
using Assets.SimpleAndroidNotifications;
using I2.Loc;
using UnityEngine;

namespace RenleRa.Json.Examples
{
    public enum JNObjectType
    {
        BaseClass,
        SubClass
    }
}
