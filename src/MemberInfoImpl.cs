/*
 * Exposes any runtime System.Reflection.MemberInfo as this namespace's MemberInfo, covering only
 * the base member surface: declaring and reflected type, member kind, name and custom attributes.
 * Each member forwards to the wrapped member and unwraps CType arguments through InnerObject.
 */
using System;
using System.Reflection;

using Crestron.SimplSharp;

namespace Crestron.SimplSharp.Reflection
{
	internal class MemberInfoImpl : MemberInfo
	{
		internal System.Reflection.MemberInfo _MemberInfo;
		internal override object InnerObject
		{
			get { return _MemberInfo; }
			// The cast throws InvalidCastException for a value that is not a MemberInfo. A wrapper
			// made with the parameterless constructor has no member until this is assigned.
			set { _MemberInfo = (System.Reflection.MemberInfo)value; }
		}

		internal MemberInfoImpl(System.Reflection.MemberInfo memberinfo)
		{
			_MemberInfo = memberinfo;
		}

		public MemberInfoImpl()
		{

		}

		#region MemberInfo members

        public override CType DeclaringType
        {
        	get
            {
            	return (CType)_MemberInfo.DeclaringType;
            }
        }
        public override MemberTypes MemberType
        {
        	get
            {
            	return (MemberTypes)_MemberInfo.MemberType;
            }
        }
        public override string Name
        {
        	get
            {
            	return _MemberInfo.Name;
            }
        }
        public override CType ReflectedType
        {
        	get
            {
            	// ReflectedType is the type the member was obtained through, which for an
            	// inherited member differs from DeclaringType.
            	return (CType)_MemberInfo.ReflectedType;
            }
        }
        public override object[] GetCustomAttributes(
        bool inherit)
        {
            return _MemberInfo.GetCustomAttributes(inherit);
        }
        public override object[] GetCustomAttributes(
            CType attributeType, bool inherit)
        {
            if (attributeType == null)
                throw(new System.ArgumentNullException());
            return (object[])_MemberInfo.GetCustomAttributes((System.Type)attributeType.InnerObject, inherit);
        }
        public override bool IsDefined(CType attributeType, bool inherit)
        {
            if (attributeType == null)
                throw(new System.ArgumentNullException());
            return _MemberInfo.IsDefined((System.Type)attributeType.InnerObject, inherit);
        }
	
		#endregion // MemberInfo members
	}
}
