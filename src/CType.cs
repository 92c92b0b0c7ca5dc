/*
 * Defines the layer's abstract wrapper for a runtime type. Its members mirror System.Type but take
 * and return the layer's wrapper types, and concrete wrappers are made through
 * MemberInfo.Create<CTypeImpl> around a native System.Type kept in InnerObject. Implicit
 * conversions in both directions let code pass a System.Type where a CType is expected and convert
 * back again, with null mapping to null either way. The == operator compares the wrapped inner
 * objects, not the wrapper instances. Equals(object) dispatches to two abstract typed overloads,
 * and GetHashCode dispatches to an abstract implementation. Static factories wrap the runtime's
 * lookups by CLSID, ProgID and handle, and one shared wrapper around the runtime's default binder
 * is built by a static initializer.
 */
using System;
using System.Globalization;
namespace Crestron.SimplSharp.Reflection {
	/// <summary>
	/// Represents type declarations: class types, interface types, array types, value types, and enumeration types.
	/// </summary>
	/// <summary>Represents type declarations: class types, interface types, array types, value types, and enumeration types.</summary>
    public abstract class CType : MemberInfo, System.IEquatable<CType>, System.IEquatable<System.Type>
	{
        /// <summary>
        /// Converts a System.Type to the layer's wrapper through
        /// MemberInfo.Create&lt;CTypeImpl&gt;. Because the conversion is implicit, an argument such
        /// as typeof(int) can be passed straight to any CType parameter, including CAttribute's
        /// attributeType.
        /// </summary>
        public  static implicit operator CType (System.Type typeVal)
        {
            // Null is mapped to null before Create is reached, so converting a null System.Type
            // never builds a wrapper.
            if (typeVal == null)
                return null;

            return MemberInfo.Create<CTypeImpl>(typeVal);
        }

        /// <summary>Operator for implicit conversion of a CType object to it's corresponding System.Type object.</summary>
        /// <param name="typeVal">The CType object.</param>
        /// <returns>The corresponding System.Type object, or null if typeVal is null.</returns>
        public static implicit operator System.Type (CType typeVal)
        {
            // Null maps back to null, so a round trip from System.Type to CType and back to
            // System.Type preserves null.
            if (typeVal == null)
                return null;

            // Hands back the wrapped native object itself; a cast does not copy it. The cast
            // assumes that InnerObject holds a System.Type and throws InvalidCastException
            // otherwise.
            return (System.Type)typeVal.InnerObject;
        }

		/// <summary>Two objects are checked for equality.</summary>
		/// <param name="a">The first object to check.</param>
		/// <param name="b">The second object to check.</param>
		/// <returns>true if the objects are equal; otherwise, false.</returns>
		public static bool operator == (CType a, CType b)
		{
			// True when both are the same wrapper or both are null. No inner object is read in
			// that case.
			if ( object.ReferenceEquals (a, b) )
				return true;

			// The casts to object stop these null tests from re-entering this operator. If exactly
			// one side is null, the types are unequal.
			if ((object)a == null || (object)b == null)
				return false;

			// Compares the wrapped inner objects rather than the wrappers. Two separate CType
			// instances built around the same System.Type are therefore equal under ==.
			return a.InnerObject == b.InnerObject;
		}
		
		/// <summary>Two objects are checked for inequality.</summary>
		/// <returns>true if the objects are not equal; otherwise, false.</returns>
		/// <param name="a">The first object to check.</param>
		/// <param name="b">The second object to check.</param>
		 public static bool operator != (CType a, CType b)
        {
            // Defined as the negation of ==, so the two operators always agree, including when
            // either side is null.
            return !(a == b);
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="CType"/> class.
		/// </summary>
		protected CType ()
		{
		}

		/// <summary>
		/// Gets the default binder.
		/// </summary>
		/// <value>
		/// The default binder.
		/// </value>
		/// <summary>Gets the default binder.</summary>
		public static Binder DefaultBinder {
			// Every caller receives the same shared _DefaultBinder instance, built once by the
			// static initializer further down.
			get {
				return _defaultBinder;
			}
		}

		/// <summary>
		/// The character that separates elements in the namespace of a type.
		/// </summary>
		public static readonly char Delimiter = System.Type.Delimiter;
		
		/// <summary>
		/// Represents a missing value.
		/// </summary>
		public static readonly object Missing = System.Type.Missing;
		
		#region Public Virtual Members

		/// <summary>
		/// Gets the assembly.
		/// </summary>
		/// <value>
		/// The assembly.
		/// </value>
		/// <summary>Gets the Assembly in which the type is declared.</summary>
		public abstract Assembly Assembly {
			// Returned as the layer's Assembly wrapper, the same kind of object CAttribute unwraps
			// through _Assembly.
			get;
		}
		/// <summary>
		/// Gets the name of the assembly qualified.
		/// </summary>
		/// <value>
		/// The name of the assembly qualified.
		/// </value>
		/// <summary>Gets a string that contains the assembly qualified name.</summary>
		public abstract string AssemblyQualifiedName {
			get;
		}
		
		/// <summary>
		/// Gets the attributes.
		/// </summary>
		/// <value>
		/// The attributes.
		/// </value>
		/// <summary>Gets attributes associated with the Type.</summary>
		public abstract TypeAttributes Attributes {
			get;
		}

		/// <summary>
		/// Gets the base type.
		/// </summary>
		/// <value>
		/// The type of the base.
		/// </value>
		/// <summary>Gets the base type of the current type.</summary>
		public abstract CType BaseType {
			// Typed as CType, so the result can be passed to System.Type APIs through the implicit
			// conversion. That conversion also turns a null base type into a null System.Type
			// instead of failing.
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether [contains generic parameters].
		/// </summary>
		/// <value>
		/// <c>true</c> if [contains generic parameters]; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type has generic parameters that have not been replaced by specific types.</summary>
		public abstract bool ContainsGenericParameters {
			// A CType for which this is true still has open type parameters; a fully closed type
			// reports false.
			get;
		}

		/// <summary>
		/// Gets the full name.
		/// </summary>
		/// <value>
		/// The full name.
		/// </value>
		/// <summary>Gets the fully qualified name of the type, including its namespace but not its assembly.</summary>
		public abstract string FullName   {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance has element type.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance has element type; otherwise, <c>false</c>.
		/// </value>
		/// <summary>When overridden in a derived class, gets a value indicating whether the Type is a pointer, is passed by reference, or represents a parameter in a method signature.</summary>
		public abstract bool HasElementType {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is abstract.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is abstract; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type is abstract and must be overridden.</summary>
		public abstract bool IsAbstract {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is ansi class.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is ansi class; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the string format attribute AnsiClass is selected for the type.</summary>
		public abstract bool IsAnsiClass 	{
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is array.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is array; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type is an array.</summary>
		public abstract bool IsArray {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is automatic class.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is automatic class; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the string format attribute AutoClass is selected for the type.</summary>
		public abstract bool IsAutoClass {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is automatic layout.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is automatic layout; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the layout attribute AutoLayout is selected for the type.</summary>
		public abstract bool IsAutoLayout {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is by reference.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is by reference; otherwise, <c>false</c>.
		/// </value>
		/// <summary>When overridden in a derived class, gets a value indicating whether the Type is passed by reference.</summary>
		public abstract bool IsByRef {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is class.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is class; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type is a class; that is, not a value type or interface.</summary>
		public abstract bool IsClass {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is COM object.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is COM object; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the Type is a COM object.</summary>
		public abstract bool IsCOMObject {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is enum.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is enum; otherwise, <c>false</c>.
		/// </value>
		/// <summary> Gets a value indicating whether the current Type represents an enumeration. </summary>
		public abstract bool IsEnum {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is generic parameter.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is generic parameter; otherwise, <c>false</c>.
		/// </value>
		/// <summary>When overridden in a derived class, gets a value indicating whether the current type represents a generic type parameter.</summary>
		public abstract bool IsGenericParameter {
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is generic type.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is generic type; otherwise, <c>false</c>.
		/// </value>
		/// <summary>When overridden in a derived class, gets a value indicating whether the type is a generic type.</summary>
		public abstract bool IsGenericType {
			// Read together with IsGenericTypeDefinition to tell an open definition apart from a
			// type already built from one with MakeGenericType.
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is generic type definition.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is generic type definition; otherwise, <c>false</c>.
		/// </value>
		/// <summary>When overridden in a derived class, gets a value indicating whether the type represents a generic type definition, from which other generic types can be constructed.</summary>
		public abstract bool IsGenericTypeDefinition {
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is import.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is import; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type has a ComImport attribute, indicating that it was imported from a COM type library.</summary>
		public abstract bool IsImport {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is interface.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is interface; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the Type is an interface; that is, not a class or a value type.</summary>
		public abstract bool IsInterface {
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is nested assembly.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is nested assembly; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the nested type visibility is set to NestedAssembly.</summary>
		public abstract bool IsNestedAssembly {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is nested fam an dassem.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is nested fam an dassem; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the nested type visibility is set to NestedFamANDAssem.</summary>
		public abstract bool IsNestedFamANDAssem {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is nested family.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is nested family; otherwise, <c>false</c>.
		/// </value>
		/// <summary>  Gets a value indicating whether the nested type is visible only within its own family.</summary>
		public abstract bool IsNestedFamily {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is nested fam OR assem.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is nested fam OR assem; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the nested type visibility is set to NestedFamORAssem.</summary>
		public abstract bool IsNestedFamORAssem {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is nested private.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is nested private; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the nested type is private.</summary>
		public abstract bool IsNestedPrivate {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is nested public.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is nested public; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether a class is nested and declared public.</summary>
		public abstract bool IsNestedPublic {
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is not public.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is not public; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type is not declared public.</summary>
		public abstract bool IsNotPublic {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is pointer.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is pointer; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the Type is a pointer.</summary>
		public abstract bool IsPointer {
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is primitive.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is primitive; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type is one of the primitive types.</summary>
		public abstract bool IsPrimitive {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is public.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is public; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type is declared public.</summary>
		public abstract bool IsPublic {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is sealed.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is sealed; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type is declared sealed.</summary>
		public abstract bool IsSealed {
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is special name.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is special name; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type name is special.</summary>
		public abstract bool IsSpecialName {
			get;
		}
		
		/// <summary>
		/// Gets a value indicating whether this instance is unicode class.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is unicode class; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the string format attribute UnicodeClass is selected for the type.</summary>
		public abstract bool IsUnicodeClass {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is value type.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is value type; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether a Type is a value type.</summary>
		public abstract bool IsValueType {
			get;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is visible.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is visible; otherwise, <c>false</c>.
		/// </value>
		/// <summary>Gets a value indicating whether the type can be accessed by code outside the assembly.</summary>
		public abstract bool IsVisible {
			get;
		}

		/// <summary>
		/// Gets the module.
		/// </summary>
		/// <value>
		/// The module.
		/// </value>
		/// <summary> When overridden in a derived class, gets the module (the Module object representing the .dll or .exe) that contains the class represented by the current Type.</summary>
		public abstract Module Module {
			// Returned as the layer's Module wrapper, which CAttribute unwraps through _Module.
			get;
		}

		/// <summary>
		/// Gets the namespace.
		/// </summary>
		/// <value>
		/// The namespace.
		/// </value>
		/// <summary> Gets the namespace of the Type.</summary>
		public abstract string Namespace {
			get;
		}
		
		/// <summary>
		/// Gets the type handle.
		/// </summary>
		/// <value>
		/// The type handle.
		/// </value>
		/// <summary>Gets the handle for the current Type.</summary> 
		public abstract RuntimeTypeHandle TypeHandle {
			// The native RuntimeTypeHandle, not a wrapper. Passing it back to GetTypeFromHandle
			// below gives a CType for the same type.
			get;
		}

		/// <summary>
		/// Gets the underlying type of the system.
		/// </summary>
		/// <value>
		/// The underlying type of the system.
		/// </value>
		/// <summary> When overridden in a derived class, returns the type that is the underlying system type for the Type.</summary>
		public abstract CType UnderlyingSystemType {
			// Typed as CType, so getting the native System.Type back goes through the implicit
			// operator, which reads InnerObject.
			get;
		}

		/// <summary>
		/// Equalses the specified T.
		/// </summary>
		/// <param name="o">The other type.</param>
		/// <returns>True if the specified object is equal to this type, false otherwise</returns>
		/// <summary>When overridden in a derived class, determines whether the specified CType is equal to the current CType</summary>
		public abstract bool Equals (CType o);

        /// <summary>
        /// Equalses the specified type
        /// </summary>
        /// <param name="T">The other type.</param>
        /// <returns>True if the specified object is equal to this type, false otherwise</returns>
        /// <summary>True if the specified object is equal to this type</summary>
        public abstract bool Equals(System.Type T);

		/// <summary>
		/// Determines whether the specified object is a CType or System.Type equal to this type.
		/// </summary>
		/// <param name="o">The object to compare.</param>
		/// <returns>True if the specified object is equal to this type, false otherwise</returns>
		public override bool Equals (object o)
		{
			// A wrapper is sent to the abstract Equals(CType) overload.
			if (o is CType)
				return Equals(o as CType);

			// Anything else, including null and non-type objects, is sent to Equals(System.Type).
			// The as cast yields null for anything that is not a System.Type, so that overload
			// decides how null is treated.
			return Equals(o as System.Type);
		}

		/// <summary>
		/// Gets the array rank.
		/// </summary>
		/// <returns>The number of dimensions in the System.Array</returns>
		/// <summary>When overridden in a derived class, gets the number of dimensions in an Array. </summary>
		public abstract int GetArrayRank ();
		
		/// <summary>
		/// Gets the constructor.
		/// </summary>
		/// <param name="types">The types.</param>
		/// <returns>
		///  A System.Reflection.ConstructorInfo object representing the public instance constructor whose parameters match the types in the specified array. 
		/// </returns>
		/// <summary> Searches for a public instance constructor whose parameters match the types in the specified array.</summary>
		public abstract ConstructorInfo GetConstructor (CType [] types);
		
		/// <summary>
		/// Gets the constructor.
		/// </summary>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <param name="binder">The binder.</param>
		/// <param name="types">The types.</param>
		/// <param name="modifiers">The modifiers.</param>
		/// <returns>
		///  A System.Reflection.ConstructorInfo object representing the constructor whose parameters match the specified argument types.
		/// </returns>
		/// <summary> When overridden in a derived class, searches for a constructor whose parameters match the specified argument types and modifiers, by using the specified binding constraints. 
		/// </summary>
		public abstract ConstructorInfo GetConstructor (
			BindingFlags bindingAttr, Binder binder, CType [] types, ParameterModifier [] modifiers);
		
		/// <summary>
		/// Gets the constructors.
		/// </summary>
		/// <returns>
		/// An array of System.Reflection.ConstructorInfo objects representing all public instance constructors defined for the current Type.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the public instance constructors defined for the current Type. </summary>
		public abstract ConstructorInfo [] GetConstructors ();
		
		/// <summary>
		/// Gets the constructors.
		/// </summary>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>An array of System.Reflection.ConstructorInfo objects representing all constructors defined for the current Type that match the specified binding constraints.</returns>
		/// <summary>When overridden in a derived class, searches for the constructors defined for the current Type, using the specified binding constraints.</summary>
		public abstract ConstructorInfo [] GetConstructors (BindingFlags bindingAttr);
		
		/// <summary>
		/// Gets the default members.
		/// </summary>
		/// <returns>
		/// An array of System.Reflection.MemberInfo objects representing all default members of a System.Type.
		/// </returns>
		/// <summary>Searches for the members defined for the current Type whose DefaultMemberAttribute is set.</summary>
		public abstract MemberInfo [] GetDefaultMembers ();
		
		/// <summary>
		/// Gets the type of the element.
		/// </summary>
		/// <returns>
		/// The System.Type of the object encompassed or referred to by the current array, pointer or reference type.
		/// </returns>
		/// <summary> When overridden in a derived class, returns the Type of the object encompassed or referred to by the current array, pointer or reference type.</summary>
		public abstract CType GetElementType ();

		/// <summary>
		/// Gets the event.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>
		///  An System.Reflection.EventInfo object representing the public event with the specified name, if found; otherwise, null. 
		/// </returns>
		/// <summary>Searches for the specified public event.</summary>
		public abstract EventInfo GetEvent (string name); 
		
		/// <summary>
		/// Gets the event.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  When overridden in a derived class, represents the specified event.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the specified event, using the specified binding constraints.</summary>
		public abstract EventInfo GetEvent (string name, BindingFlags bindingAttr);
		
		/// <summary>
		/// Gets the events.
		/// </summary>
		/// <returns>
		///  An array of System.Reflection.EventInfo objects representing all the public events which are declared or inherited by the current Type. 
		/// </returns>
		/// <summary> Returns all the public events that are declared or inherited by the current Type.</summary>
		public abstract EventInfo [] GetEvents ();
		
		/// <summary>
		/// Gets the events.
		/// </summary>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>An array of System.Reflection.EventInfo objects representing all events which are declared or inherited by the current System.Type that match the specified binding constraints.</returns>
		/// <summary>When overridden in a derived class, searches for events that are declared or inherited by the current System.Type, using the specified binding constraints.</summary>
		public abstract EventInfo [] GetEvents (BindingFlags bindingAttr);

		/// <summary>
		/// Gets the field.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>
		/// An System.Reflection.FieldInfo object representing the field declared or inherited by the current System.Type that has the specified name. 
		/// </returns>
		/// <summary> Searches for the specified field.</summary>
		public abstract FieldInfo GetField (string name);
		
		/// <summary>
		/// Gets the field.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		/// An System.Reflection.FieldInfo object representing the field declared or inherited by the current System.Type that matches the specified binding constraints.
		/// </returns>
		/// <summary>Searches for the specified field, using the specified binding constraints.</summary>
		public abstract FieldInfo GetField (string name, BindingFlags bindingAttr);
		
		/// <summary>
		/// Gets the fields.
		/// </summary>
		/// <returns>
		/// An array of System.Reflection.FieldInfo objects representing all the fields defined for the current Type.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the fields defined for the current Type.</summary>
		public abstract FieldInfo [] GetFields ();
		
		/// <summary>
		/// Gets the fields.
		/// </summary>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		/// An array of System.Reflection.FieldInfo objects representing all the fields defined for the current Type that match the specified binding constraints.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the fields defined for the current Type, using the specified binding constraints.</summary>
		public abstract FieldInfo [] GetFields (BindingFlags bindingAttr);
		
		/// <summary>
		/// Gets the generic arguments.
		/// </summary>
		/// <returns>
		/// An System.Type array of length 0 if the current Type is not generic. Any type appearing in the returned array can be a GenericTypeParameter, or can itself be a constructed type, depending on the structure of the original generic Type.
		/// </returns>
		/// <summary>Returns an array of System.Type objects that represent the type arguments of a closed generic type or the type parameters of a generic type definition.</summary>
		public abstract CType [] GetGenericArguments ();
		
		/// <summary>
		/// Gets the generic type definition.
		/// </summary>
		/// <returns>
		///  A System.Type object representing a generic type from which the current type can be constructed.
		/// </returns>
		/// <summary>When overridden in a derived class, returns a System.Type object representing a generic type definition from which the current generic type can be constructed.</summary>
		public abstract CType GetGenericTypeDefinition (); 

		/// <summary>
		/// Gets the hash code.
		/// </summary>
		/// <returns>System.Int32 containing a hash code for the current Type.</returns>
		/// <summary>Returns the hash code for this instance.</summary>
		public override int GetHashCode () {
			// Delegates to the abstract GetHashCodeImplementation. Hash-based collections keyed by
			// CType rely on equal types giving equal hashes, so that implementation has to agree
			// with both typed Equals overloads.
			return 	GetHashCodeImplementation();
		}

		/// <summary>
		/// When overridden in a derived class, computes the hash code for the current type.
		/// </summary>
		/// <returns>The hash code for the current type.</returns>
		public abstract int GetHashCodeImplementation ();

		/// <summary>
		/// Gets the interfaces.
		/// </summary>
		/// <returns>
		///  An array of System.Type objects each representing an implemented interface.
		/// </returns>
		/// <summary>When overridden in a derived class, gets all the interfaces implemented on the current Type.</summary>
		public abstract CType [] GetInterfaces ();
		
		/// <summary>
		/// Gets the member.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>
		///  An array of type MemberInfo containing all the public members of the current System.Type that have the specified name.
		/// </returns>
		/// <summary>Searches for the public members with the specified name.</summary>
		public abstract MemberInfo [] GetMember (string name);
		
		/// <summary>
		/// Gets the member.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  An array of System.Reflection.MemberInfo objects representing all System.Reflection.MemberInfo objects with the specified name, if found; otherwise, an System.Array object containing 0 (zero) System.Reflection.MemberInfo objects.
		/// </returns>
		/// <summary> When overridden in a derived class, searches for the specified members, using the specified binding constraints. </summary>
		public abstract MemberInfo [] GetMember (string name, BindingFlags bindingAttr);
		
		/// <summary>
		/// Gets the members.
		/// </summary>
		/// <returns>
		///  An array of System.Reflection.MemberInfo objects representing all the public members of the current System.Type.
		/// </returns>
		/// <summary> Returns all the public members of the current System.Type.</summary>
		public abstract MemberInfo [] GetMembers ();
		
		/// <summary>
		/// Gets the members.
		/// </summary>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  An array of System.Reflection.MemberInfo objects representing all members of the current System.Type that match the specified binding constraints.
		/// </returns>
		/// <summary>Searches for the members defined for the current System.Type whose System.Reflection.BindingFlags match the specified binding constraints.</summary>
		public abstract MemberInfo [] GetMembers (BindingFlags bindingAttr);

		/// <summary>
		/// Gets the method.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>
		///  An System.Reflection.MethodInfo object representing the public method with the specified name, if found; otherwise, null.
		/// </returns>
		/// <summary>Searches for the public method with the specified name.</summary>
		public abstract MethodInfo GetMethod (string name);
		
		/// <summary>
		/// Gets the method.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  An System.Reflection.MethodInfo object representing the method that matches the specified requirements, if found; otherwise, null.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the specified method, using the specified binding constraints.</summary>
		public abstract MethodInfo GetMethod (string name, BindingFlags bindingAttr);
		
		/// <summary>
		/// Gets the method.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="types">The types.</param>
		/// <returns>
		///  An System.Reflection.MethodInfo object representing the public method whose parameters match the system.
		/// </returns>
		/// <summary>Searches for the specified public method whose parameters match the specified argument types.</summary>
		public abstract MethodInfo GetMethod (string name, CType [] types);
		
		/// <summary>
		/// Gets the method.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="types">The types.</param>
		/// <param name="modifiers">The modifiers.</param>
		/// <returns>
		///  An System.Reflection.MethodInfo object representing the public method that matches the specified requirements, if found; otherwise, null.
		/// </returns>
		/// <summary>Searches for the specified public method whose parameters match the specified argument types and modifiers.</summary>
		public abstract MethodInfo GetMethod (string name, CType [] types, ParameterModifier [] modifiers);
		
		/// <summary>
		/// Gets the method.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <param name="binder">The binder.</param>
		/// <param name="types">The types.</param>
		/// <param name="modifiers">The modifiers.</param>
		/// <returns>
		///  An System.Reflection.MethodInfo object representing the method that matches the specified requirements, if found; otherwise, null.
		/// </returns>
		/// <summary>
		/// When overridden in a derived class, searches for the specified method whose parameters match the specified argument types and modifiers, using the specified binding constraints.
		/// </summary>
		public abstract MethodInfo GetMethod (string name, BindingFlags bindingAttr, Binder binder, CType [] types, ParameterModifier [] modifiers);
		
		/// <summary>
		/// Gets the method.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <param name="binder">The binder.</param>
		/// <param name="callConvention">The call convention.</param>
		/// <param name="types">The types.</param>
		/// <param name="modifiers">The modifiers.</param>
		/// <returns>
		/// When overridden in a derived class, the System.Reflection.MethodInfo object representing the method that matches the specified requirements, if found; otherwise, null.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the specified method whose parameters match the specified argument types and modifiers, using the specified binding constraints and the specified calling convention.</summary>
		public abstract MethodInfo GetMethod (string name, 
			BindingFlags bindingAttr, Binder binder, CallingConventions callConvention, 
			CType [] types, ParameterModifier [] modifiers); 

		/// <summary>
		/// Gets the methods.
		/// </summary>
		/// <returns>
		///  An array of System.Reflection.MethodInfo objects representing all the public methods defined for the current Type.
		/// </returns>
		/// <summary>Returns all the public methods of the current System.Type.</summary>
		public abstract MethodInfo [] GetMethods ();
		
		/// <summary>
		/// Gets the methods.
		/// </summary>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  An array of System.Reflection.MethodInfo objects representing all the methods defined for the current Type that match the specified binding constraints.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the methods defined for the current Type, using the specified binding constraints.</summary>
		public abstract MethodInfo [] GetMethods (BindingFlags bindingAttr);

		/// <summary>
		/// Gets the nested type.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  A System.Type object representing the nested type that matches the specified requirements, if found; otherwise, null.
		/// </returns>
		/// <summary> Searches for the nested type with the specified name, using the specified binding constraints.</summary>
		public abstract CType GetNestedType (string name, BindingFlags bindingAttr);
		
		/// <summary>
		/// Gets the nested types.
		/// </summary>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  An array of System.Type objects representing all the types nested within the current System.Type that match the specified binding constraints.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the nested types declared or inherited by the current System.Type, using the specified binding constraints.</summary>
		public abstract CType [] GetNestedTypes (BindingFlags bindingAttr);

		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <returns>
		///  An array of PropertyInfo objects representing all public properties of the current Type.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the public properties of the current Type.</summary>
		public abstract PropertyInfo [] GetProperties ();
		
		/// <summary>
		/// Gets the properties.
		/// </summary>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  An array of PropertyInfo objects representing all properties of the current Type that match the specified binding constraints.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the properties of the current Type, using the specified binding constraints.</summary>
		public abstract PropertyInfo [] GetProperties (BindingFlags bindingAttr);

		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>A System.Reflection.PropertyInfo object representing the public property with the specified name, if found; otherwise, null.</returns>
		/// <summary>Searches for the public property with the specified name.</summary>
		public abstract PropertyInfo GetProperty (string name);
		
		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <returns>
		///  A System.Reflection.PropertyInfo object representing the property that matches the specified requirements, if found; otherwise, null.
		/// </returns>
		/// <summary>When overridden in a derived class, searches for the specified property, using the specified binding constraints.</summary>
		public abstract PropertyInfo GetProperty (string name, BindingFlags bindingAttr);
		
		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="returnType">Type of the return.</param>
		/// <returns>
		///  An System.Reflection.PropertyInfo object representing the public property with the specified name, if found; otherwise, null.
		/// </returns>
		/// <summary>Searches for the public property with the specified name and return type.</summary>
		public abstract PropertyInfo GetProperty (string name, CType returnType);
		
		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="returnType">Type of the return.</param>
		/// <param name="types">The types.</param>
		/// <returns>
		///  An object of type PropertyInfo representing the public property that has the specified name.
		/// </returns>
		/// <summary>Searches for the specified public property whose parameters match the specified argument types.</summary>
		public abstract PropertyInfo GetProperty (string name, CType returnType, CType [] types);
		
		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="returnType">Type of the return.</param>
		/// <param name="types">The types.</param>
		/// <param name="modifiers">The modifiers.</param>
		/// <returns>
		///  An object of type PropertyInfo representing the public property with the specified name.
		/// </returns>
		/// <summary>Searches for the specified public property whose parameters match the specified argument types and modifiers.</summary>
		public abstract PropertyInfo GetProperty (string name, 
				CType returnType, CType [] types, ParameterModifier [] modifiers);

		/// <summary>
		/// Gets the property.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="bindingAttr">The binding attr.</param>
		/// <param name="binder">The binder.</param>
		/// <param name="returnType">Type of the return.</param>
		/// <param name="types">The types.</param>
		/// <param name="modifiers">The modifiers.</param>
		/// <returns>An object of type PropertyInfo representing the property that matches the specified requirements, if found; otherwise, null.</returns>
		/// <summary> When overridden in a derived class, searches for the specified property, using the specified binding constraints.</summary>
		public abstract PropertyInfo GetProperty (string name, 
				BindingFlags bindingAttr, Binder binder, CType returnType, CType [] types, ParameterModifier [] modifiers);

		/// <summary>
		/// Determines whether an instance of the specified type can be assigned to the current type.
		/// </summary>
		/// <param name="c">The type to compare with the current type.</param>
		/// <returns>True if c can be assigned to the current type, false otherwise.</returns>
		public abstract bool IsAssignableFrom (CType c);

		/// <summary>
		/// Determines whether the specified object is an instance of the current type.
		/// </summary>
		/// <param name="o">The object to compare with the current type.</param>
		/// <returns>True if o is an instance of the current type, false otherwise.</returns>
		public abstract bool IsInstanceOfType (object o);

		/// <summary>
		/// Determines whether the current type derives from the specified type.
		/// </summary>
		/// <param name="c">The type to compare with the current type.</param>
		/// <returns>True if the current type derives from c, false otherwise.</returns>
		public abstract bool IsSubclassOf (CType c);

		/// <summary>
		/// Substitutes the specified types for the type parameters of the current generic type definition.
		/// </summary>
		/// <param name="typeArguments">The types to substitute for the type parameters.</param>
		/// <returns>A CType representing the constructed type.</returns>
		public abstract CType MakeGenericType (params CType [] typeArguments);

		/// <summary>
		/// Gets the type from CLSID.
		/// </summary>
		/// <param name="clsid">The clsid.</param>
		/// <returns>
		/// A System.Type object representing that COM type, or null if CLSID is not registered.
		/// </returns>
		/// <summary> Gets the type associated with the specified class identifier (CLSID).</summary>
		public static CType GetTypeFromCLSID (Guid clsid) {
			// Asks the runtime for the COM type registered under clsid and wraps the answer
			// through Create, without passing any throwOnError flag.
			return CType.Create<CTypeImpl>(Type.GetTypeFromCLSID(clsid));
		}
		
		/// <summary>
		/// Gets the type from CLSID.
		/// </summary>
		/// <param name="clsid">The clsid.</param>
		/// <param name="throwOnError">if set to <c>true</c> [throw on error].</param>
		/// <returns>
		/// A System.Type object representing that COM type. if false and CLSID is not registered.
		/// </returns>
		/// <summary>Gets the type associated with the specified class identifier (CLSID). If doesn't throw</summary>
		public static CType GetTypeFromCLSID (Guid clsid, bool throwOnError) {
			// throwOnError is passed on unchanged. Because there is no try block, any exception
			// the runtime lookup raises reaches the caller untranslated.
			return CType.Create<CTypeImpl>(Type.GetTypeFromCLSID(clsid, throwOnError));
		}
		
		/// <summary>
		/// Gets the type from handle.
		/// </summary>
		/// <param name="handle">The handle.</param>
		/// <returns>
		/// A System.Type object referred to by the specified handle.
		/// </returns>
		/// <exception cref="TargetInvocationException">
		/// The class initializer is invoked and throws an exception.
		/// </exception>
		/// <summary>
		/// Gets the Type referenced by the specified type handle.
		/// </summary>
		public static CType GetTypeFromHandle (RuntimeTypeHandle handle)
        {
            // This is the only factory with a try block. It covers both the runtime lookup and the
            // wrapping, so a TargetInvocationException from either one is translated.
            try
            {
			    return CType.Create<CTypeImpl>(Type.GetTypeFromHandle(handle));
            }
            catch (System.Reflection.TargetInvocationException ex)
            {
                // System.Reflection is not imported, so this unqualified name resolves to the
                // layer's own exception type. It carries the native message and the native
                // exception's inner exception, not the caught exception itself.
                throw new TargetInvocationException(ex.Message, ex.InnerException);
            }
		}
		
		/// <summary>
		/// Gets the type from program identifier.
		/// </summary>
		/// <param name="progID">The program identifier.</param>
		/// <returns>
		/// A System.Type object representing the type associated with progID, or null if it does not exist or is not registered.
		/// </returns>
		/// <summary>
		/// Gets the Type associated with the specified program identifier (ProgID).
		/// </summary>
		public static CType GetTypeFromProgID (string progID) {
			// Looks the type up by ProgID without a throwOnError flag and wraps the result the
			// same way as the CLSID factories.
			return CType.Create<CTypeImpl>(Type.GetTypeFromProgID(progID));
		}
		
		/// <summary>
		/// Gets the type from program identifier.
		/// </summary>
		/// <param name="progID">The program identifier.</param>
		/// <param name="throwOnError">if set to <c>true</c> [throw on error].</param>
		/// <returns>
		/// A System.Type object representing the type associated with progID. if false and it does not exist or is not registered.
		/// </returns>
		/// <summary>
		/// Gets the type from program identifier.
		/// </summary>
		public static CType GetTypeFromProgID (string progID, bool throwOnError) {
			// throwOnError is passed on unchanged, and any runtime exception propagates
			// untranslated.
			return CType.Create<CTypeImpl>(Type.GetTypeFromProgID(progID, throwOnError));
		}
		
		/// <summary>
		/// Gets the type code.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>
		/// The code of the underlying type.
		/// </returns>
		/// <exception cref="System.ArgumentNullException">
		/// type is a null reference (Nothing in Visual Basic).
		/// </exception>
		/// <summary>Returns the underlying type code of the specified CType.</summary>
		public static TypeCode GetTypeCode (CType type)
        {
			// Checked first so that a null CType raises ArgumentNullException, rather than a
			// NullReferenceException when InnerObject is read.
			if ( type == null )
				throw new ArgumentNullException();

			// Unwraps the type and asks the runtime for its code. A CType made from typeof(int)
			// yields TypeCode.Int32, and an enum type reports the code of its underlying integer
			// type.
			return Type.GetTypeCode(((Type) type.InnerObject));
		}

		#endregion

		/// <summary>
		/// IMPLEMENTATION DETAIL
		/// Wraps the system default binder.
		/// </summary>
		internal class _DefaultBinder : BinderImpl
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="_DefaultBinder"/> class.
			/// </summary>
			/// <param name="val">The val.</param>
			internal _DefaultBinder (System.Reflection.Binder val)
			{
				// Keeps the runtime binder passed in as this wrapper's inner object, the same way
				// the other wrappers keep their native object.
				InnerObject = val;
			}
			
			/// <summary>
			/// IMPLEMENTATION DETAIL
			/// Changing a value to the specified type is not supported.
			/// </summary>
			/// <param name="value">The value.</param>
			/// <param name="type">The type.</param>
			/// <param name="culture">The culture.</param>
			/// <returns></returns>
			public override object ChangeType (object value, CType type, CultureInfo culture) {
				// Always throws NotSupportedException, whatever value, type or culture is passed.
				// Nothing that relies on this binder can convert a value to another type through
				// it.
				throw new NotSupportedException("NotSupported_ChangeType");
			}
		}

        /// <summary>
        /// Built once by the static initializer from the runtime's default binder and handed out by
        /// DefaultBinder. Being private and static, it is the single wrapper shared by all callers.
        /// </summary>
        private static _DefaultBinder _defaultBinder = new _DefaultBinder(Type.DefaultBinder);
	}
}
