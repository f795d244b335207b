/*
 * Reflection record holding a MemberInfo, whether it is a field, and its Type; as a struct it is
 * copied on assignment.
 */
using System.Reflection;

namespace LitJson
{

    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public System.Type      Type;
    }
}
