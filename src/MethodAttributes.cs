/*
 * Method metadata flags. The access level is a three-bit field under MemberAccessMask (7), and
 * VtableLayoutMask picks ReuseSlot (0) or NewSlot (0x100). The zero-valued members PrivateScope
 * and ReuseSlot cannot be found by testing for set bits.
 */
namespace Crestron.SimplSharp.Reflection
{
    using System;

    [Flags, Serializable]
    public enum MethodAttributes
    {
        Abstract = 0x400,
        Assembly = 3,
        CheckAccessOnOverride = 0x200,
        FamANDAssem = 2,
        Family = 4,
        FamORAssem = 5,
        Final = 0x20,
        HasSecurity = 0x4000,
        HideBySig = 0x80,
        MemberAccessMask = 7,
        NewSlot = 0x100,
        PinvokeImpl = 0x2000,
        Private = 1,
        PrivateScope = 0,
        Public = 6,
        RequireSecObject = 0x8000,
        ReservedMask = 0xD000,
        ReuseSlot = 0,
        RTSpecialName = 0x1000,
        SpecialName = 0x800,
        Static = 0x10,
        UnmanagedExport = 8,
        Virtual = 0x40,
        VtableLayoutMask = 0x100,
    }
}
