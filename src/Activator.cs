/*
 * Creates instances through System.Activator only after the sandbox allows the type. Both
 * overloads check the type's namespace and name with SandboxService.IsTypeBlackListed and its
 * class or assembly attributes with IsBlackListedClassOrAssembly, and throw
 * RestrictionViolationException with the type's full name on denial.
 */
using System;
using SandboxServices;

namespace Crestron.SimplSharp.Reflection
{
    public static class Activator
    {
        public static T CreateInstance<T>() where T : new()
        {
            var myType = typeof(T);
            if (myType != null)
            {
                if (SandboxService.IsTypeBlackListed(myType.Namespace, myType.Name) || SandboxService.IsBlackListedClassOrAssembly(myType))
                {
                    throw new RestrictionViolationException(myType.FullName);
                }
            }
            else
            {
                throw new RestrictionViolationException("CreateInstance: typeof(T) is null");
            }

            return System.Activator.CreateInstance<T>();
        }

        public static object CreateInstance(CType type)
        {
            if (type == null)
            {
                throw new ArgumentNullException();
            }
            // InnerObject must hold a System.Type, or this cast throws InvalidCastException.
            var myType = (Type)type.InnerObject;
            if (myType != null)
            {
                if (SandboxService.IsTypeBlackListed(myType.Namespace, myType.Name) || SandboxService.IsBlackListedClassOrAssembly(myType))
                {
                    throw new RestrictionViolationException(myType.FullName);
                }
            }
            // For a reference type, the non-generic System.Activator call needs a public
            // parameterless constructor.
            return System.Activator.CreateInstance(myType);
        }
    }
}
