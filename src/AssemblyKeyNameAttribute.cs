/*
 * Assembly-level attribute that keeps its key name in a wrapped
 * System.Reflection.AssemblyKeyNameAttribute and returns it through KeyName. AttributeUsage allows
 * one non-inherited instance per assembly.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyKeyNameAttribute : System.Attribute
    {
        private System.Reflection.AssemblyKeyNameAttribute _AssemblyKeyNameAttribute;

        public AssemblyKeyNameAttribute(string keyName)
        {
            _AssemblyKeyNameAttribute = new System.Reflection.AssemblyKeyNameAttribute(keyName);
        }
        public string KeyName
        {
            get
            {
                return _AssemblyKeyNameAttribute.KeyName;
            }
        }
    }
}
