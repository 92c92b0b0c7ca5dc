/*
 * Field metadata flags. The low three bits hold a single access level read through
 * FieldAccessMask, for example (attrs & FieldAccessMask) == Public (6).
 */
namespace Crestron.SimplSharp.Reflection
{
    using System;

    [Flags, Serializable]
    public enum FieldAttributes
    {
        Assembly = 3,
        FamANDAssem = 2,
        Family = 4,
        FamORAssem = 5,
        /// <summary>
        /// Private 1 and Public 6 share bits, so an access level must be compared after masking
        /// rather than tested bit by bit.
        /// </summary>
        FieldAccessMask = 7,
        HasDefault = 0x8000,
        HasFieldMarshal = 0x1000,
        HasFieldRVA = 0x100,
        InitOnly = 0x20,
        Literal = 0x40,
        NotSerialized = 0x80,
        PinvokeImpl = 0x2000,
        Private = 1,
        PrivateScope = 0,
        Public = 6,
        ReservedMask = 0x9500,
        RTSpecialName = 0x400,
        SpecialName = 0x200,
        Static = 0x10,
    }
}
