/*
 * Abstract contract for property wrappers over MemberInfo. It covers type and access queries,
 * accessor lookup returning this namespace's MethodInfo and ParameterInfo, and value access in
 * simple and fully specified forms.
 */
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	public abstract class PropertyInfo : MemberInfo
	{
		public abstract PropertyAttributes Attributes { get; }
		public abstract bool CanRead { get; }
		public abstract bool CanWrite { get; }
		public abstract bool IsSpecialName { get; }
		public abstract CType PropertyType { get; }

		public abstract MethodInfo[] GetAccessors();
		public abstract MethodInfo[] GetAccessors(bool nonPublic);
		public abstract MethodInfo GetGetMethod();
		public abstract MethodInfo GetGetMethod(bool nonPublic);
		public abstract ParameterInfo[] GetIndexParameters();
		public abstract MethodInfo GetSetMethod();
		public abstract MethodInfo GetSetMethod(bool nonPublic);
		public abstract object GetValue(object obj, object[] index);
		/// <summary>
		/// The full overloads add binding flags, a binder and a culture, the same set that
		/// FieldInfo.SetValue and MethodBase.Invoke accept in this namespace.
		/// </summary>
		public abstract object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, System.Globalization.CultureInfo culture);
		public abstract void SetValue(object obj, object value, object[] index);
		public abstract void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, System.Globalization.CultureInfo culture);
	}
}
