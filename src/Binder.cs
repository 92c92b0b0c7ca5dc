using System.Globalization;

namespace Crestron.SimplSharp.Reflection
{
    /// <summary>
    /// Selects a member from a list of candidates, and converts actual argument types to formal
    /// ones, in the library's own reflection types. CType.DefaultBinder is one; a caller may hand
    /// its own to a lookup or an invocation.
    /// </summary>
    public abstract class Binder
    {
        public abstract FieldInfo BindToField(BindingFlags bindingAttr, FieldInfo[] match, object value, CultureInfo culture);
        public abstract MethodBase BindToMethod(BindingFlags bindingAttr, MethodBase[] match, ref object[] args, ParameterModifier[] modifiers, CultureInfo culture, string[] names, out object state);
        public abstract object ChangeType(object value, CType type, CultureInfo culture);
        public abstract void ReorderArgumentArray(ref object[] args, object state);
        public abstract MethodBase SelectMethod(BindingFlags bindingAttr, MethodBase[] match, CType[] types, ParameterModifier[] modifiers);
        public abstract PropertyInfo SelectProperty(BindingFlags bindingAttr, PropertyInfo[] match, CType returnType, CType[] indexes, ParameterModifier[] modifiers);
    }
}
