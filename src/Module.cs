/*
 * Exposes a runtime System.Reflection.Module through a wrapper shared per module. Create looks the
 * module up in a static dictionary of weak references guarded by a critical section. It reuses the
 * wrapper while it is alive and replaces it once collected, and the finalizer removes the entry
 * when the last wrapper dies. Other members forward to the wrapped module, check assembly access
 * against the sandbox blacklist and rethrow some runtime exceptions as new ones.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	public class Module : ICustomAttributeProvider
	{
		internal System.Reflection.Module _Module;

		/// <summary>
		/// Keyed by runtime module; the weak values let unreferenced wrappers be collected while
		/// the dictionary still remembers the key.
		/// </summary>
		static readonly Dictionary<System.Reflection.Module, WeakReference> dictModule = new Dictionary<System.Reflection.Module, WeakReference>();
		static CCriticalSection lockDictCriticalSection = new CCriticalSection();

		internal Module(System.Reflection.Module module)
		{
			_Module = module;
		}

		internal static Module Create(System.Reflection.Module module)
		{
			if (module == null) return null;
			Module retModule = null;
			try
			{
				// If the critical section has been disposed, nothing is looked up or created and
				// null is returned.
				if(!lockDictCriticalSection.Disposed)
				{
					lockDictCriticalSection.Enter();
					WeakReference weakref = null;
					if (!dictModule.TryGetValue(module, out weakref) || weakref == null)
					{
						retModule = new Module(module);
						weakref = new WeakReference(retModule);
						dictModule[module] = weakref;
					}
					else
					{
						retModule = (Module)weakref.Target;
						// A collected wrapper is replaced inside the same WeakReference instead of
						// a new entry, and the finalizer's IsAlive test detects exactly this case.
						if (!weakref.IsAlive || retModule == null)
						{
							retModule = new Module(module);
							weakref.Target = retModule;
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
			return retModule;
		}
		
		~Module()
		{
			try
			{
				if(!lockDictCriticalSection.Disposed)
				{
					lockDictCriticalSection.Enter();
					if (_Module != null)
					{
						WeakReference weakref;
						// A finalizing wrapper's own weak reference is already cleared, so IsAlive
						// being true means Create has since stored a newer wrapper. The return
						// still runs the finally block, which releases the lock.
						if (!dictModule.TryGetValue(_Module, out weakref) || weakref.IsAlive)
						{
							// either not a member of dictModule, or a new dictModule entry was added with the same key
							return;
						}
						dictModule.Remove(_Module);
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
		
        internal Module()
        {
        }

        public Assembly Assembly
        {
            get
            {
                // A blacklisted owning assembly is refused with RestrictionViolationException
                // before any Assembly wrapper is made.
                if (SandboxServices.SandboxService.IsBlackListed(_Module.Assembly))
                {
                    throw new RestrictionViolationException(_Module.Assembly.ToString());
                }
                return Assembly.Create(_Module.Assembly);
            }
        }
        public String FullyQualifiedName
        {
            get
            {
                return _Module.FullyQualifiedName;
            }
        }
        public String Name
        {
            get
            {
                return _Module.Name;
            }
        }
        public object[] GetCustomAttributes(bool inherit)
        {
            return _Module.GetCustomAttributes(inherit);
        }
        public virtual object[] GetCustomAttributes(CType attributeType, bool inherit)
        {
			if (attributeType == null)
				throw(new System.ArgumentNullException());
			return _Module.GetCustomAttributes((System.Type)attributeType.InnerObject, inherit);
        }
        public CType GetType(String className)
        {
			try
			{
				// The runtime returns null when no type of that name exists. File-not-found and
				// invocation failures are rethrown with their message and inner exception kept.
				return MemberInfo.Create<CTypeImpl>(_Module.GetType(className));
			}
	        catch(System.Reflection.TargetInvocationException e1)
	        {
	            throw new TargetInvocationException(e1.Message,e1.InnerException);
	        }
	        catch(System.IO.FileNotFoundException e2)
	        {
	            throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(e2.Message,e2.InnerException);
	        }
        }
        public virtual CType[] GetTypes()
        {
			var rt = _Module.GetTypes();
			if (rt == null)
				return null;
			var retval = new CType[rt.Length];
			for (int i = 0; i < rt.Length; i++)
			{
				retval[i] = MemberInfo.Create<CTypeImpl>(rt[i]);
			}
			return retval;
        }
        public bool IsDefined(CType attributeType, bool inherit)
        {
			if (attributeType == null)
				throw(new System.ArgumentNullException());
			return _Module.IsDefined((System.Type)attributeType.InnerObject, inherit);
        }

		public override String ToString() { return _Module.ToString(); }
		
		public override bool Equals(Object o)
		{
			// Equality and hashing use the wrapped runtime module, so a replacement wrapper for
			// the same module compares equal to the old one.
			var other = o as Module;
			if (other == null) return false;
			return _Module.Equals(other._Module);
		}

		public override int GetHashCode() { return _Module.GetHashCode(); }
	}
}
