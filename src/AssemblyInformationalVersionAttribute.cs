/*
 * Assembly-level attribute that stores its informational version string in a wrapped
 * System.Reflection.AssemblyInformationalVersionAttribute. The string is returned unchanged
 * through InformationalVersion, and AttributeUsage allows one non-inherited instance per assembly.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyInformationalVersionAttribute : System.Attribute
    {
        private System.Reflection.AssemblyInformationalVersionAttribute _AssemblyInformationalVersionAttribute;

        public AssemblyInformationalVersionAttribute(string informationalVersion)
        {
            _AssemblyInformationalVersionAttribute = new System.Reflection.AssemblyInformationalVersionAttribute(informationalVersion);
        }
        public string InformationalVersion
        {
            get
            {
                return _AssemblyInformationalVersionAttribute.InformationalVersion;
            }
        }
    }
}
