/*
 * Stands in for the control-system host's Crestron.SimplSharp library, which is not to be had
 * outside the host: only the members that this library calls, answering for the machine it runs on.
 */
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    /// <summary>A lock held across Enter and Leave, on System.Threading.Monitor.</summary>
    public class CCriticalSection
    {
        private readonly object _lock = new object();

        /// <summary>Nothing disposes this lock here, so it is never disposed.</summary>
        public bool Disposed
        {
            get { return false; }
        }

        public void Enter()
        {
            Monitor.Enter(_lock);
        }

        public void Leave()
        {
            Monitor.Exit(_lock);
        }
    }

    /// <summary>The program's start-up parameters: here no room, not Windows CE, on .NET.</summary>
    public static class InitialParametersClass
    {
        public static string RoomId
        {
            get { return null; }
        }

        public static string ProgramDirectory
        {
            get { return AppContext.BaseDirectory; }
        }

        public static bool IsPlatformWindowsCe()
        {
            return false;
        }

        public static bool IsRunningOnMonoOrDotNet()
        {
            return true;
        }

        public static bool IsPlatformMercuryDGE()
        {
            return false;
        }
    }

    /// <summary>The host's error log, written here to standard error.</summary>
    public static class ErrorLog
    {
        public static void Error(string message)
        {
            System.Console.Error.WriteLine(message);
        }

        public static void Exception(string message, Exception ex)
        {
            System.Console.Error.WriteLine(message + ex);
        }
    }

    public enum eRuntimeEnvironment
    {
        SimplSharpPro,
    }

    public static class CrestronEnvironment
    {
        public static eRuntimeEnvironment RuntimeEnvironment
        {
            get { return eRuntimeEnvironment.SimplSharpPro; }
        }
    }
}
