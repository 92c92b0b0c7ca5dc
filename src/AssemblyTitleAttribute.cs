using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyTitleAttribute : System.Attribute
    {
        private System.Reflection.AssemblyTitleAttribute _AssemblyTitleAttribute;

        public AssemblyTitleAttribute(string title)
        {
            _AssemblyTitleAttribute = new System.Reflection.AssemblyTitleAttribute(title);
        }
        public string Title
        {
            get
            {
                return _AssemblyTitleAttribute.Title;
            }
        }
    }
}
