/*
 * Assembly-level attribute that keeps its culture string in a wrapped
 * System.Reflection.AssemblyCultureAttribute and returns it through Culture. Only one
 * non-inherited instance is allowed on an assembly.
 */
using System;


namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyCultureAttribute : System.Attribute
    {
        private System.Reflection.AssemblyCultureAttribute _AssemblyCultureAttribute;

        public AssemblyCultureAttribute(string culture)
        {
            _AssemblyCultureAttribute = new System.Reflection.AssemblyCultureAttribute(culture);
        }
        public string Culture
        {
            get
            {
                return _AssemblyCultureAttribute.Culture;
            }
        }
    }
}
