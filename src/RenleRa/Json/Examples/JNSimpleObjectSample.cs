/*
 * Serializes the sample model to a JSON string with JsonConvert and deserializes it back to show
 * the round trip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace RenleRa.Json.Examples
{
    public class JNSimpleObjectSample
    {
        public void Sample()
        {
            var simpleObject = new JNSimpleObjectModel
            {
                IntValue = 5,
                FloatValue = 4.98f,
                StringValue = "Simple Object",
                IntList = new List<int>{4,7,25,34},
                ObjectType = JNObjectType.BaseClass
            };

            string json = JsonConvert.SerializeObject(simpleObject);

            JNSimpleObjectModel deserializedObject = JsonConvert.DeserializeObject<JNSimpleObjectModel>(json);

            // Logs 4, the length of the list set above, once the list has survived the round trip.
            Debug.Log(deserializedObject.IntList.Count);

        }
    }
}
