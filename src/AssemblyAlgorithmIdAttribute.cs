/*
 * Assembly-level attribute that keeps its hash algorithm id in a wrapped
 * System.Reflection.AssemblyAlgorithmIdAttribute and reads it back as a uint. AttributeUsage
 * allows one instance per assembly, not inherited.
 */
using System;



namespace Crestron.SimplSharp.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyAlgorithmIdAttribute : System.Attribute
    {
        private System.Reflection.AssemblyAlgorithmIdAttribute _AssemblyAlgorithmIdAttribute;

        public AssemblyAlgorithmIdAttribute(AssemblyHashAlgorithm algorithmId) 
        {
            _AssemblyAlgorithmIdAttribute = new System.Reflection.AssemblyAlgorithmIdAttribute((System.Configuration.Assemblies.AssemblyHashAlgorithm)algorithmId);
        }
        /// <summary>
        /// The uint overload and the AlgorithmId property are marked CLSCompliant(false) because
        /// uint is not a CLS-compliant type.
        /// </summary>
        [CLSCompliant(false)]
        public AssemblyAlgorithmIdAttribute(uint algorithmId)
        {
            _AssemblyAlgorithmIdAttribute = new System.Reflection.AssemblyAlgorithmIdAttribute(algorithmId);
        }

        [CLSCompliant(false)]
        public uint AlgorithmId
        {
            get
            {
                return _AssemblyAlgorithmIdAttribute.AlgorithmId;
            }
        }
    }
}
