/*
 * Wraps a runtime System.Reflection.FieldInfo so it can be exposed as this namespace's FieldInfo.
 * Nearly every member reads the same-named member of the wrapped field and returns it, casting
 * enums and types into the namespace's own forms. The full SetValue overload adds extra steps: it
 * routes binding flags through the sandbox service and wraps any binder before the runtime write.
 * The wrapped field comes from the internal constructor or from the InnerObject setter.
 */
using System;
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	internal class FieldInfoImpl : FieldInfo
	{
		/// <summary>
		/// Every member dereferences this wrapped runtime field, so it must be set before any
		/// member is called.
		/// </summary>
		internal System.Reflection.FieldInfo _FieldInfo;
		internal override object InnerObject
		{
			get { return _FieldInfo; }
			// The cast makes any value other than a System.Reflection.FieldInfo throw
			// InvalidCastException. Null passes the cast, and members then throw
			// NullReferenceException.
			set { _FieldInfo = (System.Reflection.FieldInfo)value; }
		}

		internal FieldInfoImpl(System.Reflection.FieldInfo fieldInfo)
		{
			_FieldInfo = fieldInfo;
		}

		/// <summary>
		/// Leaves the wrapped field null, so InnerObject has to be assigned before the wrapper is
		/// used.
		/// </summary>
		public FieldInfoImpl()
		{

		}

		#region FieldInfo members

        public override FieldAttributes Attributes
        {
            get
            {
            	// The enum is cast by its underlying value from the runtime attributes, so each
            	// flag keeps its numeric bit.
            	return (FieldAttributes)_FieldInfo.Attributes;
            }
        }
        public override RuntimeFieldHandle FieldHandle
        {
            get
            {
            	return _FieldInfo.FieldHandle;
            }
        }
        public override CType FieldType
        {
            get
            {
            	return (CType)_FieldInfo.FieldType;
            }
        }
        public override bool IsAssembly
        {
            get
            {
            	return _FieldInfo.IsAssembly;
            }
        }
        public override bool IsFamily
        {
            get
            {
            	return _FieldInfo.IsFamily;
            }
        }
        public override bool IsFamilyAndAssembly
        {
            get
            {
            	return _FieldInfo.IsFamilyAndAssembly;
            }
        }
        public override bool IsFamilyOrAssembly
        {
            get
            {
            	return _FieldInfo.IsFamilyOrAssembly;
            }
        }
        public override bool IsInitOnly
        {
            get
            {
            	return _FieldInfo.IsInitOnly;
            }
        }
        public override bool IsLiteral
        {
            get
            {
            	return _FieldInfo.IsLiteral;
            }
        }
        public override bool IsNotSerialized
        {
            get
            {
            	return _FieldInfo.IsNotSerialized;
            }
        }
        public override bool IsPinvokeImpl
        {
            get
            {
            	return _FieldInfo.IsPinvokeImpl;
            }
        }
        public override bool IsPrivate
        {
            get
            {
            	return _FieldInfo.IsPrivate;
            }
        }
        public override bool IsPublic
        {
            get
            {
            	return _FieldInfo.IsPublic;
            }
        }
        public override bool IsSpecialName
        {
            get
            {
            	return _FieldInfo.IsSpecialName;
            }
        }
        public override bool IsStatic
        {
            get
            {
            	return _FieldInfo.IsStatic;
            }
        }
        public override object GetValue(object obj)
        {
            // obj is the instance to read from; for a static field the runtime ignores it, so null
            // may be passed.
            return _FieldInfo.GetValue(obj);
        }
        public override void SetValue(object obj, object value)
        {
        	_FieldInfo.SetValue(obj, value);
        }
        public override void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, System.Globalization.CultureInfo culture)
        {
            // Flags are sanitized against the wrapped field's runtime type before use, and the
            // sanitized value replaces the caller's value in both branches below.
            invokeAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_FieldInfo.GetType(), invokeAttr);

            // A supplied binder is wrapped in BinderInverseWrapper for the runtime call. Null goes
            // through unchanged, and the runtime then uses its default binder.
            if (binder != null)
            {
                _FieldInfo.SetValue(obj, value, (System.Reflection.BindingFlags)invokeAttr, new BinderInverseWrapper(binder), culture);
            }
            else
            {
                _FieldInfo.SetValue(obj, value, (System.Reflection.BindingFlags)invokeAttr, null, culture);
            }
        }

		#endregion // FieldInfo members
		#region MemberInfo members

        public override CType DeclaringType
        {
        	get
            {
            	return (CType)_FieldInfo.DeclaringType;
            }
        }
        public override MemberTypes MemberType
        {
        	get
            {
            	return (MemberTypes)_FieldInfo.MemberType;
            }
        }
        public override string Name
        {
        	get
            {
            	return _FieldInfo.Name;
            }
        }
        public override CType ReflectedType
        {
        	get
            {
            	return (CType)_FieldInfo.ReflectedType;
            }
        }
        public override object[] GetCustomAttributes(
        bool inherit)
        {
            return _FieldInfo.GetCustomAttributes(inherit);
        }
        public override object[] GetCustomAttributes(
            CType attributeType, bool inherit)
        {
            // The check comes before InnerObject is read, so a null type yields
            // ArgumentNullException. The cast to object[] leaves the runtime's result as it is.
            if (attributeType == null)
                throw(new System.ArgumentNullException());
            return (object[])_FieldInfo.GetCustomAttributes((System.Type)attributeType.InnerObject, inherit);
        }
        public override bool IsDefined(CType attributeType, bool inherit)
        {
            if (attributeType == null)
                throw(new System.ArgumentNullException());
            return _FieldInfo.IsDefined((System.Type)attributeType.InnerObject, inherit);
        }
	
		#endregion // MemberInfo members
	}
}
