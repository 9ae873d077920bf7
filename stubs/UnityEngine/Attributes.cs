// Stands in for the engine's editor attributes (Header, Range, CreateAssetMenu, RequireComponent).
// They only mark fields and classes; nothing reads them here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponentAttribute : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only one required type here; Unity's RequireComponent also has constructors for two or
        /// three types.
        /// </summary>
        public RequireComponentAttribute(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
