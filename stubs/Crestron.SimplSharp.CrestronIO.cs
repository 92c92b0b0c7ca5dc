/*
 * Stands in for the control-system host's Crestron.SimplSharp.CrestronIO library, which is not to
 * be had outside the host: only the members that this library and its callers use.
 */
using System;
using System.IO;

namespace Crestron.SimplSharp.CrestronIO
{
    public abstract class Stream
    {
        public abstract long Length { get; }

        public abstract int Read(byte[] buffer, int offset, int count);
    }

    /// <summary>Holds the bytes of the System.IO.Stream it is built from, to be read back.</summary>
    public class MemoryStream : Stream
    {
        private readonly System.IO.MemoryStream _stream = new System.IO.MemoryStream();

        public MemoryStream(System.IO.Stream source)
        {
            source.CopyTo(_stream);
            _stream.Position = 0;
        }

        public override long Length
        {
            get { return _stream.Length; }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return _stream.Read(buffer, offset, count);
        }
    }

    public class IOException : Exception
    {
        public IOException(string message, Exception inner)
            : base(message, inner)
        { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message, Exception inner)
            : base(message, inner)
        { }
    }

    public class PathTooLongException : IOException
    {
        public PathTooLongException(string message, Exception inner)
            : base(message, inner)
        { }
    }

    public static class Program0HiddenDirAndFileSystemHandling
    {
        /// <summary>True when the directory exists and carries the file system's Hidden attribute.</summary>
        public static bool IsDirHidden(string directory)
        {
            var info = new DirectoryInfo(directory);
            return info.Exists && (info.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden;
        }

        /// <summary>Turns the backslashes of a path into '/'.</summary>
        public static void AdjustPathForMono(ref string path)
        {
            path = path.Replace('\\', '/');
        }
    }
}
