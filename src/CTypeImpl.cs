/*
 * Adapts a System.Type to the CType reflection surface: the wrapped Type lives in _Type and almost
 * every member forwards to it. Arguments that arrive as CType, ParameterModifier or Binder
 * wrappers are unwrapped to their System.Reflection forms, and results are wrapped again through
 * MemberInfo.Create, Assembly.Create or Module.Create. SandboxService is consulted at several
 * points: the InnerObject setter rejects listed types, caller binding flags pass through
 * SanitizeBindingFlags before each flagged lookup, and constructor and method lookups throw for a
 * single listed hit or drop listed entries from arrays. _Type must be set, through the internal
 * constructor or InnerObject, before any other member is used.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Crestron.SimplSharp.Reflection;
using SandboxServices;

namespace Crestron.SimplSharp.Reflection
{
    /// <summary>
    /// Implements CType over a System.Type, and IEquatable&lt;CType&gt; through the Equals
    /// overloads that compare the wrapped Type instances.
    /// </summary>
    internal class CTypeImpl : CType, IEquatable<CType>
    {
        /// <summary>
        /// The wrapped type. Every forwarding member dereferences it, so it must be non-null before
        /// they are called. It is normally written only through the InnerObject setter so that the
        /// sandbox check runs.
        /// </summary>
        internal Type _Type;
        /// <summary>
        /// Exposes the wrapped Type as an untyped object. This is the handle other wrappers read
        /// when they unwrap a CType argument.
        /// </summary>
        override internal Object InnerObject
        {
            get { return _Type; }
            // Setting a Type runs the sandbox check before storing it. A value that is not a Type,
            // including null, becomes null through the as-cast and is stored without any check.
            set
            {
                // The as-cast never throws. Any non-Type value yields null and falls through to
                // the assignment.
                var localtype = value as Type;
                if (null != localtype)
                {
                    // On Mono or .NET, the type whose FullName is
                    // System.Runtime.InteropServices._Attribute is the one case exempt from the
                    // list checks. For example, on that runtime with that name the condition is
                    // false and the type is stored unchecked. On any other runtime, or with any
                    // other name, both list checks below run.
                    if (!InitialParametersClass.IsRunningOnMonoOrDotNet() || localtype.FullName != "System.Runtime.InteropServices._Attribute")
                    {
                        // Either list check rejects the type. When it throws, the exception
                        // carries the type's FullName, and _Type keeps its previous value because
                        // the assignment below is never reached.
                        if (SandboxService.IsTypeBlackListed(localtype.Namespace, localtype.Name) || SandboxService.IsBlackListedClassOrAssembly(localtype))
                        {
                            var name = localtype.FullName;
                            throw new RestrictionViolationException(name);
                        }
                    }
                }
                // Reached only when no exception was thrown, so a listed type is never stored
                // here.
                _Type = localtype;
            }
        }

        /// <summary>
        /// Routes the argument through the InnerObject setter, so constructing a wrapper for a
        /// listed type throws RestrictionViolationException instead of producing an instance.
        /// </summary>
        internal CTypeImpl(Type type)
        {
            InnerObject = type;
        }

        /// <summary>
        /// Leaves _Type null. Callers must assign InnerObject before using any member, or the
        /// forwarding members throw NullReferenceException.
        /// </summary>
        public CTypeImpl()
        {
        }

        #region Properties        
        /// <summary>
        /// Checks the declaring assembly against SandboxService before wrapping it. A listed
        /// assembly throws with the assembly's ToString text, so no Assembly wrapper is ever handed
        /// out for it.
        /// </summary>
        public override Assembly Assembly
        {
            get
            {
                if (SandboxService.IsBlackListed(_Type.Assembly))
                {
                    throw new RestrictionViolationException(_Type.Assembly.ToString());
                }
                return Assembly.Create(_Type.Assembly);
            }
        }
        #endregion
        
        public override string AssemblyQualifiedName
        {
            get { return _Type.AssemblyQualifiedName; }
        }

        /// <summary>
        /// An explicit cast between the two enum types keeps the numeric value, so the flags read
        /// here match System.Reflection's TypeAttributes bit for bit.
        /// </summary>
        public override TypeAttributes Attributes
        {
            get { return (TypeAttributes)_Type.Attributes; }
        }

        /// <summary>
        /// Returns a System.Type where a CType is declared. This compiles only because an implicit
        /// conversion from Type to CType exists, and that conversion produces the wrapper.
        /// </summary>
        public override CType BaseType
        {
            get { return _Type.BaseType; }
        }
        public override bool ContainsGenericParameters
        {
            get { return _Type.ContainsGenericParameters; }
        }

        public override string FullName
        {
            get { return _Type.FullName; }
        }

        public override bool HasElementType
        {
            get { return _Type.HasElementType; }
        }

        public override bool IsAbstract
        {
            get { return _Type.IsAbstract; }
        }

        public override bool IsAnsiClass
        {
            get { return _Type.IsAnsiClass; }
        }

        public override bool IsArray
        {
            get { return _Type.IsArray; }
        }

        public override bool IsAutoClass
        {
            get { return _Type.IsAutoClass; }
        }

        public override bool IsAutoLayout
        {
            get { return _Type.IsAutoLayout; }
        }

        public override bool IsByRef
        {
            get { return _Type.IsByRef; }
        }

        public override bool IsClass
        {
            get { return _Type.IsClass; }
        }

        public override bool IsCOMObject
        {
            get { return _Type.IsCOMObject; }
        }

        public override bool IsEnum
        {
            get { return _Type.IsEnum; }
        }

        public override bool IsGenericParameter
        {
            get { return _Type.IsGenericParameter; }
        }

        public override bool IsGenericType
        {
            get { return _Type.IsGenericType; }
        }

        public override bool IsGenericTypeDefinition
        {
            get { return _Type.IsGenericTypeDefinition; }
        }

        public override bool IsImport
        {
            get { return _Type.IsImport; }
        }

        public override bool IsInterface
        {
            get { return _Type.IsInterface; }
        }

        public override bool IsNestedAssembly
        {
            get { return _Type.IsNestedAssembly; }
        }

        public override bool IsNestedFamANDAssem
        {
            get { return _Type.IsNestedFamANDAssem; }
        }

        public override bool IsNestedFamily
        {
            get { return _Type.IsNestedFamily; }
        }

        public override bool IsNestedFamORAssem
        {
            get { return _Type.IsNestedFamORAssem; }
        }

        public override bool IsNestedPrivate
        {
            get { return _Type.IsNestedPrivate; }
        }

        public override bool IsNestedPublic
        {
            get { return _Type.IsNestedPublic; }
        }

        public override bool IsNotPublic
        {
            get { return _Type.IsNotPublic; }
        }

        public override bool IsPointer
        {
            get { return _Type.IsPointer; }
        }

        public override bool IsPrimitive
        {
            get { return _Type.IsPrimitive; }
        }

        public override bool IsPublic
        {
            get { return _Type.IsPublic; }
        }

        public override bool IsSealed
        {
            get { return _Type.IsSealed; }
        }

        public override bool IsSpecialName
        {
            get { return _Type.IsSpecialName; }
        }

        public override bool IsUnicodeClass
        {
            get { return _Type.IsUnicodeClass; }
        }

        public override bool IsValueType
        {
            get { return _Type.IsValueType; }
        }
        public override bool IsVisible
        {
            get { return _Type.IsVisible; }
        }

        /// <summary>
        /// Wraps the System.Reflection module through Module.Create. No sandbox check is made here.
        /// </summary>
        public override Module Module
        {
            get { return Module.Create(_Type.Module); }
        }

        public override string Namespace
        {
            get { return _Type.Namespace; }
        }

        public override RuntimeTypeHandle TypeHandle
        {
            get { return _Type.TypeHandle; }
        }

        /// <summary>
        /// Wraps the underlying system type through MemberInfo.Create&lt;CTypeImpl&gt;, which
        /// yields a new wrapper rather than this instance.
        /// </summary>
        public override CType UnderlyingSystemType
        {
            get
            {
                return MemberInfo.Create<CTypeImpl>(_Type.UnderlyingSystemType);
            }
        }

        #region Methods
        /// <summary>
        /// Returns false for null. Otherwise it compares the wrapped Type with the other wrapper's
        /// InnerObject through Type.Equals(object), so two wrappers are equal exactly when they
        /// hold the same Type.
        /// </summary>
        public override bool Equals(CType o)
        {
            if (o == null)
            {
                return false;
            }
            return _Type.Equals(o.InnerObject);
        }
        /// <summary>
        /// Compares directly against a raw System.Type, with null giving false, so a wrapper and
        /// its own wrapped Type test equal.
        /// </summary>
        public override bool Equals(Type T)
        {
            if (T == null)
            {
                return false;
            }
            return _Type.Equals(T);
        }
        /// <summary>
        /// Forwards to the wrapped Type. For a non-array type the underlying call throws.
        /// </summary>
        public override int GetArrayRank()
        {
            return _Type.GetArrayRank();
        }
        /// <summary>
        /// Finds a public instance constructor by parameter types, then refuses it if
        /// SandboxService lists it.
        /// </summary>
        public override ConstructorInfo GetConstructor(CType[] types)
        {
            Type[] localTypes;
            // Each CType is unwrapped to the Type in its InnerObject, with null entries kept as
            // null at the same index. The cast throws InvalidCastException if a wrapper's
            // InnerObject is not a Type.
            if (types != null)
            {
                localTypes = new Type[types.Length];
                for (int i = 0; i < types.Length; i++)
                {
                    if (types[i] != null)
                    {
                        localTypes[i] = (Type)types[i].InnerObject;
                    }
                    else
                    {
                        localTypes[i] = null;
                    }
                }
            }
            else
            {
                localTypes = null;
            } var constructor = MemberInfo.Create<ConstructorInfoImpl>(_Type.GetConstructor(localTypes));            
            // A null wrapper means no matching constructor was found, so null is returned without
            // a sandbox check.
            if (constructor == null)
            {
                return null;
            }
            // A matching but listed constructor throws RestrictionViolationException, with the
            // constructor's text as the message, instead of being returned.
            if (SandboxService.IsBlackListed((System.Reflection.ConstructorInfo)constructor.InnerObject))
            {
                throw new RestrictionViolationException(constructor.InnerObject.ToString());
            }
            return constructor;
        }
        /// <summary>
        /// Finds a constructor with caller-chosen binding flags, binder and modifiers. The steps
        /// are: sanitize the flags, unwrap every argument, query, and then apply the same null and
        /// listed-constructor rules as the simpler overload.
        /// </summary>
        public override ConstructorInfo GetConstructor(BindingFlags bindingAttr, Binder binder,
            CType[] types, ParameterModifier[] modifiers)
        {
            // The flags the caller passed are replaced by what SandboxService returns for this
            // type. That result, not the original, drives the lookup.
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            Type[] localTypes;
            if (types != null)
            {
                localTypes = new Type[types.Length];
                for (int i = 0; i < types.Length; i++)
                {
                    if (types[i] != null)
                    {
                        localTypes[i] = (Type)types[i].InnerObject;
                    }
                    else
                    {
                        localTypes[i] = null;
                    }
                }
            }
            else
            {
                localTypes = null;
            }
            // Each wrapper contributes its stored System.Reflection.ParameterModifier. A null
            // array stays null, and the result has the same length and order as the input.
            System.Reflection.ParameterModifier[] localModifiers;
            if (modifiers != null)
            {
                localModifiers = new System.Reflection.ParameterModifier[modifiers.Length];
                for (int i = 0; i < modifiers.Length; i++)
                {
                    localModifiers[i] = modifiers[i]._ParameterModifier;
                }
            }
            else
            {
                localModifiers = null;
            }
            // A caller's Binder is adapted by BinderInverseWrapper so the System.Reflection lookup
            // can call into it. With no binder, null is passed and the default binder applies.
            System.Reflection.Binder localBinder = null;
            if (binder != null)
            {
		localBinder = new BinderInverseWrapper(binder);
            }
            // The sanitized flags are cast back to System.Reflection.BindingFlags, keeping their
            // numeric value, for the underlying call.
            var constructor =
                MemberInfo.Create<ConstructorInfoImpl>(_Type.GetConstructor((System.Reflection.BindingFlags)bindingAttr, localBinder,
                localTypes, localModifiers));
            if (constructor == null)
            {
                return null;
            }
            if (SandboxService.IsBlackListed((System.Reflection.ConstructorInfo)constructor.InnerObject))
            {
                throw new RestrictionViolationException(constructor.InnerObject.ToString());
            }
            return constructor;
        }
        /// <summary>
        /// Returns the public constructors after removing every constructor SandboxService lists.
        /// The order of the remaining entries is preserved.
        /// </summary>
        public override ConstructorInfo[] GetConstructors()
        {
            var infos = _Type.GetConstructors();
            if (infos == null)
            {
                return null;
            }
            // j counts the kept constructors and is the next free slot. For example, with 5
            // constructors of which the 2nd and 4th are listed, slots 0 to 2 are filled and j ends
            // at 3.
            var j = 0;
            var constructors = new ConstructorInfo[infos.Length];
            for (var i = 0; i < infos.Length; i++)
            {
                // Listed constructors are skipped silently rather than throwing, unlike the
                // single-constructor lookups.
                if (!SandboxService.IsBlackListed(infos[i]))
                {
                    constructors[j] = MemberInfo.Create<ConstructorInfoImpl>(infos[i]);
                    j++;
                }
            } Array.Resize(ref constructors, j); return constructors;            
        }
        /// <summary>
        /// Does the same filtering as GetConstructors(), over the constructors selected by the
        /// sanitized flags. Here i is the write slot and j the read index.
        /// </summary>
        public override ConstructorInfo[] GetConstructors(BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var i = 0;
            var infos = _Type.GetConstructors((System.Reflection.BindingFlags)bindingAttr);
            if (infos == null)
            {
                return null;
            }
            var constructors = new ConstructorInfo[infos.Length];
            for (var j = 0; j < infos.Length; j++)
            {
                if (!SandboxService.IsBlackListed(infos[j]))
                {
                    constructors[i] = MemberInfo.Create<ConstructorInfoImpl>(infos[j]);
                    i++;
                }
            }            
            // Shrinks the array to the count of kept entries, so no trailing nulls remain. If
            // every constructor is listed, the result is an empty array.
            Array.Resize(ref constructors, i);
            return constructors;
        }
        /// <summary>
        /// Wraps each default member through the untyped MemberInfo.Create, which picks the wrapper
        /// kind from the member, and keeps the array length and order.
        /// </summary>
        public override MemberInfo[] GetDefaultMembers()
        {
            var memberInfos = _Type.GetDefaultMembers();
            if (memberInfos == null)
            {
                return null;
            }
            var retMemberInfos = new MemberInfo[memberInfos.Length];
            for (var i = 0; i < memberInfos.Length; i++)
            {
                retMemberInfos[i] = MemberInfo.Create(memberInfos[i]);
            }
            return retMemberInfos;
        }
        /// <summary>
        /// Wraps the element type of an array, pointer or by-ref type. For other types the
        /// underlying call yields null, and the result is whatever MemberInfo.Create gives for
        /// null.
        /// </summary>
        public override CType GetElementType()
        {
            return MemberInfo.Create<CTypeImpl>(_Type.GetElementType());
        }
        /// <summary>
        /// Looks up a public event by name and returns null when none is found. A found event is
        /// wrapped as EventInfoImpl.
        /// </summary>
        public override EventInfo GetEvent(string name)
        {
            var info = _Type.GetEvent(name);
            if (info == null)
            {
                return null;
            }
            return MemberInfo.Create<EventInfoImpl>(info);
        }
        /// <summary>
        /// Like GetEvent(string), but the binding flags are sanitized first and then used for the
        /// lookup.
        /// </summary>
        public override EventInfo GetEvent(string name, BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var info = _Type.GetEvent(name, (System.Reflection.BindingFlags)bindingAttr);
            if (info == null)
            {
                return null;
            }
            return MemberInfo.Create<EventInfoImpl>(info);
        }
        /// <summary>
        /// Wraps every public event one-to-one, with the same length and order as the underlying
        /// array.
        /// </summary>
        public override EventInfo[] GetEvents()
        {
            var eventInfos = _Type.GetEvents();
            if (eventInfos == null)
            {
                return null;
            }
            var events = new EventInfo[eventInfos.Length];
            for (var i = 0; i < eventInfos.Length; i++)
            {
                events[i] = MemberInfo.Create<EventInfoImpl>(eventInfos[i]);
            }
            return events;
        }
        public override EventInfo[] GetEvents(BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var eventInfos = _Type.GetEvents((System.Reflection.BindingFlags)bindingAttr);
            if (eventInfos == null)
            {
                return null;
            }
            var events = new EventInfo[eventInfos.Length];
            for (var i = 0; i < eventInfos.Length; i++)
            {
                events[i] = MemberInfo.Create<EventInfoImpl>(eventInfos[i]);
            }
            return events;
        }
        /// <summary>
        /// Looks up a public field by name, returning null when absent and an FieldInfoImpl wrapper
        /// otherwise.
        /// </summary>
        public override FieldInfo GetField(string name)
        {
            var info = _Type.GetField(name);
            if (info == null)
            {
                return null;
            }
            return MemberInfo.Create<FieldInfoImpl>(info);
        }
        public override FieldInfo GetField(string name, BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var info = _Type.GetField(name, (System.Reflection.BindingFlags)bindingAttr);
            if (info == null)
            {
                return null;
            }
            return MemberInfo.Create<FieldInfoImpl>(info);
        }
        public override FieldInfo[] GetFields()
        {
            var fieldInfos = _Type.GetFields();
            if (fieldInfos == null)
            {
                return null;
            }
            var fields = new FieldInfo[fieldInfos.Length];
            for (var i = 0; i < fieldInfos.Length; i++)
            {
                fields[i] = MemberInfo.Create<FieldInfoImpl>(fieldInfos[i]);
            }
            return fields;
        }
        /// <summary>
        /// Wraps every field matched by the sanitized flags one-to-one. The flags the caller passes
        /// affect the result only through what SanitizeBindingFlags returns.
        /// </summary>
        public override FieldInfo[] GetFields(BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var fieldInfos = _Type.GetFields((System.Reflection.BindingFlags)bindingAttr);
            if (fieldInfos == null)
            {
                return null;
            }
            var fields = new FieldInfo[fieldInfos.Length];
            for (var i = 0; i < fieldInfos.Length; i++)
            {
                fields[i] = MemberInfo.Create<FieldInfoImpl>(fieldInfos[i]);
            }
            return fields;
        }
        /// <summary>
        /// Wraps each generic argument, or generic parameter for a definition, as a CTypeImpl in
        /// the same order. A non-generic type gives an empty array.
        /// </summary>
        public override CType[] GetGenericArguments()
        {
            var _genericTypes = _Type.GetGenericArguments();
            if (_genericTypes == null)
            {
                return null;
            }
            var types = new CType[_genericTypes.Length];
            for (var i = 0; i < _genericTypes.Length; i++)
            {
                types[i] = MemberInfo.Create<CTypeImpl>(_genericTypes[i]);
            }
            return types;
        }
        /// <summary>
        /// Wraps the generic definition of this type. On a non-generic type the underlying call
        /// throws InvalidOperationException.
        /// </summary>
        public override CType GetGenericTypeDefinition()
        {
            return MemberInfo.Create<CTypeImpl>(_Type.GetGenericTypeDefinition());
        } 
        /// <summary>
        /// Uses the wrapped Type's hash, so two wrappers that are equal under Equals, by holding
        /// the same Type, also hash equal.
        /// </summary>
        public override int GetHashCodeImplementation()
        {
            return _Type.GetHashCode();
        }
        /// <summary>
        /// Wraps each implemented interface as a CTypeImpl.
        /// </summary>
        public override CType[] GetInterfaces()
        {
            try
            {
                var interfaces = _Type.GetInterfaces();
                if (interfaces == null)
                {
                    return null;
                }
                var types = new CType[interfaces.Length];
                for (var i = 0; i < interfaces.Length; i++)
                {
                    types[i] = MemberInfo.Create<CTypeImpl>(interfaces[i]);
                }
                return types;
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                // System.Reflection.TargetInvocationException is rethrown as this namespace's
                // TargetInvocationException, keeping the message and inner exception. The original
                // exception object and its stack trace are not kept.
                throw new TargetInvocationException(e.Message, e.InnerException);
            } 
        }
        /// <summary>
        /// Wraps every member with the given name through the untyped MemberInfo.Create. An unknown
        /// name yields an empty array.
        /// </summary>
        public override MemberInfo[] GetMember(string name)
        {
            var memberInfos = _Type.GetMember(name);
            if (memberInfos == null)
            {
                return null;
            }
            var retMemberInfos = new MemberInfo[memberInfos.Length];
            for (var i = 0; i < memberInfos.Length; i++)
            {
                retMemberInfos[i] = MemberInfo.Create(memberInfos[i]);
            }
            return retMemberInfos;
        }        
        /// <summary>
        /// Same as GetMember(string), restricted by the sanitized binding flags.
        /// </summary>
        public override MemberInfo[] GetMember(string name, BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var memberInfos = _Type.GetMember(name, (System.Reflection.BindingFlags)bindingAttr);
            if (memberInfos == null)
            {
                return null;
            }
            var retMemberInfos = new MemberInfo[memberInfos.Length];
            for (var i = 0; i < memberInfos.Length; i++)
            {
                retMemberInfos[i] = MemberInfo.Create(memberInfos[i]);
            }
            return retMemberInfos;
        }
        /// <summary>
        /// Wraps all public members one-to-one through the untyped MemberInfo.Create.
        /// </summary>
        public override MemberInfo[] GetMembers()
        {
            var memberInfos = _Type.GetMembers();
            if (memberInfos == null)
            {
                return null;
            }
            var retMemberInfos = new MemberInfo[memberInfos.Length];
            for (var i = 0; i < memberInfos.Length; i++)
            {
                retMemberInfos[i] = MemberInfo.Create(memberInfos[i]);
            }
            return retMemberInfos;
        }
        /// <summary>
        /// Wraps all members matched by the sanitized flags one-to-one.
        /// </summary>
        public override MemberInfo[] GetMembers(BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var memberInfos = _Type.GetMembers((System.Reflection.BindingFlags)bindingAttr);
            if (memberInfos == null)
            {
                return null;
            }
            var retMemberInfos = new MemberInfo[memberInfos.Length];
            for (var i = 0; i < memberInfos.Length; i++)
            {
                retMemberInfos[i] = MemberInfo.Create(memberInfos[i]);
            }
            return retMemberInfos;
        }
        /// <summary>
        /// Looks up a public method by name and refuses a listed result. If more than one overload
        /// matches, the underlying lookup raises an ambiguity error, which is rethrown as this
        /// namespace's AmbiguousMatchException.
        /// </summary>
        public override MethodInfo GetMethod(string name)
        {
            try
            {
                var method= MemberInfo.Create<MethodInfoImpl>(_Type.GetMethod(name));
                if (method == null)
                {
                    return null;
                }
                // The listed check reads the wrapper's InnerObject as a MethodBase, and throws
                // with the wrapper's text when SandboxService lists it.
                if (SandboxService.IsBlackListed((System.Reflection.MethodBase)method.InnerObject)) 
                {
                    throw new RestrictionViolationException(method.ToString());
                }
                // Returns null as well when the wrapper exists but holds no method.
                if (method.InnerObject == null)
                    return null;
                return method;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                // Carries the message and inner exception across to the namespace's exception
                // type, so callers catch the Crestron type rather than the System.Reflection one.
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }            
        }
        /// <summary>
        /// Sanitizes the flags, looks up the method by name, returns null when nothing matches and
        /// throws RestrictionViolationException for a listed match. The ambiguity error is
        /// translated as in GetMethod(string).
        /// </summary>
        public override MethodInfo GetMethod(string name, BindingFlags bindingAttr)
        {
            try
            {
                bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
                // The wrapper is null-tested before its InnerObject is read for the listed check.
                var info = MemberInfo.Create<MethodInfoImpl>(_Type.GetMethod(name, (System.Reflection.BindingFlags)bindingAttr)); if (info == null)
                {
                    return null;
                }
                if (SandboxService.IsBlackListed((System.Reflection.MethodBase)info.InnerObject))
                {
                    throw new RestrictionViolationException(info.InnerObject.ToString());
                }
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }            
        }
        /// <summary>
        /// Picks an overload by exact parameter types. The CType array is unwrapped into a Type
        /// array with the same length, and null entries are kept as null.
        /// </summary>
        public override MethodInfo GetMethod(string name, CType[] types)
        {
            try
            {
                Type[] localTypes;
                if (types != null)
                {
                    localTypes = new Type[types.Length];
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (types[i] != null)
                        {
                            localTypes[i] = (Type)types[i].InnerObject;
                        }
                        else
                        {
                            localTypes[i] = null;
                        }
                    }
                }
                else
                {
                    localTypes = null;
                }
                var info = MemberInfo.Create<MethodInfoImpl>(_Type.GetMethod(name, localTypes));
                if (info == null)
                {
                    return null;
                }
                if (SandboxService.IsBlackListed((System.Reflection.MethodBase)info.InnerObject))
                {
                    throw new RestrictionViolationException(info.InnerObject.ToString());
                }
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }            
        }
        /// <summary>
        /// Same as the types overload, with each ParameterModifier wrapper unwrapped to its
        /// System.Reflection value at the same index.
        /// </summary>
        public override MethodInfo GetMethod(string name, CType[] types,
            ParameterModifier[] modifiers)
        {
            try
            {
                Type[] localTypes;
                if (types != null)
                {
                    localTypes = new Type[types.Length];
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (types[i] != null)
                        {
                            localTypes[i] = (Type)types[i].InnerObject;
                        }
                        else
                        {
                            localTypes[i] = null;
                        }
                    }
                }
                else
                {
                    localTypes = null;
                }
                System.Reflection.ParameterModifier[] localModifiers;
                if (modifiers != null)
                {
                    localModifiers = new System.Reflection.ParameterModifier[modifiers.Length];
                    for (int i = 0; i < modifiers.Length; i++)
                    {
                        localModifiers[i] = modifiers[i]._ParameterModifier;
                    }
                }
                else
                {
                    localModifiers = null;
                }
                // The listed check that follows runs only on a non-null wrapper. A listed match
                // throws instead of being returned.
                var info =
                    MemberInfo.Create<MethodInfoImpl>(_Type.GetMethod(name, localTypes, localModifiers));
                if (info == null)
                {
                    return null;
                }
                if (SandboxService.IsBlackListed((System.Reflection.MethodBase)info.InnerObject))
                {
                    throw new RestrictionViolationException(info.InnerObject.ToString());
                }                
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }
                
        }
        /// <summary>
        /// Fully specified method lookup. In order it sanitizes the flags, unwraps the types,
        /// modifiers and binder, queries, and then applies the null and listed rules shared by the
        /// other GetMethod overloads.
        /// </summary>
        public override MethodInfo GetMethod(string name, BindingFlags bindingAttr,
            Binder binder, CType[] types,
            ParameterModifier[] modifiers)
        {
            try
            {
                bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
                Type[] localTypes;
                if (types != null)
                {
                    localTypes = new Type[types.Length];
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (types[i] != null)
                        {
                            localTypes[i] = (Type)types[i].InnerObject;
                        }
                        else
                        {
                            localTypes[i] = null;
                        }
                    }
                }
                else
                {
                    localTypes = null;
                }
                System.Reflection.ParameterModifier[] localModifiers;
                if (modifiers != null)
                {
                    localModifiers = new System.Reflection.ParameterModifier[modifiers.Length];
                    for (int i = 0; i < modifiers.Length; i++)
                    {
                        localModifiers[i] = modifiers[i]._ParameterModifier;
                    }
                }
                else
                {
                    localModifiers = null;
                }
                System.Reflection.Binder localBinder = null;
                if (binder != null)
                {
		    localBinder = new BinderInverseWrapper(binder);
                }
                var info =
                    MemberInfo.Create<MethodInfoImpl>(_Type.GetMethod(name,
                    (System.Reflection.BindingFlags)bindingAttr, localBinder,
                    localTypes,
                    localModifiers));
                if (info == null)
                {
                    return null;
                }
                if (SandboxService.IsBlackListed((System.Reflection.MethodBase)info.InnerObject))
                {
                    throw new RestrictionViolationException(info.InnerObject.ToString());
                }
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }
        }
        /// <summary>
        /// Like the binder overload, and also passes a calling convention, cast numerically to
        /// System.Reflection.CallingConventions, so overloads can be told apart by convention.
        /// </summary>
        public override MethodInfo GetMethod(string name, BindingFlags bindingAttr,
            Binder binder, CallingConventions callConvention,
            CType[] types,
            ParameterModifier[] modifiers)
        {
            try
            {
                bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
                Type[] localTypes;
                if (types != null)
                {
                    localTypes = new Type[types.Length];
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (types[i] != null)
                        {
                            localTypes[i] = (Type)types[i].InnerObject;
                        }
                        else
                        {
                            localTypes[i] = null;
                        }
                    }
                }
                else
                {
                    localTypes = null;
                }
                System.Reflection.ParameterModifier[] localModifiers;
                if (modifiers != null)
                {
                    localModifiers = new System.Reflection.ParameterModifier[modifiers.Length];
                    for (int i = 0; i < modifiers.Length; i++)
                    {
                        localModifiers[i] = modifiers[i]._ParameterModifier;
                    }
                }
                else
                {
                    localModifiers = null;
                }
                System.Reflection.Binder localBinder = null;
                if (binder != null)
                {
		    localBinder = new BinderInverseWrapper(binder);
                }
                // Every argument given to the underlying call is a System.Reflection value
                // produced above. No CType or wrapper crosses into System.Type.GetMethod.
                var info =
                    MemberInfo.Create<MethodInfoImpl>(_Type.GetMethod(name,
                    (System.Reflection.BindingFlags)bindingAttr, localBinder,
                    (System.Reflection.CallingConventions)callConvention,
                    localTypes,
                    localModifiers));
                if (info == null)
                {
                    return null;
                }
                if (SandboxService.IsBlackListed((System.Reflection.MethodBase)info.InnerObject))
                {
                    throw new RestrictionViolationException(info.InnerObject.ToString());
                }
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }            
        }
        /// <summary>
        /// Returns the public methods after removing listed ones, keeping the remaining order. Here
        /// i is the write slot and j the read index, as in GetConstructors.
        /// </summary>
        public override MethodInfo[] GetMethods()
        {
            var methodInfos = _Type.GetMethods();
            if (methodInfos == null)
            {
                return null;
            }
            var i = 0;
            var methods = new MethodInfo[methodInfos.Length];
            for (var j = 0; j < methodInfos.Length; j++)
            {
                if (!SandboxService.IsBlackListed(methodInfos[j]))
                {
                    methods[i] = MemberInfo.Create<MethodInfoImpl>(methodInfos[j]);
                    i++;
                }
            }
            // Trims the unused tail. For example, 10 methods with 3 listed give an array of length
            // 7.
            Array.Resize(ref methods, i);
            return methods;
        }
        /// <summary>
        /// Filters the methods matched by the sanitized flags in the same way, so a listed method
        /// can never be reached by enumerating here.
        /// </summary>
        public override MethodInfo[] GetMethods(BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var i = 0;
            var methodInfos = _Type.GetMethods((System.Reflection.BindingFlags)bindingAttr);
            if (methodInfos == null)
            {
                return null;
            }
            var methods = new MethodInfo[methodInfos.Length];
            for (var j = 0; j < methodInfos.Length; j++)
            {
                if (!SandboxService.IsBlackListed(methodInfos[j]))
                {
                    methods[i] = MemberInfo.Create<MethodInfoImpl>(methodInfos[j]);
                    i++;
                }
            }           
            Array.Resize(ref methods, i);
            return methods;
        }
        /// <summary>
        /// Sanitizes the flags and wraps the nested type found by name. When none matches, the
        /// underlying call yields null and that null is passed to MemberInfo.Create.
        /// </summary>
        public override CType GetNestedType(string name, BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            return MemberInfo.Create<CTypeImpl>(_Type.GetNestedType(name, (System.Reflection.BindingFlags)bindingAttr));
        }
        /// <summary>
        /// Wraps each nested type matched by the sanitized flags as a CTypeImpl, one-to-one.
        /// </summary>
        public override CType[] GetNestedTypes(BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var nestedTypes = _Type.GetNestedTypes((System.Reflection.BindingFlags)bindingAttr);
            if (nestedTypes == null)
            {
                return null;
            }
            var types = new CType[nestedTypes.Length];
            for (var i = 0; i < nestedTypes.Length; i++)
            {
                types[i] = MemberInfo.Create<CTypeImpl>(nestedTypes[i]);
            }
            return types;
        }
        /// <summary>
        /// Wraps every public property one-to-one as PropertyInfoImpl.
        /// </summary>
        public override PropertyInfo[] GetProperties()
        {
            var propertyInfos = _Type.GetProperties();
            if (propertyInfos == null)
            {
                return null;
            }
            var properties = new PropertyInfo[propertyInfos.Length];
            for (var i = 0; i < propertyInfos.Length; i++)
            {
                properties[i] = MemberInfo.Create<PropertyInfoImpl>(propertyInfos[i]);
            }
            return properties;
        }
        /// <summary>
        /// Wraps every property matched by the sanitized flags one-to-one.
        /// </summary>
        public override PropertyInfo[] GetProperties(BindingFlags bindingAttr)
        {
            bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
            var propertyInfos = _Type.GetProperties((System.Reflection.BindingFlags)bindingAttr);
            if (propertyInfos == null)
            {
                return null;
            }
            var properties = new PropertyInfo[propertyInfos.Length];
            for (var i = 0; i < propertyInfos.Length; i++)
            {
                properties[i] = MemberInfo.Create<PropertyInfoImpl>(propertyInfos[i]);
            }
            return properties;
        }
        /// <summary>
        /// Looks up a public property by name. It returns null when either the wrapper or the
        /// PropertyInfo it holds is null, and translates the ambiguity error that arises when
        /// several properties share the name.
        /// </summary>
        public override PropertyInfo GetProperty(string name)
        {
            try
            {
                var info = MemberInfo.Create<PropertyInfoImpl>(_Type.GetProperty(name));
                if (info == null)
                {
                    return null;
                }
                // The second null test covers a wrapper created around a missing property.
                if (info.InnerObject == null)
                    return null;
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }            
        }
        /// <summary>
        /// Same as GetProperty(string), with sanitized flags restricting the search.
        /// </summary>
        public override PropertyInfo GetProperty(string name, BindingFlags bindingAttr)
        {
            try
            {
                bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
                var info = MemberInfo.Create<PropertyInfoImpl>(_Type.GetProperty(name, (System.Reflection.BindingFlags)bindingAttr));
                if (info == null)
                {
                    return null;
                }
                if (info.InnerObject == null)
                    return null;
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }
            
        }
        /// <summary>
        /// Narrows the name lookup by property type. A null returnType is passed through as a null
        /// Type rather than unwrapped.
        /// </summary>
        public override PropertyInfo GetProperty(string name, CType returnType)
        {
            try
            {
                Type localReturnType = null;
                if (returnType != null)
                {
                    localReturnType = (Type)returnType.InnerObject;
                }
                var info = MemberInfo.Create<PropertyInfoImpl>(_Type.GetProperty(name, localReturnType));
                if (info == null)
                {
                    return null;
                }
                if (info.InnerObject == null)
                    return null;
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }
            
        }
        /// <summary>
        /// Selects an indexer or property by name, type and index parameter types. Both the return
        /// type and the parameter types are unwrapped before the lookup.
        /// </summary>
        public override PropertyInfo GetProperty(string name, CType returnType, CType[] types)
        {
            try
            {
                Type[] localTypes;
                if (types != null)
                {
                    localTypes = new Type[types.Length];
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (types[i] != null)
                        {
                            localTypes[i] = (Type)types[i].InnerObject;
                        }
                        else
                        {
                            localTypes[i] = null;
                        }
                    }
                }
                else
                {
                    localTypes = null;
                }
                Type localReturnType = null;
                if (returnType != null)
                {
                    localReturnType = (Type)returnType.InnerObject;
                }
                var info =
                    MemberInfo.Create<PropertyInfoImpl>(_Type.GetProperty(name, localReturnType, localTypes));
                if (info == null)
                {
                    return null;
                }
                if (info.InnerObject == null)
                    return null;
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }
            
        }
        /// <summary>
        /// Adds parameter modifiers to the previous overload. Modifiers, types and return type are
        /// each unwrapped independently, and a null input stays null.
        /// </summary>
        public override PropertyInfo GetProperty(string name, CType returnType, CType[] types,
            ParameterModifier[] modifiers)
        {
            try
            {
                Type[] localTypes;
                if (types != null)
                {
                    localTypes = new Type[types.Length];
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (types[i] != null)
                        {
                            localTypes[i] = (Type)types[i].InnerObject;
                        }
                        else
                        {
                            localTypes[i] = null;
                        }
                    }
                }
                else
                {
                    localTypes = null;
                }
                System.Reflection.ParameterModifier[] localModifiers;
                if (modifiers != null)
                {
                    localModifiers = new System.Reflection.ParameterModifier[modifiers.Length];
                    for (int i = 0; i < modifiers.Length; i++)
                    {
                        localModifiers[i] = modifiers[i]._ParameterModifier;
                    }
                }
                else
                {
                    localModifiers = null;
                }
                Type localReturnType = null;
                if (returnType != null)
                {
                    localReturnType = (Type)returnType.InnerObject;
                }
                var info =
                    MemberInfo.Create<PropertyInfoImpl>(_Type.GetProperty(name, localReturnType, localTypes, localModifiers));
                if (info == null)
                {
                    return null;
                }
                if (info.InnerObject == null)
                    return null;
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }
            
        }
        /// <summary>
        /// Most specific property lookup. Sanitized flags, a BinderInverseWrapper around any caller
        /// binder, the unwrapped return type, types and modifiers all go into a single GetProperty
        /// call, and the null and ambiguity handling matches the other overloads.
        /// </summary>
        public override PropertyInfo GetProperty(string name, BindingFlags bindingAttr,
            Binder binder, CType returnType, CType[] types,
            ParameterModifier[] modifiers)
        {
            try
            {
                bindingAttr = SandboxService.SanitizeBindingFlags(_Type, bindingAttr);
                Type[] localTypes;
                if (types != null)
                {
                    localTypes = new Type[types.Length];
                    for (int i = 0; i < types.Length; i++)
                    {
                        if (types[i] != null)
                        {
                            localTypes[i] = (Type)types[i].InnerObject;
                        }
                        else
                        {
                            localTypes[i] = null;
                        }
                    }
                }
                else
                {
                    localTypes = null;
                }
                System.Reflection.ParameterModifier[] localModifiers;
                if (modifiers != null)
                {
                    localModifiers = new System.Reflection.ParameterModifier[modifiers.Length];
                    for (int i = 0; i < modifiers.Length; i++)
                    {
                        localModifiers[i] = modifiers[i]._ParameterModifier;
                    }
                }
                else
                {
                    localModifiers = null;
                }
                System.Reflection.Binder localBinder = null;
                if (binder != null)
                {
		    localBinder = new BinderInverseWrapper(binder);
                }
                Type localReturnType = null;
                if (returnType != null)
                {
                    localReturnType = (Type)returnType.InnerObject;
                }
                var info =
                    MemberInfo.Create<PropertyInfoImpl>(_Type.GetProperty(name, (System.Reflection.BindingFlags)bindingAttr, localBinder,
                    localReturnType,
                    localTypes, localModifiers));
                if (info == null)
                {
                    return null;
                }
                if (info.InnerObject == null)
                    return null;
                return info;
            }
            catch (System.Reflection.AmbiguousMatchException e)
            {
                throw new AmbiguousMatchException(e.Message, e.InnerException);
            }
            
        }
        /// <summary>
        /// Rejects null with ArgumentNullException before unwrapping. The cast then requires the
        /// argument's InnerObject to be a Type.
        /// </summary>
        public override bool IsAssignableFrom(CType c)
        {
            if (c == null)
            {
                throw new ArgumentNullException();
            }
            return _Type.IsAssignableFrom((Type)c.InnerObject);
        }
        /// <summary>
        /// Tests a raw object against the wrapped Type. A null object gives false.
        /// </summary>
        public override bool IsInstanceOfType(object o)
        {
            return _Type.IsInstanceOfType(o);
        }
        /// <summary>
        /// Same null and unwrap rules as IsAssignableFrom, forwarded to Type.IsSubclassOf. A type
        /// is never a subclass of itself.
        /// </summary>
        public override bool IsSubclassOf(CType c)
        {
            if (c == null)
            {
                throw new ArgumentNullException();
            }
            return _Type.IsSubclassOf((Type)c.InnerObject);
        }
        /// <summary>
        /// Builds a constructed generic type from wrapped arguments. Each one is unwrapped to its
        /// Type at the same index, and the result is wrapped as a new CTypeImpl. The underlying
        /// call rejects an argument count that does not match the definition's parameter count.
        /// </summary>
        public override CType MakeGenericType(params CType[] typeArguments)
        {
            Type[] localTypeArguments;
            if (typeArguments != null)
            {
                localTypeArguments = new Type[typeArguments.Length];
                for (int i = 0; i < typeArguments.Length; i++)
                {
                    if (typeArguments[i] != null)
                    {
                        localTypeArguments[i] = (Type)typeArguments[i].InnerObject;
                    }
                    else
                    {
                        localTypeArguments[i] = null;
                    }
                }
            }
            else
            {
                localTypeArguments = null;
            }
            return MemberInfo.Create<CTypeImpl>(_Type.MakeGenericType(localTypeArguments));
        }
        /// <summary>
        /// Forwards to the wrapped Type, so the text is the same as System.Type would give.
        /// </summary>
        public override string ToString()
        {
            return _Type.ToString();
        }

        #endregion
        #region MemberInfo - Properties
        /// <summary>
        /// Relies on the implicit Type-to-CType conversion, as BaseType does.
        /// </summary>
        public override CType DeclaringType
        {
            get { return _Type.DeclaringType; }
        }

        /// <summary>
        /// Numeric cast from System.Reflection.MemberTypes to this namespace's MemberTypes.
        /// </summary>
        public override MemberTypes MemberType
        {
            get { return (MemberTypes)_Type.MemberType; }
        }

        public override string Name
        {
            get { return _Type.Name; }
        }

        /// <summary>
        /// Returns the reflected type through the same implicit conversion to CType.
        /// </summary>
        public override CType ReflectedType
        {
            get { return _Type.ReflectedType; }
        }
        #endregion

        #region MemberInfo - Methods
        /// <summary>
        /// Returns the attribute instances as the underlying call produces them. They are not
        /// wrapped.
        /// </summary>
        public override object[] GetCustomAttributes(bool inherit)
        {
            return _Type.GetCustomAttributes(inherit);
        }
        /// <summary>
        /// Requires a non-null attribute type, then unwraps it to a System.Type for the filter.
        /// Attributes derived from that type are also returned.
        /// </summary>
        public override object[] GetCustomAttributes(CType attributeType, bool inherit)
        {
            if (attributeType == null)
            {
                throw new ArgumentNullException();
            }
            return _Type.GetCustomAttributes((Type)attributeType.InnerObject, inherit);
        }
        /// <summary>
        /// Same null and unwrap rules as GetCustomAttributes(CType, bool). It reports only whether
        /// a matching attribute is present, without creating instances.
        /// </summary>
        public override bool IsDefined(CType attributeType, bool inherit)
        {
            if (attributeType == null)
            {
                throw new ArgumentNullException();
            }
            return _Type.IsDefined((Type)attributeType.InnerObject, inherit);
        }
        #endregion


    }
}
