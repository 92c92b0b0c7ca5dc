/*
 * Assembly-level attribute that keeps its key file string in a wrapped
 * System.Reflection.AssemblyKeyFileAttribute and returns it through KeyFile. AttributeUsage allows
 * one non-inherited instance per assembly.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyKeyFileAttribute : System.Attribute
    {
        private System.Reflection.AssemblyKeyFileAttribute _AssemblyKeyFileAttribute;

        public AssemblyKeyFileAttribute(string keyFile)
        {
            _AssemblyKeyFileAttribute = new System.Reflection.AssemblyKeyFileAttribute(keyFile);
        }
        public string KeyFile
        {
            get
            {
                return _AssemblyKeyFileAttribute.KeyFile;
            }
        }
    }
}
