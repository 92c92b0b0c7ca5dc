/*
 * Bridges delegates and the CType/MethodInfo wrappers. GetMethod wraps a delegate's target method
 * through MemberInfo.Create<MethodInfoImpl>, and CreateDelegate unwraps its arguments to build a
 * delegate bound to firstArgument. The file also declares a CType-based attribute-provider
 * interface.
 */
using System;

namespace Crestron.SimplSharp.Reflection
{
    public static class CDelegate
    {
        public static MethodInfo GetMethod(this Delegate paramDelegate)
        {
            return MemberInfo.Create<MethodInfoImpl>(paramDelegate.Method);
        }

        public static Delegate CreateDelegate(CType type, object firstArgument, MethodInfo method)
        {
            if (method == null)
            {
                throw new ArgumentNullException("method");
            }
            // Only method is null-checked; the CType is converted by an explicit cast, and the
            // method through InnerObject.
            return Delegate.CreateDelegate((Type)type, firstArgument, (System.Reflection.MethodInfo)method.InnerObject);
        }
    }

    public interface ICustomAttributeProvider
    {
        object[] GetCustomAttributes(Boolean inherit);
        object[] GetCustomAttributes(CType attributeType, Boolean inherit);
        Boolean IsDefined(CType attributeType, Boolean inherit);
    }
}
