/*
 * Serializable name plus health and speed, stored as protected floats starting at zero.
 */
using UnityEngine;
[System.Serializable]
public class BaseModel  {
    public string name;
    public ProtectedFloat hp = new ProtectedFloat(0);
    public ProtectedFloat speed = new ProtectedFloat(0);
}
