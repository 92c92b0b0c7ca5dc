/*
 * Adapts a runtime System.Reflection.ICustomAttributeProvider to this namespace's
 * ICustomAttributeProvider by forwarding each call to the wrapped provider. CType arguments are
 * unwrapped to System.Type through InnerObject. Ambiguous-match failures are rethrown as new
 * exceptions that keep the original as the inner exception.
 */
using System;
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	internal class CustomAttributeProviderConversionClass : ICustomAttributeProvider
	{
		private System.Reflection.ICustomAttributeProvider _ICustomAttributeProvider;

		public CustomAttributeProviderConversionClass(){}

		public CustomAttributeProviderConversionClass(System.Reflection.ICustomAttributeProvider customAttributeProvider)
		{
			_ICustomAttributeProvider = customAttributeProvider;
		}

        #region ICustomAttributeProvider Members

        public object[] GetCustomAttributes(bool inherit)
        {
			try
			{
				return _ICustomAttributeProvider.GetCustomAttributes(inherit);
			}
			catch(System.Reflection.AmbiguousMatchException e1)
			{
				throw new AmbiguousMatchException("AmbiguousMatchException",e1);
			}
        }

        /// <summary>
        /// The null check runs before InnerObject is read, so a missing type gives
        /// ArgumentNullException rather than NullReferenceException. An InnerObject that is not a
        /// System.Type fails the cast with InvalidCastException.
        /// </summary>
        public object[] GetCustomAttributes(CType attributeType, bool inherit)
        {
			if (attributeType == null)
				throw(new System.ArgumentNullException());
			try
			{
				return _ICustomAttributeProvider.GetCustomAttributes((System.Type)attributeType.InnerObject, inherit);
			}
			catch(System.Reflection.AmbiguousMatchException e1)
			{
				throw new AmbiguousMatchException("AmbiguousMatchException",e1);
			}
        }

        public bool IsDefined(CType attributeType, bool inherit)
        {
			if (attributeType == null)
				throw(new System.ArgumentNullException());
			return _ICustomAttributeProvider.IsDefined((System.Type)attributeType.InnerObject, inherit);
        }

        #endregion ICustomAttributeProvider Members
	}
}
