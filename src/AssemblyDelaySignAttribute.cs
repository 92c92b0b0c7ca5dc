/*
 * Assembly-level attribute that records the delay-sign flag in a wrapped
 * System.Reflection.AssemblyDelaySignAttribute and reads it back through DelaySign. AttributeUsage
 * allows one non-inherited instance per assembly.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyDelaySignAttribute : System.Attribute
    {
        private System.Reflection.AssemblyDelaySignAttribute _AssemblyDelaySignAttribute;

        public AssemblyDelaySignAttribute(bool delaySign)
        {
            _AssemblyDelaySignAttribute = new System.Reflection.AssemblyDelaySignAttribute(delaySign);
        }
        public bool DelaySign
        {
            get
            {
                return _AssemblyDelaySignAttribute.DelaySign;
            }
        }
    }
}
