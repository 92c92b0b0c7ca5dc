/*
 * Assembly-level attribute that stores its company string in a wrapped
 * System.Reflection.AssemblyCompanyAttribute and reads it back through Company. Only one instance
 * per assembly is allowed, and it is not inherited.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyCompanyAttribute : System.Attribute
    {
        private System.Reflection.AssemblyCompanyAttribute _AssemblyCompanyAttribute;

        public AssemblyCompanyAttribute(string company)
        {
            _AssemblyCompanyAttribute = new System.Reflection.AssemblyCompanyAttribute(company);
        }
        public string Company
        {
            get
            {
                return _AssemblyCompanyAttribute.Company;
            }
        }
    }
}
