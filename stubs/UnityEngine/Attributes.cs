// Headless stand-in for Unity's inspector attributes SerializeField, Range and Header.
using System;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
