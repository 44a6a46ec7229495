/*
 * Plain data holder with three string fields and one integer field.
 */
using UnityEngine;

public class DeviceInfo
{
    public string CODENAME;
    public string INCREMENTAL;
    public string RELEASE;
    public int SDK;

}
