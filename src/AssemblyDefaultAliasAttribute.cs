/*
 * Assembly-level attribute that stores its default alias in a wrapped
 * System.Reflection.AssemblyDefaultAliasAttribute and returns it through DefaultAlias.
 * AttributeUsage allows at most one instance per assembly, and it is not inherited.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDefaultAliasAttribute : System.Attribute
    {
        private System.Reflection.AssemblyDefaultAliasAttribute _AssemblyDefaultAliasAttribute;

        public AssemblyDefaultAliasAttribute(string defaultAlias)
        {
            _AssemblyDefaultAliasAttribute = new System.Reflection.AssemblyDefaultAliasAttribute(defaultAlias);
        }
        public string DefaultAlias
        {
            get
            {
                return _AssemblyDefaultAliasAttribute.DefaultAlias;
            }
        }
    }
}
