/*
 * Adapts a System.Reflection.Binder to the library's Binder type. Each binding method follows the
 * same steps. It first passes the binding flags through SandboxService.SanitizeBindingFlags with
 * the inner binder's runtime type, then converts the wrapper arrays into system arrays index by
 * index. Next it calls the inner binder and wraps the chosen member through MemberInfo.Create. A
 * system AmbiguousMatchException is rethrown as the library's own. ChangeType and
 * ReorderArgumentArray forward directly, without flag sanitizing or exception conversion.
 */
using System;

using System.Globalization;

using Crestron.SimplSharp;

namespace Crestron.SimplSharp.Reflection
{
    internal class BinderImpl : Binder
    {
        /// <summary>
        /// The system binder that every override forwards to. InnerObject reads and replaces this
        /// same field.
        /// </summary>
        internal System.Reflection.Binder _Binder;

        internal System.Reflection.Binder InnerObject
        {
            get { return _Binder; }
            set { _Binder = value; }
        }

        public override FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture)
        {
            try
            {
                // The flags are sanitized before the inner binder sees them, and the binder's
                // runtime type is passed to SanitizeBindingFlags along with the flags.
                bindingAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_Binder.GetType(), bindingAttr);
                System.Reflection.FieldInfo[] MatchImpl;
                // A null match array stays null. Otherwise each element is unwrapped at the same
                // index, so a null element stays null and positions are kept. Example: [f0, null,
                // f2] becomes [inner f0, null, inner f2].
                if (match != null)
                {
                    MatchImpl = new System.Reflection.FieldInfo[match.Length];
                    for (int Index = 0; Index < match.Length; ++Index)
                    {
                        if (match[Index] != null)
                            MatchImpl[Index] = (System.Reflection.FieldInfo)match[Index].InnerObject;
                        else
                            MatchImpl[Index] = null;
                    }
                }
                else
                    MatchImpl = null;
                // The chosen system field is wrapped as a FieldInfoImpl, and a null choice comes
                // back as null.
                return MemberInfo.Create<FieldInfoImpl>(_Binder.BindToField((System.Reflection.BindingFlags)bindingAttr, MatchImpl, value, culture));
            }
            catch (System.Reflection.AmbiguousMatchException ex)
            {
                // The new exception keeps the caught exception's message and its InnerException,
                // but not the caught exception itself.
                throw new AmbiguousMatchException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// args is passed by ref so that any change the inner binder makes to the argument array
        /// reaches the caller. The out state is meant to be handed back later to
        /// ReorderArgumentArray.
        /// </summary>
        public override MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state)
        {
            try
            {
                bindingAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_Binder.GetType(), bindingAttr);
                System.Reflection.MethodBase[] MatchImpl;
                if (match != null)
                {
                    MatchImpl = new System.Reflection.MethodBase[match.Length];
                    for (int Index = 0; Index < match.Length; ++Index)
                    {
                        if (match[Index] != null)
                            MatchImpl[Index] = (System.Reflection.MethodBase)match[Index].InnerObject;
                        else
                            MatchImpl[Index] = null;
                    }
                }
                else
                    MatchImpl = null;
                // Each library ParameterModifier is replaced by its inner system modifier at the
                // same index. A null modifiers array stays null.
                System.Reflection.ParameterModifier[] ModifiersImpl;
                if (modifiers != null)
                {
                    ModifiersImpl = new System.Reflection.ParameterModifier[modifiers.Length];
                    for (int Index = 0; Index < modifiers.Length; ++Index)
                        ModifiersImpl[Index] = modifiers[Index]._ParameterModifier;
                }
                else
                    ModifiersImpl = null;
                // The untyped MemberInfo.Create is used here, and its result is cast to
                // MethodBase, because the bound method may be a method or a constructor.
                return (MethodBase)MemberInfo.Create(_Binder.BindToMethod((System.Reflection.BindingFlags)bindingAttr, MatchImpl, ref args, ModifiersImpl, culture, names, out state));
            }
            catch (System.Reflection.AmbiguousMatchException ex)
            {
                // Rethrown with the same message and InnerException, so callers catch only the
                // library's AmbiguousMatchException.
                throw new AmbiguousMatchException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// A null type is rejected before InnerObject is read. No flag sanitizing or exception
        /// conversion applies to this call.
        /// </summary>
        public override object ChangeType(object value, CType type, CultureInfo culture)
        {
            if (type == null)
                throw new ArgumentNullException();
            return _Binder.ChangeType(value, (System.Type)type.InnerObject, culture);
        }

        /// <summary>
        /// Forwards args by ref together with the state that BindToMethod produced, so the inner
        /// binder can restore the caller's argument order.
        /// </summary>
        public override void ReorderArgumentArray(ref object[] args, object state)
        {
            _Binder.ReorderArgumentArray(ref args, state);
        }

        public override MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, CType[] types, ParameterModifier[] modifiers)
        {
            try
            {
                // Follows the same sanitize-then-unwrap sequence as BindToMethod, with an extra
                // conversion of the CType array.
                bindingAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_Binder.GetType(), bindingAttr);
                System.Reflection.MethodBase[] MatchImpl;
                if (match != null)
                {
                    MatchImpl = new System.Reflection.MethodBase[match.Length];
                    for (int Index = 0; Index < match.Length; ++Index)
                    {
                        if (match[Index] != null)
                            MatchImpl[Index] = (System.Reflection.MethodBase)match[Index].InnerObject;
                        else
                            MatchImpl[Index] = null;
                    }
                }
                else
                    MatchImpl = null;
                // Each CType is unwrapped at the same index into a system Type. A null entry stays
                // null, and a null array stays null.
                System.Type[] TypesImpl;
                if (types != null)
                {
                    TypesImpl = new Type[types.Length];
                    for (int Index = 0; Index < types.Length; ++Index)
                    {
                        if (types[Index] != null)
                            TypesImpl[Index] = (System.Type)types[Index].InnerObject;
                        else
                            TypesImpl[Index] = null;
                    }
                }
                else
                    TypesImpl = null;
                System.Reflection.ParameterModifier[] ModifiersImpl;
                if (modifiers != null)
                {
                    ModifiersImpl = new System.Reflection.ParameterModifier[modifiers.Length];
                    for (int Index = 0; Index < modifiers.Length; ++Index)
                        ModifiersImpl[Index] = modifiers[Index]._ParameterModifier;
                }
                else
                    ModifiersImpl = null;
                // The selected system method is wrapped through the untyped MemberInfo.Create and
                // cast to MethodBase, and a null selection is returned as null.
                return (MethodBase)MemberInfo.Create(_Binder.SelectMethod((System.Reflection.BindingFlags)bindingAttr, MatchImpl, TypesImpl, ModifiersImpl));
            }
            catch (System.Reflection.AmbiguousMatchException ex)
            {
                throw new AmbiguousMatchException(ex.Message, ex.InnerException);
            }
        }

        /// <summary>
        /// Converts the match, indexes and modifiers arrays with the same index-preserving rules as
        /// SelectMethod before selecting a property.
        /// </summary>
        public override PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, CType returnType, CType[] indexes, ParameterModifier[] modifiers)
        {
            try
            {
                bindingAttr = SandboxServices.SandboxService.SanitizeBindingFlags(_Binder.GetType(), bindingAttr);
                System.Reflection.PropertyInfo[] MatchImpl;
                if (match != null)
                {
                    MatchImpl = new System.Reflection.PropertyInfo[match.Length];
                    for (int Index = 0; Index < match.Length; ++Index)
                    {
                        if (match[Index] != null)
                            MatchImpl[Index] = (System.Reflection.PropertyInfo)match[Index].InnerObject;
                        else
                            MatchImpl[Index] = null;
                    }
                }
                else
                    MatchImpl = null;
                System.Type[] indexesImpl;
                if (indexes != null)
                {
                    indexesImpl = new Type[indexes.Length];
                    for (int Index = 0; Index < indexes.Length; ++Index)
                    {
                        if (indexes[Index] != null)
                            indexesImpl[Index] = (System.Type)indexes[Index].InnerObject;
                        else
                            indexesImpl[Index] = null;
                    }
                }
                else
                    indexesImpl = null;
                System.Reflection.ParameterModifier[] ModifiersImpl;
                if (modifiers != null)
                {
                    ModifiersImpl = new System.Reflection.ParameterModifier[modifiers.Length];
                    for (int Index = 0; Index < modifiers.Length; ++Index)
                        ModifiersImpl[Index] = modifiers[Index]._ParameterModifier;
                }
                else
                    ModifiersImpl = null;
                // The two branches differ only in the return type they pass. A given returnType is
                // unwrapped to its system Type, and a null returnType is passed as null.
                if (returnType != null)
                {
                    return MemberInfo.Create<PropertyInfoImpl>(_Binder.SelectProperty((System.Reflection.BindingFlags)bindingAttr, MatchImpl, (System.Type)returnType.InnerObject, indexesImpl, ModifiersImpl));
                }
                else
                {
                    return MemberInfo.Create<PropertyInfoImpl>(_Binder.SelectProperty((System.Reflection.BindingFlags)bindingAttr, MatchImpl, null, indexesImpl, ModifiersImpl));
                }
            }
            catch (System.Reflection.AmbiguousMatchException ex)
            {
                // An ambiguous system match in either branch is rethrown as the library's
                // AmbiguousMatchException, keeping the original message and InnerException.
                throw new AmbiguousMatchException(ex.Message, ex.InnerException);
            }
        }
    }
}
