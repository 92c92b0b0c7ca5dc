/*
 * Wraps InteropServices Marshal.SizeOf. Both overloads return 0 for exactly System.Object when
 * IsPlatformMercuryDGE is true, and delegate in every other case.
 */
using System;
using SandboxServices;

namespace Crestron.SimplSharp.Reflection
{
    public static class Marshal 
    {
        public static int SizeOf(object structure)
        {
            // A null structure throws here from GetType, before any delegation.
            if (structure.GetType() == typeof(object) && InitialParametersClass.IsPlatformMercuryDGE())
            {
                return 0;
            }
            return System.Runtime.InteropServices.Marshal.SizeOf(structure);
        }

        public static int SizeOf(Type t)
        {
            if (t == typeof (object) && InitialParametersClass.IsPlatformMercuryDGE())
            {
                return 0;
            }
            return System.Runtime.InteropServices.Marshal.SizeOf(t);
        }
    }
}
