// Stand-in for the Il2CppDumper dummy attributes (Il2CppDummyDll) that mark tokens, field offsets and attribute data.
using System;

namespace Il2CppDummyDll
{
    [AttributeUsage(AttributeTargets.All)]
    public class TokenAttribute : Attribute
    {
        public string Token;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class FieldOffsetAttribute : Attribute
    {
        public string Offset;
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class AttributeAttribute : Attribute
    {
        public string Name;

        public string RVA;

        public string Offset;
    }
}
