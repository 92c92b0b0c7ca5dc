/*
 * Stands in for the control-system host's Crestron.SandboxCustomAttributes library, which is not
 * to be had outside the host: the attributes by which SandboxService refuses an assembly, a class,
 * a constructor, a method or a binding flag, each on the target that SandboxService reads it from.
 */
using System;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SandboxCustomAttributes
{
    public enum BlackListOptions
    {
        None,
        Both,
        DmpsControl,
        XpanelControl,
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class AssemblyBlackListAttribute : Attribute
    {
        public AssemblyBlackListAttribute(BlackListOptions blackListAttributes)
        {
            BlackListAttributes = blackListAttributes;
        }

        public BlackListOptions BlackListAttributes { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ClassBlackListAttribute : Attribute
    {
        public ClassBlackListAttribute(BlackListOptions blackListAttributes)
        {
            BlackListAttributes = blackListAttributes;
        }

        public BlackListOptions BlackListAttributes { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class ConstructorBlackListAttribute : Attribute
    {
        public ConstructorBlackListAttribute(BlackListOptions blackListAttributes)
        {
            BlackListAttributes = blackListAttributes;
        }

        public BlackListOptions BlackListAttributes { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor, AllowMultiple = false)]
    public sealed class MethodbaseBlackListAttribute : Attribute
    {
        public MethodbaseBlackListAttribute(BlackListOptions blackListAttributes)
        {
            BlackListAttributes = blackListAttributes;
        }

        public BlackListOptions BlackListAttributes { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class BindingFlagsBlackListAttribute : Attribute
    {
        public BindingFlagsBlackListAttribute(BindingFlags blackListAttributes)
        {
            BlackListAttributes = blackListAttributes;
        }

        public BindingFlags BlackListAttributes { get; private set; }
    }
}
