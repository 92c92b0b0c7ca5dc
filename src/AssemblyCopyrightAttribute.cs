using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyCopyrightAttribute : System.Attribute
    {
        private System.Reflection.AssemblyCopyrightAttribute _AssemblyCopyrightAttribute;

        public AssemblyCopyrightAttribute(string copyright)
        {
            _AssemblyCopyrightAttribute = new System.Reflection.AssemblyCopyrightAttribute(copyright);
        }
        public string Copyright
        {
            get
            {
                return _AssemblyCopyrightAttribute.Copyright;
            }
        }
    }
}
