using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyVersionAttribute : System.Attribute
    {
        private System.Reflection.AssemblyVersionAttribute _AssemblyVersionAttribute;

        public AssemblyVersionAttribute(string version)
        {
            _AssemblyVersionAttribute = new System.Reflection.AssemblyVersionAttribute(version);
        }
        public string Version
        {
            get
            {
                return _AssemblyVersionAttribute.Version;
            }
        }
    }
}
