using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyProductAttribute : System.Attribute
    {
        private System.Reflection.AssemblyProductAttribute _AssemblyProductAttribute;

        public AssemblyProductAttribute(string product)
        {
            _AssemblyProductAttribute = new System.Reflection.AssemblyProductAttribute(product);
        }
        public string Product
        {
            get
            {
                return _AssemblyProductAttribute.Product;
            }
        }
    }
}
