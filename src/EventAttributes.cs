/*
 * Serializable bit flags for events: SpecialName 0x200 and RTSpecialName 0x400.
 */
namespace Crestron.SimplSharp.Reflection
{
    using System;

    [Flags, Serializable]
    public enum EventAttributes
    {
        None = 0,
        RTSpecialName = 0x400,
        SpecialName = 0x200,
    }
}
