/*
 * SDK mode selector; values numbered implicitly 0 to 2.
 */
using UnityEngine;
using RenleRa.Json.Examples;
using GameSupport;

public enum SDKType
{
    NORMAL,
    DEMO,
    AD,
}
