/*
 * Wraps System.Reflection.AssemblyName. Most properties and methods read or write straight through
 * to the wrapped object. Create shares one wrapper per system name through a locked static
 * dictionary of weak references, and the finalizer removes an entry once its wrapper has been
 * collected. The public constructor and Clone build wrappers directly, so those wrappers never
 * enter the dictionary. Assembly.Load reads _AssemblyName from an instance of this class, so any
 * name built here can be passed to a load.
 */
using System;
using System.Collections.Generic;

using System.Globalization;

using Crestron.SimplSharp;

namespace Crestron.SimplSharp.Reflection
{
    public class AssemblyName : ICloneable
    {
        /// <summary>
        /// The readonly field fixes the wrapped name for the wrapper's lifetime. Its contents can
        /// still change through the property setters.
        /// </summary>
        internal readonly System.Reflection.AssemblyName _AssemblyName;

        internal AssemblyName(System.Reflection.AssemblyName assemblyName)
        {
            _AssemblyName = assemblyName;
        }

        /// <summary>
        /// Maps each system name to a weak reference to its wrapper. Repeated Create calls for the
        /// same system name therefore return the same wrapper while it is alive.
        /// </summary>
        private static readonly Dictionary<System.Reflection.AssemblyName, WeakReference > dictAssemblyName = new Dictionary<System.Reflection.AssemblyName, WeakReference>();
        private static CCriticalSection lockDictCriticalSection = new CCriticalSection();

        /// <summary>
        /// Returns null for a null argument, and also when the critical section is disposed,
        /// because obj then stays null.
        /// </summary>
        internal static AssemblyName Create(System.Reflection.AssemblyName assemblyName)
        {
            if (assemblyName == null)
                return null;
            AssemblyName obj = null;
            try
            {
                if (!lockDictCriticalSection.Disposed)
                {
                    lockDictCriticalSection.Enter();
                    WeakReference wrObject = null;
                    if (!dictAssemblyName.TryGetValue(assemblyName, out wrObject) || (wrObject == null))
                    {
                        obj = new AssemblyName(assemblyName);
                        wrObject = new WeakReference(obj);
                        dictAssemblyName[assemblyName] = wrObject;
                    }
                    else
                    {
                        obj = (AssemblyName)wrObject.Target;
                        // A collected wrapper is replaced by a new one. The existing WeakReference
                        // is retargeted to it, so the dictionary entry itself is not replaced.
                        if (!wrObject.IsAlive || (obj == null))
                        {
                            obj = new AssemblyName(assemblyName);
                            wrObject.Target = obj;
                        }
                    }
                }
            }
            finally
            {
                if (!lockDictCriticalSection.Disposed)
                    lockDictCriticalSection.Leave();
            }
            return obj;
        }

        ~AssemblyName()
        {
            try
            {
                if (!lockDictCriticalSection.Disposed)
                {
                    lockDictCriticalSection.Enter();
                    if (_AssemblyName != null)
                    {
                        WeakReference wrObject;
                        // The entry is left in place when its weak reference is alive, because
                        // Create may already have retargeted it to a newer wrapper. Only a dead
                        // entry is removed.
                        if (!dictAssemblyName.TryGetValue(_AssemblyName, out wrObject) || wrObject.IsAlive)
                            return;
                        dictAssemblyName.Remove(_AssemblyName);
                    }
                }
            }
            finally
            {
                if (!lockDictCriticalSection.Disposed)
                    lockDictCriticalSection.Leave();
            }
        }

        /// <summary>
        /// Creates a new, empty system name that is not registered in the cache.
        /// </summary>
        public AssemblyName()
        {
            _AssemblyName = new System.Reflection.AssemblyName();
        }

        public string CodeBase
        {
            get { return _AssemblyName.CodeBase; }
            // Setters change the wrapped system name itself. Create hands the same wrapper to
            // every caller for that name, so all holders see the change.
            set { _AssemblyName.CodeBase = value; }
        }
        public CultureInfo CultureInfo
        {
            get { return _AssemblyName.CultureInfo; }
            set { _AssemblyName.CultureInfo = value; }
        }
        public AssemblyNameFlags Flags
        {
            get { return (AssemblyNameFlags)_AssemblyName.Flags; }
            set { _AssemblyName.Flags = (System.Reflection.AssemblyNameFlags)value; }
        }

        public string FullName
        {
            get
            {
                var fullName = _AssemblyName.FullName;
                // Only an exact match on the system type's name is replaced by the library's type
                // name. Real assembly names pass through unchanged.
                if (String.Equals(fullName, "System.Reflection.AssemblyName"))
                    fullName = "Crestron.SimplSharp.Reflection.AssemblyName";
                return fullName;
            }
        }

        public AssemblyHashAlgorithm HashAlgorithm
        {
            get { return (AssemblyHashAlgorithm)_AssemblyName.HashAlgorithm; }
            set { _AssemblyName.HashAlgorithm = (System.Configuration.Assemblies.AssemblyHashAlgorithm)value; }
        }
        public string Name
        {
            get { return _AssemblyName.Name; }
            set { _AssemblyName.Name = value; }
        }
        public Version Version
        {
            get { return _AssemblyName.Version; }
            set { _AssemblyName.Version = value; }
        }
        public AssemblyVersionCompatibility VersionCompatibility
        {
            get { return (AssemblyVersionCompatibility)_AssemblyName.VersionCompatibility; }
            set { _AssemblyName.VersionCompatibility = (System.Configuration.Assemblies.AssemblyVersionCompatibility)value; }
        }
        public object Clone()
        {
            // Clones the wrapped system name and wraps the clone through the constructor rather
            // than Create. The copy is independent and is not cached.
            return new AssemblyName((System.Reflection.AssemblyName)_AssemblyName.Clone());
        }
        public byte[] GetPublicKey()
        {
            return _AssemblyName.GetPublicKey();
        }
        public byte[] GetPublicKeyToken()
        {
            return _AssemblyName.GetPublicKeyToken();
        }
        public void SetPublicKey(byte[] publicKey)
        {
            _AssemblyName.SetPublicKey(publicKey);
        }
        public void SetPublicKeyToken(byte[] publicKeyToken)
        {
            _AssemblyName.SetPublicKeyToken(publicKeyToken);
        }
        public override string ToString()
        {
            return _AssemblyName.ToString();
        }
        public override bool Equals(object o)
        {
            var other = o as AssemblyName;
            if (other == null)
                return false;
            // Equality and hashing both defer to the wrapped system name, so they stay consistent
            // with each other.
            return _AssemblyName.Equals(other._AssemblyName);
        }
        public override int GetHashCode()
        {
            return _AssemblyName.GetHashCode();
        }
    }
}
