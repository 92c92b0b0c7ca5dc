/*
 * Assembly hash algorithm identifiers; only None, MD5 and SHA1 are defined.
 */
namespace Crestron.SimplSharp.Reflection
{
    public enum AssemblyHashAlgorithm
    {
        None = 0,
        MD5 = 32771,
        SHA1 = 32772,
    }
}
