/*
 * Lookup and invocation flags in the library's own enum. Each value equals its
 * System.Reflection.BindingFlags counterpart, which lets a plain cast carry a value across
 * unchanged.
 */
namespace Crestron.SimplSharp.Reflection
{
    using System;

    [Flags, Serializable]
    public enum BindingFlags
    {
        None = 0,
        /// <summary>
        /// Default and None are both 0, so either one leaves every bit clear.
        /// </summary>
        Default = 0,
        CreateInstance = 0x200,
        DeclaredOnly = 2,
        DoNotWrapExceptions = 0x2000000,
        ExactBinding = 0x10000,
        FlattenHierarchy = 0x40,
        GetField = 0x400,
        GetProperty = 0x1000,
        IgnoreCase = 1,
        IgnoreReturn = 0x1000000,
        Instance = 4,
        InvokeMethod = 0x100,
        NonPublic = 0x20,
        OptionalParamBinding = 0x40000,
        Public = 0x10,
        PutDispProperty = 0x4000,
        PutRefDispProperty = 0x8000,
        SetField = 0x800,
        SetProperty = 0x2000,
        Static = 8,
        SuppressChangeType = 0x20000,
    }
}
