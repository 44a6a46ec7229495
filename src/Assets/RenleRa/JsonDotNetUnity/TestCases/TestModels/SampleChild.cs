/*
 * Extends the base sample with a list and an integer-keyed dictionary of nested simple objects.
 */
using System.Collections.Generic;

namespace Assets.RenleRa.JsonDotNetUnity.TestCases.TestModels
{
    public class SampleChild : SampleBase
    {
        public List<SimpleClassObject> ObjectList { get; set; }
        public Dictionary<int, SimpleClassObject> ObjectDictionary { get; set; }
    }
}
