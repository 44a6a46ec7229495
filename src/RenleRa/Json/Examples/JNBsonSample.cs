/*
 * Round-trips a sample model through BSON. It serializes the object into a memory stream with a
 * BsonWriter and logs the bytes as Base64, then reads the same bytes back with a BsonReader and
 * logs the restored string value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace RenleRa.Json.Examples
{
    public class JNBsonSample
    {
        public void Sample()
        {
            var simpleObject = new JNSimpleObjectModel
            {
                IntValue = 5,
                FloatValue = 4.98f,
                StringValue = "Simple Object",
                IntList = new List<int> { 4, 7, 25, 34 },
                ObjectType = JNObjectType.BaseClass
            };

            byte[] data = new byte[] { };

            using (MemoryStream ms = new MemoryStream())
            {
                using (BsonWriter writer = new BsonWriter(ms))
                {
                    JsonSerializer serializer = new JsonSerializer();
                    serializer.Serialize(writer, simpleObject);
                }
                // The bytes are read after the writer's using block has disposed it, so everything
                // written is in the stream; MemoryStream.ToArray still works even if that disposal
                // closed the stream.
                data = ms.ToArray();
                string t = Convert.ToBase64String(data);
                Debug.Log(t);
            }

            using(MemoryStream ms = new MemoryStream(data))
            using (BsonReader reader = new BsonReader(ms))
            {
                JsonSerializer serializer = new JsonSerializer();
                //deserialize the object
                JNSimpleObjectModel c = serializer.Deserialize<JNSimpleObjectModel>(reader);
                if (c != null)
                {
                    Debug.Log(c.StringValue);
                }
            }
        }

    }
}
