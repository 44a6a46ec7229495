/*
 * Plain model with an int, a float, a string, an int list and an enum value, used as the payload
 * by the serialization samples.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenleRa.Json.Examples
{
    public class JNSimpleObjectModel
    {
        public int IntValue { get; set; }
        public float FloatValue { get; set; }
        public string StringValue { get; set; }
        public List<int> IntList { get; set; }
        public JNObjectType ObjectType { get; set; }
    }
}
