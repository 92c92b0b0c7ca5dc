/*
 * Adds GetCType, which wraps a System.Type in a CType through MemberInfo.Create<CTypeImpl>.
 */
using System;

namespace Crestron.SimplSharp.Reflection
{
    public static class TypeExtensions 
    {
        public static CType GetCType(this Type type)
        {
            return MemberInfo.Create<CTypeImpl>(type);
        }
    }
}
