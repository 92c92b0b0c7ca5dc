/*
 * Stands in for the control-system host's Crestron.Console library, which is not to be had outside
 * the host. The host alone supplies the key to the sandbox data; this stand-in always refuses, so
 * that data stays encrypted and SandboxService fails closed if it ever asks.
 */
using System;

namespace Crestron.Console
{
    public static class ConsoleServiceCEKeyGen
    {
        public static byte[] GeneratKey()
        {
            throw new NotSupportedException("The sandbox key is supplied by the control-system host only.");
        }

        public static byte[] ModBytes(byte[] key)
        {
            throw new NotSupportedException("The sandbox key is supplied by the control-system host only.");
        }
    }
}
