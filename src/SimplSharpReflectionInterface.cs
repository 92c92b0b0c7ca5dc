/*
 * Wraps runtime reflection objects (constructors, methods, events, fields, properties and types)
 * in the library's own MemberInfo hierarchy, so callers work with these types instead of
 * System.Reflection ones. Each wrapper holds one runtime object, reached through InnerObject, and
 * most members forward to it, converting System.Type results to CType and wrapping any member they
 * return. MemberInfo.Create produces the wrappers and keeps one live wrapper per runtime object in
 * a static weak-reference cache, and finalizers prune entries whose wrapper has died. Constructor
 * invocation passes sandbox checks first, and a caller-supplied Binder is adapted by
 * BinderInverseWrapper so the runtime can call it with its own reflection types.
 */
using System;

namespace Crestron.SimplSharp.Reflection {
    
    
    /// <summary>
    ///Provides base class for obtaining information about the attributes of a member and provides access to member metadata.
    ///</summary>
    public abstract class MemberInfo : ICustomAttributeProvider {
        
        /// <summary>
        /// Cache shared by every wrapper type. It maps a runtime reflection object to a weak
        /// reference to its wrapper, so repeated lookups of one member return the same wrapper
        /// while it is alive without keeping it alive. Create&lt;T&gt; adds entries and the
        /// finalizer removes them, and all access happens under lockDictCriticalSection.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<System.Reflection.MemberInfo, System.WeakReference> dictMemberInfo = new System.Collections.Generic.Dictionary<System.Reflection.MemberInfo, System.WeakReference>();
        /// <summary>
        /// Guards dictMemberInfo. Create&lt;T&gt; and the finalizer skip all cache work once this
        /// section reports Disposed, and they test Disposed again before calling Leave.
        /// </summary>
        private static CCriticalSection lockDictCriticalSection = new CCriticalSection();
        
        /// <summary>
        ///When overridden in a derived class, gets the class that declares this member.
        ///</summary>
        public abstract CType DeclaringType {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a MemberTypes value indicating the type of the member - method, constructor, event, and so on.
        ///</summary>
        public abstract MemberTypes MemberType {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets the name of the current member.
        ///</summary>
        public abstract string Name {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, the CType object that was used to obtain this instance of MemberInfo.
        ///</summary>
        public abstract CType ReflectedType {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, returns an array of all custom attributes applied to this member.
        ///</summary>
        public abstract object[] GetCustomAttributes(bool inherit);
        
        /// <summary>
        ///When overridden in a derived class, returns an array of custom attributes applied to this member and identified by CType.
        ///</summary>
        public abstract Object[] GetCustomAttributes(CType attributeType, bool inherit);

        /// <summary>
        ///When overridden in a derived class, indicates whether one or more instance of attributeType is defined on this member.
        ///</summary>
        public abstract bool IsDefined(CType attributeType, bool inherit);
        
        protected MemberInfo() {
        }

        /// <summary>
        /// Backing runtime reflection object. Each concrete wrapper overrides this to read and
        /// store its typed field. Create&lt;T&gt; assigns it right after construction, so a wrapper
        /// class that did not override it would throw there. ToString, the binder adapter and
        /// attribute lookups all unwrap through it.
        /// </summary>
        internal virtual object InnerObject {
            get {
                throw new NotImplementedException("InnerObject has not been properly initialized");
            }
            set {
                throw new NotImplementedException("InnerObject has not been properly initialized");
            }
        }

        /// <summary>
        /// Picks the wrapper class from the runtime member kind and delegates to Create&lt;T&gt;,
        /// so it shares one cache with callers that name the wrapper type directly. A null input
        /// returns null before the switch runs.
        /// </summary>
        internal static MemberInfo Create(System.Reflection.MemberInfo memberInfo) {
            if (memberInfo == null) {
                return null;
            }

            MemberInfo wrapperMemberInfo = null;
            switch (memberInfo.MemberType) {
                case System.Reflection.MemberTypes.Constructor:
                    wrapperMemberInfo = Create<ConstructorInfoImpl>(memberInfo);
                    break;
                case System.Reflection.MemberTypes.Event:
                    wrapperMemberInfo = Create<EventInfoImpl>(memberInfo);
                    break;
                case System.Reflection.MemberTypes.Field:
                    wrapperMemberInfo = Create<FieldInfoImpl>(memberInfo);
                    break;
                case System.Reflection.MemberTypes.Method:
                    wrapperMemberInfo = Create<MethodInfoImpl>(memberInfo);
                    break;
                case System.Reflection.MemberTypes.Property:
                    wrapperMemberInfo = Create<PropertyInfoImpl>(memberInfo);
                    break;
                // All type-like kinds map to CTypeImpl. For example, a nested class reported as
                // NestedType gets the same wrapper class as a top-level type.
                case System.Reflection.MemberTypes.TypeInfo:
                case System.Reflection.MemberTypes.Custom:
                case System.Reflection.MemberTypes.NestedType:
                    wrapperMemberInfo = Create<CTypeImpl>(memberInfo);
                    break;
                // Any other member kind throws instead of returning null. A null result from this
                // method therefore comes only from a null input or from Create<T> skipping a
                // disposed lock.
                default:
                    throw new NotSupportedException("The MemberInfo type is not supported.");
            }

            return wrapperMemberInfo;
        }

        /// <summary>
        /// Returns the cached wrapper for memberInfo, or builds one with T's parameterless
        /// constructor when none is cached or the cached one has been collected. The new()
        /// constraint is why each wrapper class has a public parameterless constructor.
        /// </summary>
        internal static T Create<T>(System.Reflection.MemberInfo memberInfo) where T : MemberInfo, new() {
            if (memberInfo == null) {
                return null;
            }

            T wrapperMemberInfo = null;
            
            try {
                // When the section is already disposed, nothing is looked up or created, so a
                // non-null member still yields null and no entry is added.
                if (!lockDictCriticalSection.Disposed) {
                    lockDictCriticalSection.Enter();

                    WeakReference wr;

                    // A missing key, or a key mapped to a null reference, gets a fresh wrapper and
                    // a new weak reference stored under that key, replacing any null entry.
                    if (!dictMemberInfo.TryGetValue(memberInfo, out wr) || wr == null) {
                        wrapperMemberInfo = new T();
                        wrapperMemberInfo.InnerObject = memberInfo;
                        wr = new WeakReference(wrapperMemberInfo);
                        dictMemberInfo[memberInfo] = wr;
                    } else {
                        // The cached target is cast to T, so each key is expected to be requested
                        // with one wrapper type. Create chooses T from MemberType, which keeps a
                        // given runtime object on a single wrapper class.
                        wrapperMemberInfo = (T)wr.Target;
                        // The target is read before IsAlive is tested, so a wrapper collected in
                        // between shows up as null and is treated like a dead reference. No new
                        // entry is added: the existing WeakReference is pointed at the replacement
                        // wrapper.
                        if (!wr.IsAlive || wrapperMemberInfo == null) {
                            wrapperMemberInfo = new T();
                            wrapperMemberInfo.InnerObject = memberInfo;
                            wr.Target = wrapperMemberInfo;
                        }
                    }
                }
            } finally {
                // Leave runs on every path, including an exception from new T() or from the
                // InnerObject setter, so a failed creation does not leave the section held.
                if (!lockDictCriticalSection.Disposed) {
                    lockDictCriticalSection.Leave();
                }
            }

            return wrapperMemberInfo;
        }

        /// <summary>
        /// Removes this wrapper's cache entry when it is finalized, but only if the entry's weak
        /// reference has no live target. Example: wrapper A for member M is collected,
        /// Create&lt;T&gt; retargets M's reference to a new wrapper B, and then A's finalizer runs.
        /// IsAlive is true because of B, so the entry stays.
        /// </summary>
        ~MemberInfo() {
            try {
                if (!lockDictCriticalSection.Disposed) {
                    lockDictCriticalSection.Enter();

                    // InnerObject is null for a wrapper made with the parameterless constructor
                    // that never had its runtime object set, and such a wrapper has nothing to
                    // remove. Wrappers built directly by BinderInverseWrapper also reach this
                    // point. They find the entry of the cached wrapper for the same member, and
                    // the IsAlive test keeps that entry while the cached wrapper lives.
                    if (InnerObject != null) {
                        WeakReference wr;

                        if (dictMemberInfo.TryGetValue((System.Reflection.MemberInfo)InnerObject, out wr)) {
                            // This return still goes through the finally block, so the section is
                            // left on this path too.
                            if (wr.IsAlive) {
                                return;
                            }

                            // Removal uses the same key the entry was stored under. The next
                            // Create<T> for this member then builds a new wrapper and a new weak
                            // reference.
                            dictMemberInfo.Remove((System.Reflection.MemberInfo)InnerObject);
                        }
                    }
                }
            } finally {
                if (!lockDictCriticalSection.Disposed) {
                    lockDictCriticalSection.Leave();
                }
            }
        }

        /// <summary>
        /// Returns the runtime object's text, so a wrapper prints the same as the member it wraps.
        /// </summary>
        public override string ToString() {
            return InnerObject.ToString();
        }
    }
    
    /// <summary>
    ///Provides access to method metadata.
    ///</summary>
    public abstract class MethodBase : MemberInfo {
        
        /// <summary>
        ///When overridden in a derived class, gets attributes associated with a method.
        ///</summary>
        public abstract MethodAttributes Attributes {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets the calling conventions for this method.
        ///</summary>
        public abstract CallingConventions CallingConvention {
            get;
        }

        /// <summary>
        ///Gets a value indicating whether or not a class contains generic parameters.
        ///</summary>
        public abstract bool ContainsGenericParameters {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the method is abstract.
        ///</summary>
        public abstract bool IsAbstract {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether a method has an Assembly access
        ///</summary>
        public abstract bool IsAssembly {
            get;
        }

        /// <summary>
        ///Gets a value indicating whether the method is a constructor.
        ///</summary>
        public abstract bool IsConstructor {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the visibility of this method is described by Family; that is, the method is visible only within its class and derived classes.
        ///</summary>
        public abstract bool IsFamily {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether visibility of this method is described by FamANDAssem; that is, the method can be called by derived classes, but only if they are in the same assembly.
        ///</summary>
        public abstract bool IsFamilyAndAssembly {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether visibility of this method is described by FamORAssem; that is, the method can be called by derived classes wherever they are, and by classes in the same assembly.
        ///</summary>
        public abstract bool IsFamilyOrAssembly {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether this method is final.
        ///</summary>
        public abstract bool IsFinal {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value that indicates whether the current method is a generic method.
        ///</summary>
        public abstract bool IsGenericMethod {
            get;
        }

        /// <summary>
        /// When overridden in a derived class, gets a value that indicates whether the current method is a generic method definition.
        ///</summary>
        public abstract bool IsGenericMethodDefinition {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether this method hides another method by means of the Newslot attribute and the name.
        ///</summary>
        public abstract bool IsHideBySig {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the visibility of this method is described by Private; that is, the method is private.
        ///</summary>
        public abstract bool IsPrivate {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the visibility of this method is described by Public; that is, the method is public, it has public visibility, which is not equivalent to having a public access modifier.
        ///</summary>
        public abstract bool IsPublic {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether this method has a special name.
        ///</summary>
        public abstract bool IsSpecialName {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether a method is static.
        ///</summary>
        public abstract bool IsStatic {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether this method is virtual.
        ///</summary>       
        public abstract bool IsVirtual {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a handle to the internal metadata representation of a method.
        ///</summary>
        public abstract System.RuntimeMethodHandle MethodHandle {
            get;
        }
        
        /// <summary>
        ///Returns an array of CType objects that represent the  type arguments of a generic method or the type parameters of a generic method definition.
        ///</summary>
        public abstract CType[] GetGenericArguments();
        
        /// <summary>
        ///When overridden in a derived class, gets the parameters of the specified method or constructor.
        ///</summary>
        public abstract ParameterInfo[] GetParameters();
        
        /// <summary>
        ///Invokes the method or constructor reflected by this instance using the specified parameters.
        ///</summary>
        public abstract Object Invoke(object obj, object[] parameters);
        
        /// <summary>
        ///When overridden in a derived class, invokes the dynamically identified method, constructor, or field, on a given object, passing specified arguments and constraints.
        ///</summary>
        public abstract Object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, System.Globalization.CultureInfo culture);
        
        protected MethodBase() {
        }

        
        /// <summary>
        ///Retrieves a MethodBase object for the method represented by the specified handle.
        ///</summary>
        public static MethodBase GetMethodFromHandle(System.RuntimeMethodHandle handle) {
            // The runtime resolves the handle. The result is then wrapped through the shared
            // cache, with the wrapper class chosen by whether it is a constructor or an ordinary
            // method.
            MethodBase methodBase = null;
            System.Reflection.MethodBase methodBaseImpl = System.Reflection.MethodBase.GetMethodFromHandle(handle);
            // Each runtime object is tested against ConstructorInfo first and MethodInfo second,
            // and only the matching wrapper class is used for it.
            if ((methodBaseImpl as System.Reflection.ConstructorInfo) != null) {
                methodBase = MemberInfo.Create<ConstructorInfoImpl>((System.Reflection.ConstructorInfo)methodBaseImpl);
            } else if ((methodBaseImpl as System.Reflection.MethodInfo) != null) {
                methodBase = MemberInfo.Create<MethodInfoImpl>((System.Reflection.MethodInfo)methodBaseImpl);
            }

            // Reached when the resolved object is neither kind, or when Create<T> returned null
            // because the cache lock is disposed. Both cases are reported as an invalid handle.
            if (methodBase == null) {
                throw new ArgumentException("handle is invalid");
            }

            return methodBase;
        }
        
        /// <summary>
        ///Retrieves a MethodBase object for the method represented by the specified handle, and the CType that defines the method.
        ///</summary>
        public static MethodBase GetMethodFromHandle(System.RuntimeMethodHandle handle, System.RuntimeTypeHandle declaringType) {
            // Passes the declaring type handle along to the runtime lookup. Wrapping and error
            // handling match the one-handle overload.
            MethodBase methodBase = null;
            System.Reflection.MethodBase methodBaseImpl = System.Reflection.MethodBase.GetMethodFromHandle(handle, declaringType);
            if ((methodBaseImpl as System.Reflection.ConstructorInfo) != null) {
                methodBase = MemberInfo.Create<ConstructorInfoImpl>((System.Reflection.ConstructorInfo)methodBaseImpl);
            } else if ((methodBaseImpl as System.Reflection.MethodInfo) != null) {
                methodBase = MemberInfo.Create<MethodInfoImpl>((System.Reflection.MethodInfo)methodBaseImpl);
            }

            if (methodBase == null) {
                throw new ArgumentException("handle is invalid");
            }

            return methodBase;
        }
    }
    
    /// <summary>
    ///Discovers the attributes of a class constructor and provides access to constructor metadata.
    ///</summary>
    public abstract class ConstructorInfo : MethodBase {
        
        /// <summary>
        ///Represents the name for constructors in metadata.
        ///</summary>
        public static readonly string ConstructorName = System.Reflection.ConstructorInfo.ConstructorName;
        
        /// <summary>
        ///Represents the name of a type constructor in metadata.
        ///</summary>
        public static readonly string TypeConstructorName = System.Reflection.ConstructorInfo.TypeConstructorName;
        
        /// <summary>
        ///Invoke the constructor that takes parameters.
        ///</summary>
        public abstract object Invoke(object[] parameters);

        /// <summary>
        /// When overridden in a derived class, invokes the constructor reflected by this instance with the specified parameters, providing default values for missing parameters.
        ///</summary>
        public abstract object Invoke(BindingFlags invokeAttr, Binder binder, object[] parameters, System.Globalization.CultureInfo culture);
        
        protected ConstructorInfo() {
        }
    }

    /// <summary>
    /// Concrete constructor wrapper. Metadata forwards to the runtime ConstructorInfo in
    /// _ConstructorInfo, and every invocation overload checks the sandbox blacklist before calling
    /// it.
    /// </summary>
    internal class ConstructorInfoImpl : ConstructorInfo {
        /// <summary>
        /// Null until the constructor or the InnerObject setter assigns it. Every member
        /// dereferences it, so a wrapper used before either assignment throws
        /// NullReferenceException.
        /// </summary>
        internal System.Reflection.ConstructorInfo _ConstructorInfo = null;
        
        internal override object InnerObject { 
            get {
                return _ConstructorInfo;
            }
            set {
                _ConstructorInfo = (System.Reflection.ConstructorInfo)value; 
            }
        }

        /// <summary>
        /// Builds a wrapper outside the cache. BinderInverseWrapper uses this to hand candidate
        /// constructors to a caller's binder.
        /// </summary>
        internal ConstructorInfoImpl(System.Reflection.ConstructorInfo constructorInfo) {
            _ConstructorInfo = constructorInfo;
        }

        /// <summary>
        /// Needed by the new() constraint of MemberInfo.Create&lt;T&gt;, which sets the runtime
        /// object through InnerObject straight afterwards.
        /// </summary>
        public ConstructorInfoImpl() {
        }
        
        public override object Invoke(object[] parameters) {
            try {
                // The blacklist check comes before the runtime call, so a blacklisted constructor
                // never executes. The caller gets RestrictionViolationException carrying the
                // constructor's text.
                if (SandboxServices.SandboxService.IsBlackListed(_ConstructorInfo)) {
                    throw new RestrictionViolationException(_ConstructorInfo.ToString());
                }
                return _ConstructorInfo.Invoke(parameters);
            } catch (System.Reflection.TargetInvocationException ex) {
                // Runtime reflection exceptions are rethrown as the library's own types with the
                // same message and inner exception, so callers catch the library's types. Any
                // other exception passes through unchanged.
                throw new TargetInvocationException(ex.Message, ex.InnerException);
            } catch (System.Reflection.TargetParameterCountException ex) {
                throw new TargetParameterCountException(ex.Message, ex.InnerException);
            }
        }

        public override object Invoke(BindingFlags invokeAttr, Binder binder, object[] parameters, System.Globalization.CultureInfo culture) {
            try {
                // The requested binding flags are replaced by the sandbox's sanitized set before
                // anything else runs. The type passed is the runtime type of the reflection object
                // itself, not the type being constructed.
                invokeAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_ConstructorInfo.GetType(), invokeAttr);

                if (SandboxServices.SandboxService.IsBlackListed(_ConstructorInfo)) {
                    throw new RestrictionViolationException(_ConstructorInfo.ToString());
                }

                // A caller's binder works with wrapper types, so it is adapted into a runtime
                // Binder. A null binder is passed as null, which leaves selection to the runtime's
                // default binder.
                if (binder != null) {
                    return _ConstructorInfo.Invoke((System.Reflection.BindingFlags)invokeAttr, new BinderInverseWrapper(binder), parameters, culture);
                } else {
                    return _ConstructorInfo.Invoke((System.Reflection.BindingFlags)invokeAttr, null, parameters, culture);
                }
            } catch (System.Reflection.TargetInvocationException ex) {
                throw new TargetInvocationException(ex.Message, ex.InnerException);
            } catch (System.Reflection.TargetParameterCountException ex) {
                throw new TargetParameterCountException(ex.Message, ex.InnerException);
            }
        }
        
        /// <summary>
        /// The runtime Type is cast to CType before it is returned, as every wrapper here does for
        /// Type-valued results.
        /// </summary>
        public override CType DeclaringType {
            get {
                return (CType)_ConstructorInfo.DeclaringType;
            }
        }
        
        public override MemberTypes MemberType {
            get {
                return (MemberTypes)_ConstructorInfo.MemberType;
            }
        }
        
        public override string Name {
            get {
                return _ConstructorInfo.Name;
            }
        }
        
        public override CType ReflectedType {
            get {
                return (CType)_ConstructorInfo.ReflectedType;
            }
        }

        public override object[] GetCustomAttributes(bool inherit) {
            return _ConstructorInfo.GetCustomAttributes(inherit);
        }
        
        public override object[] GetCustomAttributes(CType attributeType, bool inherit) {
            if (attributeType == null) {
                throw new ArgumentNullException();
            }
            // A null attribute type is rejected before this point. Otherwise the CType is
            // unwrapped through InnerObject to the runtime Type that the reflection call needs.
            return _ConstructorInfo.GetCustomAttributes((Type)attributeType.InnerObject, inherit);
        }

        public override bool IsDefined(CType attributeType, bool inherit) {
            if (attributeType == null) {
                throw new ArgumentNullException();
            }
            return _ConstructorInfo.IsDefined((Type)attributeType.InnerObject, inherit);
        }
        
        public override MethodAttributes Attributes {
            get {
                return (MethodAttributes)_ConstructorInfo.Attributes;
            }
        }
        
        public override CallingConventions CallingConvention {
            get {
                return (CallingConventions)_ConstructorInfo.CallingConvention;
            }
        }

        public override bool ContainsGenericParameters {
            get {
                return _ConstructorInfo.ContainsGenericParameters;
            }
        }

        public override bool IsAbstract {
            get {
                return _ConstructorInfo.IsAbstract;
            }
        }

        public override bool IsAssembly {
            get {
                return _ConstructorInfo.IsAssembly;
            }
        }

        public override bool IsConstructor {
            get {
                return _ConstructorInfo.IsConstructor;
            }
        }

        public override bool IsFamily {
            get {
                return _ConstructorInfo.IsFamily;
            }
        }

        public override bool IsFamilyAndAssembly {
            get {
                return _ConstructorInfo.IsFamilyAndAssembly;
            }
        }

        public override bool IsFamilyOrAssembly {
            get {
                return _ConstructorInfo.IsFamilyOrAssembly;
            }
        }

        public override bool IsFinal {
            get {
                return _ConstructorInfo.IsFinal;
            }
        }

        public override bool IsGenericMethod {
            get {
                return _ConstructorInfo.IsGenericMethod;
            }
        }

        public override bool IsGenericMethodDefinition {
            get {
                return _ConstructorInfo.IsGenericMethodDefinition;
            }
        }

        public override bool IsHideBySig {
            get {
                return _ConstructorInfo.IsHideBySig;
            }
        }

        public override bool IsPrivate {
            get {
                return _ConstructorInfo.IsPrivate;
            }
        }

        public override bool IsPublic {
            get {
                return _ConstructorInfo.IsPublic;
            }
        }

        public override bool IsSpecialName {
            get {
                return _ConstructorInfo.IsSpecialName;
            }
        }

        public override bool IsStatic {
            get {
                return _ConstructorInfo.IsStatic;
            }
        }
        
        public override bool IsVirtual {
            get {
                return _ConstructorInfo.IsVirtual;
            }
        }

        public override System.RuntimeMethodHandle MethodHandle {
            get {
                return _ConstructorInfo.MethodHandle;
            }
        }

        /// <summary>
        /// Each runtime type argument is wrapped through the shared cache, so repeated calls return
        /// the same CType objects while they stay alive. A null array from the runtime comes back
        /// as null, and an empty one gives an empty array.
        /// </summary>
        public override CType[] GetGenericArguments() {
            System.Type[] types = _ConstructorInfo.GetGenericArguments();
            if (types == null) {
                return null;
            }

            CType[] wrappedTypes = new CType[types.Length];
            for (int i = 0; i < types.Length; i++) {
                wrappedTypes[i] = MemberInfo.Create<CTypeImpl>(types[i]);
            }

            return wrappedTypes;
        }

        /// <summary>
        /// Wraps each runtime parameter with ParameterInfo.Create, keeping their order. Null and
        /// empty results behave as in GetGenericArguments.
        /// </summary>
        public override ParameterInfo[] GetParameters() {
            System.Reflection.ParameterInfo[] parameterInfos = _ConstructorInfo.GetParameters();
            if (parameterInfos == null) {
                return null;
            }

            ParameterInfo[] wrappers = new ParameterInfo[parameterInfos.Length];
            for (int i = 0; i < parameterInfos.Length; i++) {
                wrappers[i] = ParameterInfo.Create(parameterInfos[i]);
            }

            return wrappers;
        }

        public override object Invoke(object obj, object[] parameters) {
            try {
                // The cast to MethodBase selects that overload of IsBlackListed. The check and the
                // exception translation otherwise match the parameters-only Invoke.
                if (SandboxServices.SandboxService.IsBlackListed((System.Reflection.MethodBase)_ConstructorInfo)) {
                    throw new RestrictionViolationException(_ConstructorInfo.ToString());
                }
                return _ConstructorInfo.Invoke(obj, parameters);
            } catch (System.Reflection.TargetInvocationException ex) {
                throw new TargetInvocationException(ex.Message, ex.InnerException);
            } catch (System.Reflection.TargetParameterCountException ex) {
                throw new TargetParameterCountException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Runs the same steps as the other overloads, in the same order: sanitize the flags, check
        /// the blacklist, adapt a non-null binder, then invoke on obj.
        /// </summary>
        public override object Invoke(object obj, BindingFlags invokeAttr, Binder binder, object[] parameters, System.Globalization.CultureInfo culture) {
            try {
                invokeAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_ConstructorInfo.GetType(), invokeAttr);

                if (SandboxServices.SandboxService.IsBlackListed((System.Reflection.MethodBase)_ConstructorInfo)) {
                    throw new RestrictionViolationException(_ConstructorInfo.ToString());
                }

                if (binder != null) {
                    return _ConstructorInfo.Invoke(obj, (System.Reflection.BindingFlags)invokeAttr, new BinderInverseWrapper(binder), parameters, culture);
                } else {
                    return _ConstructorInfo.Invoke(obj, (System.Reflection.BindingFlags)invokeAttr, null, parameters, culture);
                }
            } catch (System.Reflection.TargetInvocationException ex) {
                throw new TargetInvocationException(ex.Message, ex.InnerException);
            } catch (System.Reflection.TargetParameterCountException ex) {
                throw new TargetParameterCountException(ex.Message, ex.InnerException);
            }
        }
    }

    /// <summary>
    /// Adapts a caller-side Binder, which works with wrapper types, into a runtime
    /// System.Reflection.Binder. Each callback wraps the runtime arguments, calls the wrapped
    /// binder, and returns the chosen wrapper's InnerObject, so the runtime receives one of its own
    /// objects.
    /// </summary>
    internal class BinderInverseWrapper : System.Reflection.Binder {
        /// <summary>
        /// Callers in this file create the adapter only with a non-null binder. The constructor
        /// does not check it, and every callback dereferences it.
        /// </summary>
        private Binder _binder;

        public BinderInverseWrapper(Binder binder) {
            _binder = binder;
        }

        public override System.Reflection.FieldInfo BindToField(System.Reflection.BindingFlags bindingAttr, System.Reflection.FieldInfo[] match, object value, System.Globalization.CultureInfo culture) {
            FieldInfo[] fieldInfos;
            int i;
            // Candidate fields are wrapped in fresh FieldInfoImpl objects, not through the cache.
            // The array length and any null slots are kept so positions match the runtime's array,
            // and a null array stays null.
            if (match != null) {
                fieldInfos = new FieldInfo[match.Length];
                for (i = 0; i < match.Length; i++) {
                    if (match[i] != null) {
                        fieldInfos[i] = new FieldInfoImpl(match[i]);
                    } else {
                        fieldInfos[i] = null;
                    }
                }
            } else {
                fieldInfos = null;
            }

            FieldInfo result = _binder.BindToField((BindingFlags)bindingAttr, fieldInfos, value, culture);

            if (result == null) {
                return null;
            }
            // The binder's choice is unwrapped through InnerObject. A null choice is returned as
            // null.
            return (System.Reflection.FieldInfo)result.InnerObject;
        }

        public override System.Reflection.MethodBase BindToMethod(System.Reflection.BindingFlags bindingAttr, System.Reflection.MethodBase[] match, ref object[] args, System.Reflection.ParameterModifier[] modifiers, System.Globalization.CultureInfo culture, string[] names, out object state) {
            MethodBase[] methodBases;
            int i;
            if (match != null) {
                methodBases = new MethodBase[match.Length];
                for (i = 0; i < match.Length; i++) {
                    if (match[i] != null) {
                        // Runtime candidates are wrapped as constructors or as methods. A
                        // candidate that is neither kind leaves its slot at the array's default of
                        // null.
                        if (match[i] as System.Reflection.ConstructorInfo != null) {
                            methodBases[i] = new ConstructorInfoImpl((System.Reflection.ConstructorInfo)match[i]);
                        } else if (match[i] as System.Reflection.MethodInfo != null) {
                            methodBases[i] = new MethodInfoImpl((System.Reflection.MethodInfo)match[i]);
                        }
                    } else {
                        methodBases[i] = null;
                    }
                }
            } else {
                methodBases = null;
            }

            // Each runtime ParameterModifier is converted one by one into the library's
            // ParameterModifier. A null array stays null.
            ParameterModifier[] mods;
            int i4;
            if (modifiers != null) {
                mods = new ParameterModifier[modifiers.Length];
                for (i4 = 0; i4 < modifiers.Length; i4++) {
                    mods[i4] = new ParameterModifier(modifiers[i4]);
                }
            } else {
                mods = null;
            }

            // args is passed by reference, so any reordering or conversion the wrapped binder
            // makes reaches the runtime. The state it produces comes back through out for a later
            // ReorderArgumentArray call.
            MethodBase result = _binder.BindToMethod((BindingFlags)bindingAttr, methodBases, ref args, mods, culture, names, out state);
            if (result == null) {
                return null;
            }

            return (System.Reflection.MethodBase)result.InnerObject;
        }

        /// <summary>
        /// Only the target type needs converting. value and culture pass through unchanged.
        /// </summary>
        public override object ChangeType(object value, System.Type type, System.Globalization.CultureInfo culture) {
            return _binder.ChangeType(value, (CType)type, culture);
        }

        /// <summary>
        /// Hands the state produced in BindToMethod straight back to the same wrapped binder,
        /// together with the argument array it may rearrange.
        /// </summary>
        public override void ReorderArgumentArray(ref object[] args, object state) {
            _binder.ReorderArgumentArray(ref args, state);
        }

        /// <summary>
        /// Wraps candidates as BindToMethod does, but the wrapped binder selects by parameter types
        /// instead of argument values.
        /// </summary>
        public override System.Reflection.MethodBase SelectMethod(System.Reflection.BindingFlags bindingAttr, System.Reflection.MethodBase[] match, System.Type[] types, System.Reflection.ParameterModifier[] modifiers) {
            MethodBase[] methodBases;
            int i;
            if (match != null) {
                methodBases = new MethodBase[match.Length];
                for (i = 0; i < match.Length; i++) {
                    if (match[i] != null) {
                        if (match[i] as System.Reflection.ConstructorInfo != null) {
                            methodBases[i] = new ConstructorInfoImpl((System.Reflection.ConstructorInfo)match[i]);
                        } else if (match[i] as System.Reflection.MethodInfo != null) {
                            methodBases[i] = new MethodInfoImpl((System.Reflection.MethodInfo)match[i]);
                        }
                    } else {
                        methodBases[i] = null;
                    }
                }
            } else {
                methodBases = null;
            }

            // Each parameter type is cast to CType, with null entries kept null so positions line
            // up with the candidates' parameters.
            CType[] types2;
            int i2;
            if (types != null) {
                types2 = new CType[types.Length];
                for (i2 = 0; i2 < types.Length; i2++) {
                    if (types[i2] != null) {
                        types2[i2] = (CType)types[i2];
                    } else {
                        types2[i2] = null;
                    }
                }
            } else {
                types2 = null;
            }

            ParameterModifier[] modifiers2;
            int i3;
            if (modifiers != null) {
                modifiers2 = new ParameterModifier[modifiers.Length];
                for (i3 = 0; i3 < modifiers.Length; i3++) {
                    modifiers2[i3] = new ParameterModifier(modifiers[i3]);
                }
            } else {
                modifiers2 = null;
            }

            // As in BindToMethod, the runtime gets back the unwrapped object of whichever wrapper
            // the binder returned, or null.
            MethodBase result = _binder.SelectMethod((BindingFlags)bindingAttr, methodBases, types2, modifiers2);
            if (result == null) {
                return null;
            }

            return (System.Reflection.MethodBase)result.InnerObject;
        }

        /// <summary>
        /// Wraps candidate properties in fresh PropertyInfoImpl objects and converts index types
        /// and modifiers the same way SelectMethod does.
        /// </summary>
        public override System.Reflection.PropertyInfo SelectProperty(System.Reflection.BindingFlags bindingAttr, System.Reflection.PropertyInfo[] match, System.Type returnType, System.Type[] indexes, System.Reflection.ParameterModifier[] modifiers) {
            PropertyInfo[] properties;
            int i;
            if (match != null) {
                properties = new PropertyInfo[match.Length];
                for (i = 0; i < match.Length; i++) {
                    if (match[i] != null) {
                        properties[i] = new PropertyInfoImpl(match[i]);
                    } else {
                        properties[i] = null;
                    }
                }
            } else {
                properties = null;
            }

            CType[] indexes2;
            int i2;
            if (indexes != null) {
                indexes2 = new CType[indexes.Length];
                for (i2 = 0; i2 < indexes.Length; i2++) {
                    if (indexes[i2] != null) {
                        indexes2[i2] = (CType)indexes[i2];
                    } else {
                        indexes2[i2] = null;
                    }
                }
            } else {
                indexes2 = null;
            }

            ParameterModifier[] modifiers2;
            int i3;
            if (modifiers != null) {
                modifiers2 = new ParameterModifier[modifiers.Length];
                for (i3 = 0; i3 < modifiers.Length; i3++) {
                    modifiers2[i3] = new ParameterModifier(modifiers[i3]);
                }
            } else {
                modifiers2 = null;
            }

            // A null return type is passed as null instead of being cast. Apart from that, both
            // branches make the same call and unwrap the result the same way.
            PropertyInfo result;
            if (returnType != null) {
                result = _binder.SelectProperty((BindingFlags)bindingAttr, properties, (CType)returnType, indexes2, modifiers2);

                if (result == null) {
                    return null;
                }

                return (System.Reflection.PropertyInfo)result.InnerObject;
            } else {
                result = _binder.SelectProperty((BindingFlags)bindingAttr, properties, null, indexes2, modifiers2);

                if (result == null) {
                    return null;
                }

                return (System.Reflection.PropertyInfo)result.InnerObject;
            }
        }
    }

    /// <summary>
    ///The exception that is thrown when binary data that used to be in a custom attribute is in an invalid format.
    ///</summary>
    public class CustomAttributeFormatException : FormatException {
        /// <summary>
        ///Initializes a new instance of the CustomAttributeFormatException class with a specified error message and reference to the inner exception that caused this exception.
        ///</summary>
        public CustomAttributeFormatException(string message, System.Exception inner) : base(message, inner) {
        }
    }
    
    /// <summary>
    ///Defines the default member of a particular class.
    ///</summary>
    public sealed class DefaultMemberAttribute : Attribute {
        /// <summary>
        /// Holds a runtime DefaultMemberAttribute built from the given name, and MemberName reads
        /// the name back from it.
        /// </summary>
        private System.Reflection.DefaultMemberAttribute _DefaultMemberAttribute;
        
        public DefaultMemberAttribute(string memberName) {
            _DefaultMemberAttribute = new System.Reflection.DefaultMemberAttribute(memberName);
        }
        
        /// <summary>
        ///Gets the name of a class's default member.
        ///</summary>
        public string MemberName {
            get {
                return _DefaultMemberAttribute.MemberName;
            }
        }
    }

    /// <summary>
    ///Discovers the attributes of an event and provides access to event metadata.
    ///</summary>
    public abstract class EventInfo : MemberInfo {
        
        /// <summary>
        ///When overridden in a derived class, gets the attributes associated with this event.
        ///</summary>
        public abstract EventAttributes Attributes {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets the type of the delegate object. This cannot be Nothing.
        ///</summary>
        public abstract CType EventHandlerType {
            get;
        }
        
        /// <summary>
        ///A multi-cast event allows you to have its event handler delegate(s) call multiple methods.
        ///</summary>
        public abstract bool IsMulticast {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the common language runtime should check the encoding of the event name.
        ///</summary>
        public abstract bool IsSpecialName {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, adds an event handler delegate to the event source.
        ///</summary>
        public abstract void AddEventHandler(object target, Delegate handler);
        
        /// <summary>
        ///When overridden in a derived class, returns the public method associated with adding this event.
        ///</summary>
        public abstract MethodInfo GetAddMethod();
        
        /// <summary>
        ///When overridden in a derived class, returns a MethodInfo object representing the method used to add an event handler delegate.
        ///</summary>
        public abstract MethodInfo GetAddMethod(bool nonPublic);
        
        /// <summary>
        ///When overridden in a derived class, returns a MethodInfo object representing the public method that is executed when the RaiseMethod event is raised.
        ///</summary>
        public abstract MethodInfo GetRaiseMethod();
        
        /// <summary>
        ///When overridden in a derived class, returns a MethodInfo object representing the method executed when RaiseMethod is raised.
        ///</summary>
        public abstract MethodInfo GetRaiseMethod(bool nonPublic);
        
        /// <summary>
        ///When overridden in a derived class, returns a MethodInfo object representing the method used to remove an event handler delegate.
        ///</summary>
        public abstract MethodInfo GetRemoveMethod();
        
        /// <summary>
        ///When overridden in a derived class, returns a MethodInfo object representing the method used to remove an event handler delegate
        ///</summary>
        public abstract MethodInfo GetRemoveMethod(bool nonPublic);
        
        /// <summary>
        ///When overridden in a derived class, removes an event handler delegate from the event source.
        ///</summary>
        public abstract void RemoveEventHandler(object target, Delegate handler);
        
        protected EventInfo() {
        }
    }

    /// <summary>
    /// Concrete event wrapper. Metadata and handler calls forward to the runtime EventInfo, and
    /// accessor methods come back as cached MethodInfoImpl wrappers.
    /// </summary>
    internal class EventInfoImpl : EventInfo {
        internal System.Reflection.EventInfo _EventInfo = null;

        internal override object InnerObject {
            get {
                return _EventInfo;
            }
            set {
                _EventInfo = (System.Reflection.EventInfo)value;
            }
        }

        /// <summary>
        /// Builds a wrapper outside the cache. Create&lt;T&gt; uses the parameterless constructor
        /// instead.
        /// </summary>
        internal EventInfoImpl(System.Reflection.EventInfo eventInfo) {
            _EventInfo = eventInfo;
        }

        public EventInfoImpl() {
        }

        public override EventAttributes Attributes {
            get {
                return (EventAttributes)_EventInfo.Attributes;
            }
        }

        public override CType EventHandlerType {
            get {
                return (CType)_EventInfo.EventHandlerType;
            }
        }

        public override bool IsMulticast {
            get {
                return _EventInfo.IsMulticast;
            }
        }

        public override bool IsSpecialName {
            get {
                return _EventInfo.IsSpecialName;
            }
        }

        /// <summary>
        /// Forwards directly to the runtime event with the same target and delegate. Neither is
        /// wrapped or converted.
        /// </summary>
        public override void AddEventHandler(object target, Delegate handler) {
            _EventInfo.AddEventHandler(target, handler);
        }

        /// <summary>
        /// Create&lt;T&gt; returns null for a null input. When the runtime finds no accessor
        /// visible under the requested rules, the result is null rather than an exception.
        /// </summary>
        public override MethodInfo GetAddMethod() {
            return MemberInfo.Create<MethodInfoImpl>(_EventInfo.GetAddMethod());
        }

        public override MethodInfo GetAddMethod(bool nonPublic) {
            return MemberInfo.Create<MethodInfoImpl>(_EventInfo.GetAddMethod(nonPublic));
        }

        /// <summary>
        /// C# events declare no raise accessor, so the runtime usually returns null here, and that
        /// null is returned unchanged.
        /// </summary>
        public override MethodInfo GetRaiseMethod() {
            return MemberInfo.Create<MethodInfoImpl>(_EventInfo.GetRaiseMethod());
        }

        public override MethodInfo GetRaiseMethod(bool nonPublic) {
            return MemberInfo.Create<MethodInfoImpl>(_EventInfo.GetRaiseMethod(nonPublic));
        }

        public override MethodInfo GetRemoveMethod() {
            return MemberInfo.Create<MethodInfoImpl>(_EventInfo.GetRemoveMethod());
        }

        public override MethodInfo GetRemoveMethod(bool nonPublic) {
            return MemberInfo.Create<MethodInfoImpl>(_EventInfo.GetRemoveMethod(nonPublic));
        }

        public override void RemoveEventHandler(object target, Delegate handler) {
            _EventInfo.RemoveEventHandler(target, handler);
        }

        public override CType DeclaringType {
            get {
                return (CType)_EventInfo.DeclaringType;
            }
        }
        
        public override MemberTypes MemberType {
            get {
                return (MemberTypes)_EventInfo.MemberType;
            }
        }
        
        public override string Name {
            get {
                return _EventInfo.Name;
            }
        }

        public override CType ReflectedType {
            get {
                return (CType)_EventInfo.ReflectedType;
            }
        }

        public override object[] GetCustomAttributes(bool inherit) {
            return _EventInfo.GetCustomAttributes(inherit);
        }
        
        /// <summary>
        /// Same null check and unwrapping of the attribute type as in ConstructorInfoImpl.
        /// </summary>
        public override object[] GetCustomAttributes(CType attributeType, bool inherit) {
            if (attributeType == null) {
                throw new ArgumentNullException();
            }
            return _EventInfo.GetCustomAttributes((Type)attributeType.InnerObject, inherit);
        }

        public override bool IsDefined(CType attributeType, bool inherit) {
            if (attributeType == null) {
                throw new ArgumentNullException();
            }
            return _EventInfo.IsDefined((Type)attributeType.InnerObject, inherit);
        }
    }

    /// <summary>
    ///Discovers the attributes of a field and provides access to field metadata.
    ///</summary>
    public abstract class FieldInfo : MemberInfo {
        
        /// <summary>
        ///When overridden in a derived class, gets attributes associated with  this field.
        ///</summary>
        public abstract FieldAttributes Attributes {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a RuntimeFieldHandle, which is a handle to the internal metadata representation of a field.
        ///</summary>
        public abstract System.RuntimeFieldHandle FieldHandle {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets the type of this field object.
        ///</summary>
        public abstract CType FieldType {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the visibility of this field is described by Assembly; that is, the field is visible at most to other types in the same assembly, and is not visible to derived types outside the assembly.
        ///</summary>
        public abstract bool IsAssembly {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the visibility of this field is described by Family; that is, the field is visible only within its class and derived classes.
        ///</summary>
        public abstract bool IsFamily {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the visibility of this field is described by FamANDAssem; that is, the field can be accessed from derived classes, but only if they are in the same assembly.
        ///</summary>
        public abstract bool IsFamilyAndAssembly {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the visibility of this field is described by FamORAssem; that is, the field can be accessed from derived classes wherever they are, and by classes in the same assembly.
        ///</summary>
        public abstract bool IsFamilyOrAssembly {
            get;
        }

        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the field can only be set in the body of a constructor.
        ///</summary>
        public abstract bool IsInitOnly {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the value is written at compile time and cannot be changed.
        ///</summary>
        public abstract bool IsLiteral {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the field has the NotSerialized attribute.
        ///</summary>
        public abstract bool IsNotSerialized {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the corresponding PinvokeImpl attribute is set.
        ///</summary>
        public abstract bool IsPinvokeImpl {
            get;
        }
        
        /// <summary>
        ///A private member is accessible only within the body of the class or a struct in which it is declared.
        ///</summary>
        public abstract bool IsPrivate {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the visibility of this field is described by Public; that is, the field is public.
        ///</summary>
        public abstract bool IsPublic {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the common language runtime should check the encoding of the name.
        ///</summary>
        public abstract bool IsSpecialName {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, gets a value indicating whether the field has the Static attribute.
        ///</summary>
        public abstract bool IsStatic {
            get;
        }
        
        /// <summary>
        ///When overridden in a derived class, returns the value of a field supported by a given object.
        ///</summary>
        public abstract object GetValue(object obj);
        
        /// <summary>
        ///Sets the value of the field supported by the given object.
        ///</summary>
        public abstract void SetValue(object obj, object value);
        
        /// <summary>
        ///When overridden in a derived class, sets the value of the field supported by the given object.
        ///</summary>
        public abstract void SetValue(object obj, object value, BindingFlags invokeAttr, Binder binder, System.Globalization.CultureInfo culture);
        
        protected FieldInfo() {
        }
        
        /// <summary>
        ///Returns a FieldInfo object associated with the specified handle.
        ///</summary>
        public static FieldInfo GetFieldFromHandle(System.RuntimeFieldHandle handle) {
            // Resolves the handle with the runtime and wraps the field through the shared cache.
            // If the cache lock is disposed, this returns null instead of throwing, unlike
            // MethodBase.GetMethodFromHandle.
            return MemberInfo.Create<FieldInfoImpl>(System.Reflection.FieldInfo.GetFieldFromHandle(handle));
        }
    }
}
