/*
 * Wraps a runtime System.Reflection.MethodInfo as this namespace's MethodInfo. Most members
 * forward to the wrapped method, turning runtime types into CType wrappers, runtime parameters
 * into wrappers from ParameterInfo.Create, and return-value attributes into a
 * CustomAttributeProviderConversionClass. Invocation goes through the sandbox service first: a
 * blacklisted method is refused with RestrictionViolationException, and the full overload also
 * sanitizes binding flags. Runtime invocation exceptions are rethrown as new exceptions that carry
 * over the message and inner exception.
 */
using System;
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	internal class MethodInfoImpl : MethodInfo
	{
		/// <summary>
		/// This is the wrapped runtime method, set by the internal constructor or by InnerObject,
		/// and every member needs it.
		/// </summary>
		internal System.Reflection.MethodInfo _MethodInfo;
		internal override object InnerObject
		{
			get { return _MethodInfo; }
			set { _MethodInfo = (System.Reflection.MethodInfo)value; }
		}

		internal MethodInfoImpl(System.Reflection.MethodInfo methodInfo)
		{
			_MethodInfo = methodInfo;
		}

		public MethodInfoImpl()
		{

		}

        #region MethodInfo members

        public override CType ReturnType
        {
            get
            {
                // Any generic or generic-dependent method reports a CType over GenericInnerObject
                // instead of its real return type. For example, both T First<T>() and int
                // Count<T>() take this branch. So does a method declared on an open generic type,
                // because ContainsGenericParameters is true for it. A plain int Count() on a
                // closed type does not take this branch.
                if (_MethodInfo.IsGenericMethod || _MethodInfo.IsGenericMethodDefinition || _MethodInfo.ContainsGenericParameters)
                {
                    return MemberInfo.Create<CTypeImpl>(typeof(GenericInnerObject));
                }

                return MemberInfo.Create<CTypeImpl>(_MethodInfo.ReturnType);
            }
        }
        public override ICustomAttributeProvider ReturnTypeCustomAttributes
        {
            get
            {
            	// Each read builds a new adapter around the runtime provider for the return
            	// value's attributes.
            	return new CustomAttributeProviderConversionClass(_MethodInfo.ReturnTypeCustomAttributes);
            }
        }
        public override MethodInfo GetBaseDefinition()
        {
        	// For a method that overrides nothing, the runtime returns the method itself, so the
        	// result wraps the same runtime method.
        	return MemberInfo.Create<MethodInfoImpl>(_MethodInfo.GetBaseDefinition());
        }
        public override MethodInfo GetGenericMethodDefinition()
        {
        	// The runtime throws InvalidOperationException when the wrapped method is not generic,
        	// and that exception passes through unchanged.
        	return MemberInfo.Create<MethodInfoImpl>(_MethodInfo.GetGenericMethodDefinition());
        }
        public override MethodInfo MakeGenericMethod(params CType[] typeArguments)
        {
			System.Type[] ta;
			int i;
			// Each CType is unwrapped to its System.Type. Null elements and a null array are
			// passed on as null, which the runtime MakeGenericMethod rejects with
			// ArgumentNullException. For example, { a, null } becomes { a.InnerObject, null } and
			// then fails at the runtime call.
			if (typeArguments != null)
			{
				ta = new System.Type[typeArguments.Length];
				for (i = 0; i < typeArguments.Length; i++)
				{
					if (typeArguments[i] != null)
					{
						ta[i] = (System.Type)typeArguments[i].InnerObject;
					}
					else
					{
						ta[i] = null;
					}
				}
			}
			else
			{
				ta = null;
			}
            // The result is wrapped directly with new MethodInfoImpl rather than through
            // MemberInfo.Create, which the other factories here use.
            return new MethodInfoImpl(_MethodInfo.MakeGenericMethod(ta));
        }

        #endregion MethodInfo members
		#region MemberInfo members

        public override CType DeclaringType
        {
        	get
            {
            	return (CType)_MethodInfo.DeclaringType;
            }
        }
        public override MemberTypes MemberType
        {
        	get
            {
            	return (MemberTypes)_MethodInfo.MemberType;
            }
        }
        public override string Name
        {
        	get
            {
            	return _MethodInfo.Name;
            }
        }
        public override CType ReflectedType
        {
        	get
            {
            	return (CType)_MethodInfo.ReflectedType;
            }
        }
        public override object[] GetCustomAttributes(
        bool inherit)
        {
            return _MethodInfo.GetCustomAttributes(inherit);
        }
        public override object[] GetCustomAttributes(
            CType attributeType, bool inherit)
        {
            if (attributeType == null)
                throw(new System.ArgumentNullException());
            return (object[])_MethodInfo.GetCustomAttributes((System.Type)attributeType.InnerObject, inherit);
        }
        public override bool IsDefined(CType attributeType, bool inherit)
        {
            if (attributeType == null)
                throw(new System.ArgumentNullException());
            return _MethodInfo.IsDefined((System.Type)attributeType.InnerObject, inherit);
        }
	
		#endregion // MemberInfo members
		#region MethodBase members
        public override MethodAttributes Attributes
        {
            get
            {
            	return (MethodAttributes)_MethodInfo.Attributes;
            }
        }
        public override CallingConventions CallingConvention
        {
            get
            {
            	return (CallingConventions)_MethodInfo.CallingConvention;
            }
        }
        public override bool ContainsGenericParameters
        {
            get
            {
            	return _MethodInfo.ContainsGenericParameters;
            }
        }
        public override bool IsAbstract
        {
            get
            {
            	return _MethodInfo.IsAbstract;
            }
        }
        public override bool IsAssembly
        {
            get
            {
            	return _MethodInfo.IsAssembly;
            }
        }
        public override bool IsConstructor
        {
            get
            {
            	return _MethodInfo.IsConstructor;
            }
        }
        public override bool IsFamily
        {
            get
            {
            	return _MethodInfo.IsFamily;
            }
        }
        public override bool IsFamilyAndAssembly
        {
            get
            {
            	return _MethodInfo.IsFamilyAndAssembly;
            }
        }
        public override bool IsFamilyOrAssembly
        {
            get
            {
            	return _MethodInfo.IsFamilyOrAssembly;
            }
        }
        public override bool IsFinal
        {
            get
            {
            	return _MethodInfo.IsFinal;
            }
        }
        public override bool IsGenericMethod
        {
            get
            {
            	return _MethodInfo.IsGenericMethod;
            }
        }
        public override bool IsGenericMethodDefinition
        {
            get
            {
            	return _MethodInfo.IsGenericMethodDefinition;
            }
        }
        public override bool IsHideBySig
        {
            get
            {
            	return _MethodInfo.IsHideBySig;
            }
        }
        public override bool IsPrivate
        {
            get
            {
            	return _MethodInfo.IsPrivate;
            }
        }
        public override bool IsPublic
        {
            get
            {
            	return _MethodInfo.IsPublic;
            }
        }
        public override bool IsSpecialName
        {
            get
            {
            	return _MethodInfo.IsSpecialName;
            }
        }
        public override bool IsStatic
        {
            get
            {
            	return _MethodInfo.IsStatic;
            }
        }
        public override bool IsVirtual
        {
            get
            {
            	return _MethodInfo.IsVirtual;
            }
        }
        public override RuntimeMethodHandle MethodHandle
        {
            get
            {
            	return _MethodInfo.MethodHandle;
            }
        }
        public override CType[] GetGenericArguments()
        {
			// Returns the method's type arguments, or its type parameters for a definition, as
			// CType wrappers in the same order. A non-generic method gives an empty array.
			var gt = _MethodInfo.GetGenericArguments();
			if (gt == null)
				return null;
			var retval = new CType[gt.Length];
			for (int i = 0; i < gt.Length; i++)
			{
				retval[i] = MemberInfo.Create<CTypeImpl>(gt[i]);
			}
			return retval;
        }
        public override ParameterInfo[] GetParameters()
        {
			// Each runtime parameter goes through ParameterInfo.Create, which returns the cached
			// live wrapper for that parameter when one exists. Repeated calls can therefore yield
			// the same instances.
			var cpi = _MethodInfo.GetParameters();
			if (cpi == null)
				return null;
			var retval = new ParameterInfo[cpi.Length];
			for (int i = 0; i < cpi.Length; i++)
			{
				retval[i] = ParameterInfo.Create(cpi[i]);
			}
			return retval;
        }
        public override object Invoke(object obj, object[] parameters)
        {
            try
            {
                // The blacklist check happens before any invocation, so a restricted method never
                // runs. RestrictionViolationException is not among the caught types, so it reaches
                // the caller as thrown.
                if (SandboxServices.SandboxService.IsBlackListed(_MethodInfo))
                {
                    throw new RestrictionViolationException(_MethodInfo.ToString());
                }

                return _MethodInfo.Invoke(obj, parameters);
            }
            catch(System.Reflection.TargetInvocationException e1)
            {
                throw new TargetInvocationException(e1.Message,e1.InnerException);
            }
            catch(System.Reflection.TargetParameterCountException e2)
            {
                throw new TargetParameterCountException(e2.Message,e2.InnerException);
            }
        }
        public override object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, System.Globalization.CultureInfo culture)
        {
            try
            {
                // Flags are sanitized before the blacklist check and before the binder choice
                // below, so both runtime calls see only the sanitized value.
                invokeAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_MethodInfo.GetType(), invokeAttr);

                if (SandboxServices.SandboxService.IsBlackListed(_MethodInfo))
                {
                    throw new RestrictionViolationException(_MethodInfo.ToString());
                }


                // As in FieldInfoImpl.SetValue, a supplied binder is wrapped in
                // BinderInverseWrapper, and null lets the runtime use its default binder.
                if (binder != null)
	                return _MethodInfo.Invoke(obj, (System.Reflection.BindingFlags)invokeAttr, new BinderInverseWrapper(binder), parameters, culture);
                return _MethodInfo.Invoke(obj, (System.Reflection.BindingFlags)invokeAttr, null, parameters, culture);
            }
            catch(System.Reflection.TargetInvocationException e1)
            {
                throw new TargetInvocationException(e1.Message,e1.InnerException);
            }
            catch(System.Reflection.TargetParameterCountException e2)
            {
                throw new TargetParameterCountException(e2.Message,e2.InnerException);
            }
        }

		#endregion // MethodBase members
	}
}
