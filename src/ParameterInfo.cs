/*
 * Wraps a runtime System.Reflection.ParameterInfo with the same weak-reference cache that Module
 * uses. Create returns the live wrapper for a runtime parameter when there is one. The finalizer
 * drops the dictionary entry once no newer wrapper has taken its place.
 * MethodInfoImpl.GetParameters builds its results through Create, and the remaining members
 * forward to the wrapped parameter, converting its type and member into this namespace's wrappers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	public class ParameterInfo : ICustomAttributeProvider
	{
		/// <summary>
		/// The field is readonly, so a wrapper made with the parameterless constructor keeps a null
		/// parameter for life, and the finalizer's null check covers that case.
		/// </summary>
		internal readonly System.Reflection.ParameterInfo _ParameterInfo;

		static readonly Dictionary<System.Reflection.ParameterInfo, WeakReference> dictParameterInfo = new Dictionary<System.Reflection.ParameterInfo, WeakReference>();
		static CCriticalSection lockDictCriticalSection = new CCriticalSection();

		internal ParameterInfo(System.Reflection.ParameterInfo parameterInfo)
		{
			_ParameterInfo = parameterInfo;
		}

		internal static ParameterInfo Create(System.Reflection.ParameterInfo parameterInfo)
		{
			// Null input gives null without touching the cache; a disposed critical section also
			// gives null.
			if (parameterInfo == null) return null;
			ParameterInfo retParameterInfo = null;
			try
			{
				if(!lockDictCriticalSection.Disposed)
				{
					lockDictCriticalSection.Enter();
					WeakReference weakref = null;
					if (!dictParameterInfo.TryGetValue(parameterInfo, out weakref) || weakref == null)
					{
						retParameterInfo = new ParameterInfo(parameterInfo);
						weakref = new WeakReference(retParameterInfo);
						dictParameterInfo[parameterInfo] = weakref;
					}
					else
					{
						retParameterInfo = (ParameterInfo)weakref.Target;
						// Keeps the existing dictionary entry and retargets its WeakReference. The
						// collected wrapper's finalizer then finds a live reference and leaves the
						// entry in place.
						if (!weakref.IsAlive || retParameterInfo == null)
						{
							retParameterInfo = new ParameterInfo(parameterInfo);
							weakref.Target = retParameterInfo;
						}
					}
				}
			}
			finally
			{
				if(!lockDictCriticalSection.Disposed)
				{
					lockDictCriticalSection.Leave();
				}
			}
			return retParameterInfo;
		}
		
		~ParameterInfo()
		{
			try
			{
				if(!lockDictCriticalSection.Disposed)
				{
					lockDictCriticalSection.Enter();
					if (_ParameterInfo != null)
					{
						WeakReference weakref;
						// The return inside the try still reaches finally, so the lock is released
						// on every path.
						if (!dictParameterInfo.TryGetValue(_ParameterInfo, out weakref) || weakref.IsAlive)
						{
							// either not a member of dictParameterInfo, or a new dictParameterInfo entry was added with the same key
							return;
						}
						dictParameterInfo.Remove(_ParameterInfo);
					}
				}
			}
			finally
			{
				if(!lockDictCriticalSection.Disposed)
				{
					lockDictCriticalSection.Leave();
				}
			}
		}
		
        internal ParameterInfo()
        {
        }

        public ParameterAttributes Attributes
        {
            get
            {
                return _ParameterInfo.Attributes;
            }
        }
        public Object DefaultValue
        {
            get
            {
                return _ParameterInfo.DefaultValue;
            }
        }
        public MemberInfo Member
        {
            get
            {
                // Uses the non-generic MemberInfo.Create, since the owning member may be a method,
                // a constructor or a property.
                return MemberInfo.Create(_ParameterInfo.Member);
            }
        }
        public String Name
        {
            get
            {
                return _ParameterInfo.Name;
            }
        }
        public CType ParameterType
        {
            get
            {
    			return MemberInfo.Create<CTypeImpl>(_ParameterInfo.ParameterType);
            }
        }
        public Int32 Position
        {
            get
            {
                // Zero-based position in the parameter list; the runtime reports -1 for a
                // return-value parameter.
                return _ParameterInfo.Position;
            }
        }
        public object[] GetCustomAttributes(bool inherit)
        {
            return _ParameterInfo.GetCustomAttributes(inherit);
        }
        public object[] GetCustomAttributes(CType attributeType, bool inherit)
        {
			if (attributeType == null)
				throw(new System.ArgumentNullException());
			return _ParameterInfo.GetCustomAttributes((System.Type)attributeType.InnerObject, inherit);
        }
        public bool IsDefined(CType attributeType, bool inherit)
        {
			if (attributeType == null)
				throw(new System.ArgumentNullException());
			return _ParameterInfo.IsDefined((System.Type)attributeType.InnerObject, inherit);
        }

		public override bool Equals(Object o)
		{
			// Equality compares the wrapped runtime parameters, matching GetHashCode, so wrappers
			// recreated after collection still equal earlier ones for the same parameter.
			var other = o as ParameterInfo;
			if (other == null) return false;
			return _ParameterInfo.Equals(other._ParameterInfo);
		}

		public override int GetHashCode() { return _ParameterInfo.GetHashCode(); }
	}
}
