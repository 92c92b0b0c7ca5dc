/*
 * Member kind flags. All, 0xBF, is the OR of every kind except Custom (0x40).
 */
namespace Crestron.SimplSharp.Reflection
{
    using System;

    [Flags, Serializable]
    public enum MemberTypes
    {
        All = 0xBF,
        Constructor = 1,
        Custom = 0x40,
        Event = 2,
        Field = 4,
        Method = 8,
        NestedType = 0x80,
        Property = 0x10,
        TypeInfo = 0x20,
    }
}
