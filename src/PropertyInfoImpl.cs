/*
 * Wraps a System.Reflection.PropertyInfo as the library's PropertyInfo, and each member forwards
 * to the wrapped object. System types come back as CType through a cast, accessor methods are
 * wrapped by MemberInfo.Create<MethodInfoImpl>, and index parameters by ParameterInfo.Create. The
 * overloads that take BindingFlags first pass the flags through
 * SandboxService.SanitizeBindingFlags, then hand a caller's Binder to the system call inside a
 * BinderInverseWrapper. An instance built with the parameterless constructor needs InnerObject set
 * before any member is used.
 */
using System;
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	internal class PropertyInfoImpl : PropertyInfo
	{
		/// <summary>
		/// This is the wrapped system property. InnerObject exposes the same object untyped to the
		/// rest of the library.
		/// </summary>
		internal System.Reflection.PropertyInfo _PropertyInfo;
		internal override object InnerObject
		{
			get { return _PropertyInfo; }
			// The setter casts, so assigning anything other than a System.Reflection.PropertyInfo
			// throws InvalidCastException.
			set { _PropertyInfo = (System.Reflection.PropertyInfo)value; }
		}

		internal PropertyInfoImpl(System.Reflection.PropertyInfo propertyInfo)
		{
			_PropertyInfo = propertyInfo;
		}

		/// <summary>
		/// This constructor leaves _PropertyInfo null until InnerObject is assigned.
		/// </summary>
		public PropertyInfoImpl()
		{

		}

		#region PropertyInfo members

        public override PropertyAttributes Attributes
        {
            get
            {
            	return _PropertyInfo.Attributes;
            }
        }
        public override bool CanRead
        {
            get
            {
            	return _PropertyInfo.CanRead;
            }
        }
        public override bool CanWrite
        {
            get
            {
            	return _PropertyInfo.CanWrite;
            }
        }
        public override bool IsSpecialName
        {
            get
            {
            	return _PropertyInfo.IsSpecialName;
            }
        }
        public override CType PropertyType
        {
            get
            {
            	// The system Type is turned into the library's CType by a cast.
            	return (CType)_PropertyInfo.PropertyType;
            }
        }
        public override MethodInfo[] GetAccessors()
        {
			// Passing false returns only the public accessors.
			return GetAccessors(false);
        }
        public override MethodInfo[] GetAccessors(bool nonPublic)
        {
			var mi = _PropertyInfo.GetAccessors(nonPublic);
			// A null from the system call is passed on as null, not as an empty array.
			if (mi == null)
				return null;
			var retval = new MethodInfo[mi.Length];
			for (int i = 0; i < mi.Length; i++)
			{
				// Each accessor is wrapped separately, and the system order is kept.
				retval[i] = MemberInfo.Create<MethodInfoImpl>(mi[i]);
			}
			return retval;
        }
        public override MethodInfo GetGetMethod()
        {
        	return MemberInfo.Create<MethodInfoImpl>(_PropertyInfo.GetGetMethod());
        }
        public override MethodInfo GetGetMethod(bool nonPublic)
        {
        	return MemberInfo.Create<MethodInfoImpl>(_PropertyInfo.GetGetMethod(nonPublic));
        }
        public override ParameterInfo[] GetIndexParameters()
        {
			var cpi = _PropertyInfo.GetIndexParameters();
			if (cpi == null)
				return null;
			// The wrapped array has the same length and order as the system index parameters, so
			// position i still matches.
			var retval = new ParameterInfo[cpi.Length];
			for (int i = 0; i < cpi.Length; i++)
			{
				retval[i] = ParameterInfo.Create(cpi[i]);
			}
			return retval;
        }
        public override MethodInfo GetSetMethod()
        {
        	return MemberInfo.Create<MethodInfoImpl>(_PropertyInfo.GetSetMethod());
        }
        public override MethodInfo GetSetMethod(bool nonPublic)
        {
        	return MemberInfo.Create<MethodInfoImpl>(_PropertyInfo.GetSetMethod(nonPublic));
        }
        public override object GetValue(object obj, object[] index)
        {
            return _PropertyInfo.GetValue(obj, index);
        }
        public override object GetValue(object obj, BindingFlags invokeAttr, Binder binder, object[] index, System.Globalization.CultureInfo culture)
        {
            // The flags are sanitized before use, keyed on the runtime type of the wrapped
            // property object. The result is then cast to the system enum, whose values match.
            invokeAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_PropertyInfo.GetType(), invokeAttr);

            // A caller's binder is wrapped so that the system reflection call can use it. A null
            // binder leaves binding to the system default.
            if (binder != null)
            {
                return _PropertyInfo.GetValue(obj, (System.Reflection.BindingFlags)invokeAttr, new BinderInverseWrapper(binder), index, culture);
            }
            return _PropertyInfo.GetValue(obj, (System.Reflection.BindingFlags)invokeAttr, null, index, culture);
        }
        public override void SetValue(object obj, object value, object[] index)
        {
        	_PropertyInfo.SetValue(obj, value, index);
        }
        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, object[] index, System.Globalization.CultureInfo culture)
        {
            // The flags are sanitized before the cast, the same way GetValue does it.
            invokeAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_PropertyInfo.GetType(), invokeAttr);

            if (binder != null)
            {
                _PropertyInfo.SetValue(obj, value, (System.Reflection.BindingFlags)invokeAttr, new BinderInverseWrapper(binder), index, culture);
            }
            else
            {
                _PropertyInfo.SetValue(obj, value, (System.Reflection.BindingFlags)invokeAttr, null, index, culture);
            }
        }

		#endregion // PropertyInfo members
		#region MemberInfo members

        public override CType DeclaringType
        {
        	get
            {
            	return (CType)_PropertyInfo.DeclaringType;
            }
        }
        public override MemberTypes MemberType
        {
        	get
            {
            	// The cast works because both enums give Property the value 0x10.
            	return (MemberTypes)_PropertyInfo.MemberType;
            }
        }
        public override string Name
        {
        	get
            {
            	return _PropertyInfo.Name;
            }
        }
        public override CType ReflectedType
        {
        	get
            {
            	// ReflectedType is the type the property was looked up through, which can be a
            	// derived type rather than DeclaringType.
            	return (CType)_PropertyInfo.ReflectedType;
            }
        }
        public override object[] GetCustomAttributes(
        bool inherit)
        {
            return _PropertyInfo.GetCustomAttributes(inherit);
        }
        public override object[] GetCustomAttributes(
            CType attributeType, bool inherit)
        {
            // A null attribute type is rejected here, before InnerObject is read from it.
            if (attributeType == null)
                throw(new System.ArgumentNullException());
            // InnerObject of the CType supplies the System.Type that the system call needs.
            return (object[])_PropertyInfo.GetCustomAttributes((System.Type)attributeType.InnerObject, inherit);
        }
        public override bool IsDefined(CType attributeType, bool inherit)
        {
            if (attributeType == null)
                throw(new System.ArgumentNullException());
            return _PropertyInfo.IsDefined((System.Type)attributeType.InnerObject, inherit);
        }
	
		#endregion // MemberInfo members
	}
}
