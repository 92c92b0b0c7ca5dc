/*
 * Bit flags describing an assembly name; PublicKey and Retargetable combine, e.g. 257.
 */
using System;

namespace Crestron.SimplSharp.Reflection
{
    [Flags]
    public enum AssemblyNameFlags
    {
        None = 0,
        PublicKey = 1,
        Retargetable = 256,
    }
}
