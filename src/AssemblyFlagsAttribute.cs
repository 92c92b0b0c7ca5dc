/*
 * Assembly-level attribute that hands its AssemblyNameFlags to a wrapped
 * System.Reflection.AssemblyFlagsAttribute. AssemblyFlags then returns those flags as an int, and
 * only one non-inherited instance is allowed per assembly.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyFlagsAttribute : System.Attribute
    {
        private System.Reflection.AssemblyFlagsAttribute _AssemblyFlagsAttribute;

        public AssemblyFlagsAttribute(AssemblyNameFlags assemblyFlags)
        {
            _AssemblyFlagsAttribute = new System.Reflection.AssemblyFlagsAttribute((System.Reflection.AssemblyNameFlags)assemblyFlags);
        }
        [CLSCompliant(false)]
        public int AssemblyFlags
        {
            get
            {
                return _AssemblyFlagsAttribute.AssemblyFlags;
            }
        }
    }
}
