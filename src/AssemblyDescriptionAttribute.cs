/*
 * Assembly-level attribute that keeps its description text in a wrapped
 * System.Reflection.AssemblyDescriptionAttribute and returns it through Description.
 * AttributeUsage allows only one non-inherited instance per assembly.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDescriptionAttribute : System.Attribute
    {
        private System.Reflection.AssemblyDescriptionAttribute _AssemblyDescriptionAttribute;

        public AssemblyDescriptionAttribute(string description)
        {
            _AssemblyDescriptionAttribute = new System.Reflection.AssemblyDescriptionAttribute(description);
        }
        public string Description
        {
            get
            {
                return _AssemblyDescriptionAttribute.Description;
            }
        }
    }
}
