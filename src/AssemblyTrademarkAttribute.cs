using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyTrademarkAttribute : System.Attribute
    {
        private System.Reflection.AssemblyTrademarkAttribute _AssemblyTrademarkAttribute;

        public AssemblyTrademarkAttribute(string trademark)
        {
            _AssemblyTrademarkAttribute = new System.Reflection.AssemblyTrademarkAttribute(trademark);
        }
        public string Trademark
        {
            get
            {
                return _AssemblyTrademarkAttribute.Trademark;
            }
        }
    }
}
