/*
 * Calling-convention bit flags; Any (3) equals Standard combined with VarArgs.
 */
namespace Crestron.SimplSharp.Reflection
{
    using System;

    [Flags]
    public enum CallingConventions
    {
        Any = 3,
        ExplicitThis = 0x40,
        HasThis = 0x20,
        Standard = 1,
        VarArgs = 2,
    }
}
