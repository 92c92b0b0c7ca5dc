/*
 * Wraps System.Reflection.Assembly behind a restricted API. Create keeps one wrapper per system
 * assembly through a locked static dictionary of weak references, and the finalizer removes the
 * entry once its wrapper is gone. The Load and LoadFrom methods load the assembly, wrap it through
 * Create, and then check the sandbox blocked list; a listed assembly raises
 * RestrictionViolationException. Most members forward to the wrapped assembly. They turn the
 * System.IO file exceptions into CrestronIO ones, and they wrap returned modules, names, types and
 * satellite assemblies through each type's Create method.
 */
#region Using directives

using System;
using System.Collections.Generic;

using System.Globalization;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;

#endregion

namespace Crestron.SimplSharp.Reflection
{
    public class Assembly : ICustomAttributeProvider
    {
        /// <summary>
        /// The system assembly that every member forwards to. Create sets it, and it also serves as
        /// the wrapper's key in dictAssembly.
        /// </summary>
        internal System.Reflection.Assembly _Assembly;

        internal Assembly(System.Reflection.Assembly assembly)
        {
            _Assembly = assembly;
        }

        /// <summary>
        /// Maps each system assembly to a weak reference to its wrapper. Repeated lookups of the
        /// same assembly therefore share one wrapper, yet the cache does not keep that wrapper
        /// alive.
        /// </summary>
        private static readonly Dictionary<System.Reflection.Assembly, WeakReference > dictAssembly = new Dictionary<System.Reflection.Assembly, WeakReference>();
        private static CCriticalSection lockDictCriticalSection = new CCriticalSection();

        /// <summary>
        /// Returns the wrapper for a system assembly and returns null for a null argument. If the
        /// critical section is already disposed, the cache block is skipped, obj stays null, and
        /// null is returned.
        /// </summary>
        internal static Assembly Create(System.Reflection.Assembly assembly)
        {
            if (assembly == null)
                return null;
            Assembly obj = null;
            try
            {
                if (!lockDictCriticalSection.Disposed)
                {
                    lockDictCriticalSection.Enter();
                    WeakReference wrObject = null;
                    // A missing key or a null stored reference gets a new wrapper and a new
                    // WeakReference entry.
                    if (!dictAssembly.TryGetValue(assembly, out wrObject) || (wrObject == null))
                    {
                        obj = new Assembly(assembly);
                        wrObject = new WeakReference(obj);
                        dictAssembly[assembly] = wrObject;
                    }
                    else
                    {
                        // The entry exists but its wrapper may have been collected. In that case a
                        // new wrapper is built and the existing WeakReference is pointed at it, so
                        // the dictionary entry stays in place.
                        obj = (Assembly)wrObject.Target;
                        if (!wrObject.IsAlive || (obj == null))
                        {
                            obj = new Assembly(assembly);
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

        /// <summary>
        /// Removes this wrapper's dictionary entry under the same lock that Create uses. The
        /// finally block releases the lock on the early return as well.
        /// </summary>
        ~Assembly()
        {
            try
            {
                if (!lockDictCriticalSection.Disposed)
                {
                    lockDictCriticalSection.Enter();
                    if (_Assembly != null)
                    {
                        WeakReference wrObject;
                        // The entry is kept while its weak reference is still alive. Example:
                        // wrapper A is collected, then Create builds B and retargets the entry to
                        // B before A's finalizer runs. A's finalizer then sees IsAlive true and
                        // leaves B's entry in place.
                        if (!dictAssembly.TryGetValue(_Assembly, out wrObject) || wrObject.IsAlive)
                            return;
                        dictAssembly.Remove(_Assembly);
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
        /// Builds an instance with no wrapped assembly. The finalizer's null check on _Assembly
        /// covers such instances.
        /// </summary>
        internal Assembly()
        {}

        public string FullName
        {
            get
            {
                var fullName = _Assembly.FullName;
                // Only an exact match on the system type's full name is replaced by the library's
                // own type name. Any other name is returned unchanged.
                if (String.Equals(fullName, "System.Reflection.Assembly"))
                    fullName = "Crestron.SimplSharp.Reflection.Assembly";
                return fullName;
            }
        }

        public Module ManifestModule
        {
            get
            {
                return Module.Create(_Assembly.ManifestModule);
            }
        }

        public object CreateInstance(string typeName)
        {
            try
            {
                return _Assembly.CreateInstance(typeName);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
        }

        public static Assembly GetCallingAssembly()
        {
            // Always throws NotSupportedException. GetExecutingAssembly is the supported way to
            // reach the caller's assembly.
            throw new NotSupportedException();
        }

        public object[] GetCustomAttributes(bool inherit)
        {
            return _Assembly.GetCustomAttributes(inherit);
        }

        public object[] GetCustomAttributes(CType attributeType, bool inherit)
        {
            if (attributeType == null)
                throw new ArgumentNullException();
            return _Assembly.GetCustomAttributes((Type)attributeType.InnerObject, inherit);
        }

        public static Assembly GetExecutingAssembly()
        {
            // Called from inside this method, System.Reflection.Assembly.GetCallingAssembly yields
            // the assembly of the code that called GetExecutingAssembly, not this library's
            // assembly.
            return Create(System.Reflection.Assembly.GetCallingAssembly());
        }

        public string[] GetManifestResourceNames()
        {
            return _Assembly.GetManifestResourceNames();
        }

        public Stream GetManifestResourceStream(string name)
        {
            try
            {
                var s = _Assembly.GetManifestResourceStream(name);
                // A missing resource gives null. A found resource is returned wrapped in the
                // library's MemoryStream instead of as the system stream.
                if (s != null)
                    return new MemoryStream(s);
                return null;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
        }

        public Stream GetManifestResourceStream(CType type, string name)
        {
            try
            {
                System.IO.Stream s;
                // A null CType is forwarded as a null Type rather than dereferenced for
                // InnerObject.
                if (type != null)
                    s = _Assembly.GetManifestResourceStream((Type)type.InnerObject, name);
                else
                    s = _Assembly.GetManifestResourceStream(null, name);
                if (s == null)
                    return null;
                return new MemoryStream(s);
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
        }

        public Module[] GetModules()
        {
            try
            {
                // Each system module is wrapped through Module.Create, so the returned array keeps
                // the same length and order as the system array.
                var m = _Assembly.GetModules();
                if (m == null)
                    return null;
                var mods = new Module[m.Length];
                for (var i = 0; i < m.Length; i++)
                {
                    mods[i] = Module.Create(m[i]);
                }
                return mods;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
        }


        public AssemblyName GetName()
        {
            return AssemblyName.Create(_Assembly.GetName());
        }

        public AssemblyName GetName(bool copiedName)
        {
            return AssemblyName.Create(_Assembly.GetName(copiedName));
        }

        public Assembly GetSatelliteAssembly(CultureInfo culture)
        {
            try
            {
                // The system satellite lookup runs first. Create then wraps its result, and a null
                // result passes through as null.
                return Create(_Assembly.GetSatelliteAssembly(culture));
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
        }

        public  Assembly GetSatelliteAssembly(CultureInfo culture, Version version)
        {
            try
            {
                return Create(_Assembly.GetSatelliteAssembly(culture, version));
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
        }

        public CType GetType(string name)
        {
            try
            {
                // MemberInfo.Create wraps the system Type as a CTypeImpl, and the result is
                // returned as CType.
                return MemberInfo.Create<CTypeImpl>(_Assembly.GetType(name));
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
        }

        public  CType GetType(string name, bool throwOnError)
        {
            try
            {
                return MemberInfo.Create<CTypeImpl>(_Assembly.GetType(name, throwOnError));
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
        }

        public CType[] GetTypes()
        {
            try
            {
                // Any failure while listing or wrapping types becomes a TypeLoadException. That
                // exception keeps the caught exception's message and its InnerException, but not
                // the caught exception itself.
                var types = _Assembly.GetTypes();
                if (types == null)
                    return null;
                var ctypes = new CType[types.Length];
                for (var i = 0; i < types.Length; i++)
                {
                    ctypes[i] = MemberInfo.Create<CTypeImpl>(types[i]);
                }
                return ctypes;
            }
            catch (Exception ex)
            {
                throw new System.TypeLoadException(ex.Message, ex.InnerException);
            }
        }

        public bool IsDefined(CType attributeType, bool inherit)
        {
            if (attributeType == null)
                throw new ArgumentNullException();
            // A null attributeType is rejected before InnerObject is read. The wrapped Type is
            // then passed to the system IsDefined.
            return _Assembly.IsDefined((Type)attributeType.InnerObject, inherit);
        }

        public static Assembly Load(AssemblyName assemblyRef)
        {
            try
            {
                // The blocked-list check runs only after the load succeeds and the wrapper is
                // created. A blocked assembly is therefore already loaded and cached when
                // RestrictionViolationException is thrown.
                var assembly = Create(System.Reflection.Assembly.Load(assemblyRef._AssemblyName));
                if (assembly == null)
                    return null;
                if (SandboxServices.SandboxService.IsBlackListed(assembly._Assembly))
                {
                    throw new RestrictionViolationException(assembly._Assembly.ToString());
                }
                return assembly;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                // FileNotFoundException derives from IOException, so it must be caught first to
                // keep its more specific CrestronIO type. The IOException handler that follows
                // covers the remaining I/O failures.
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
            catch (System.IO.IOException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.IOException(ex.Message, ex.InnerException);
            }
        }

        public static Assembly Load(string assemblyString)
        {
            try
            {
                // Follows the same sequence as Load(AssemblyName): load, wrap through Create,
                // check the blocked list, and convert I/O exceptions.
                var assembly = Create(System.Reflection.Assembly.Load(assemblyString));
                if (assembly == null)
                    return null;
                if (SandboxServices.SandboxService.IsBlackListed(assembly._Assembly))
                {
                    throw new RestrictionViolationException(assembly._Assembly.ToString());
                }
                return assembly;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
            catch (System.IO.IOException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.IOException(ex.Message, ex.InnerException);
            }
        }

        public static Assembly LoadFrom(string assemblyFile)
        {
            try
            {
                // Only a non-empty path is adjusted by AdjustPathForMono, which works by ref on
                // assemblyFile. A null or empty path reaches LoadFrom unchanged.
                if (!string.IsNullOrEmpty(assemblyFile))
                    Crestron.SimplSharp.CrestronIO.Program0HiddenDirAndFileSystemHandling.AdjustPathForMono(ref assemblyFile);
                var assembly = Create(System.Reflection.Assembly.LoadFrom(assemblyFile));
                if (assembly == null)
                    return null;
                if (SandboxServices.SandboxService.IsBlackListed(assembly._Assembly))
                {
                    throw new RestrictionViolationException(assembly._Assembly.ToString());
                }
                return assembly;
            }
            catch (System.IO.FileNotFoundException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.FileNotFoundException(ex.Message, ex.InnerException);
            }
            catch (System.IO.PathTooLongException ex)
            {
                // PathTooLongException also derives from IOException. Its handler therefore sits
                // between the FileNotFoundException and IOException handlers.
                throw new Crestron.SimplSharp.CrestronIO.PathTooLongException(ex.Message, ex.InnerException);
            }
            catch (System.IO.IOException ex)
            {
                throw new Crestron.SimplSharp.CrestronIO.IOException(ex.Message, ex.InnerException);
            }
        }

        public override string ToString()
        {
            var name = _Assembly.ToString();
            var idx = name.IndexOf(", PublicKeyToken=", StringComparison.Ordinal);
            if (idx > 0)
                return name.Substring(0, idx);
            return name;
        }

        public override bool Equals(object o)
        {
            var other = o as Assembly;
            if (other == null)
                return false;
            // Two wrappers are equal when their system assemblies are equal. GetHashCode uses the
            // same inner object, so hashing stays consistent with Equals.
            return _Assembly.Equals(other._Assembly);
        }

        public override int GetHashCode()
        {
            return _Assembly.GetHashCode();
        }
    }
}
