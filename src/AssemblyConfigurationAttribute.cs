/*
 * Assembly-level attribute that stores its configuration string in a wrapped
 * System.Reflection.AssemblyConfigurationAttribute and returns it through Configuration.
 * AttributeUsage permits a single, non-inherited instance per assembly.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyConfigurationAttribute : System.Attribute
    {
        private System.Reflection.AssemblyConfigurationAttribute _AssemblyConfigurationAttribute;

        public AssemblyConfigurationAttribute(string configuration)
        {
            _AssemblyConfigurationAttribute = new System.Reflection.AssemblyConfigurationAttribute(configuration);
        }
        public string Configuration
        {
            get
            {
                return _AssemblyConfigurationAttribute.Configuration;
            }
        }
    }
}
