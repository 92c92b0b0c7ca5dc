/*
 * Abstract contract for method wrappers. It adds return type, return-value attributes and
 * generic-method operations to MethodBase, and MethodInfoImpl implements it over a runtime method.
 */
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	public abstract class MethodInfo : MethodBase
	{
		public abstract CType ReturnType { get; }
		public abstract ICustomAttributeProvider ReturnTypeCustomAttributes { get; }

		public abstract MethodInfo GetBaseDefinition();
		public abstract MethodInfo GetGenericMethodDefinition();
		public abstract MethodInfo MakeGenericMethod(params CType[] typeArguments);
	}
}
