/*
 * Gives the layer's custom attributes a common base class, and provides static helpers that read
 * attributes from the layer's wrapped assemblies, members, modules and parameters. Each static
 * lookup first rejects a null element or a null attribute type. It then unwraps both arguments to
 * their native reflection objects: the element through _Assembly, _Module, _ParameterInfo or
 * InnerObject, and the CType through InnerObject. It calls the matching System.Attribute overload
 * and returns the native Attribute or Attribute[] as is. Only the single-result lookups turn the
 * runtime's ambiguous-match error into the layer's exception. Instance equality runs from ==
 * through Equals to the base Attribute comparison, and Match reuses it.
 */
using System;

namespace Crestron.SimplSharp.Reflection
{

	/// <summary>The base class for custom attributes.</summary>
	public abstract class  CAttribute : Attribute
	{
		/// <summary>
		/// Protected, so only derived attribute classes can be created. The base holds no state of
		/// its own, so there is nothing to set up here.
		/// </summary>
		protected CAttribute()
		{
		}

		/// <summary>
		/// Checks two CAttributes for being equal
		/// </summary>
		/// <param name="a">Attribute a</param>
		/// <param name="b">Attribute b</param>
		/// <returns>
		/// True if the 2 CAttribute instances are equal, false otherwise
		/// </returns>
		/// <remarks><para>Support for null</para></remarks>
		public static bool operator == (CAttribute a, CAttribute b)
		{
			// The reference check comes first. It answers true when both operands are null or both
			// are the same instance, without ever calling Equals.
			if ( object.ReferenceEquals (a, b) )
				return true;

			// Casting to object makes these null tests plain reference comparisons. Comparing the
			// CAttribute operands directly would call this operator again and recurse without end.
			// Here at most one side can be null, and that means unequal.
			if ((object)a == null || (object)b == null )
				return false;

			// Both operands are non-null, so the decision goes to the virtual Equals. A derived
			// class that overrides Equals therefore also changes what == and != report.
			return a.Equals(b);
		}
	
		/// <summary>
		/// Checks two CAttributes for being different
		/// </summary>
		/// <param name="a">Attribute a</param>
		/// <param name="b">Attribute b</param>
		/// <returns>
		/// True if the 2 CAttribute instances are different, false if they're equal
		/// </returns>
		/// <remarks><para>Support for null</para></remarks>
		public static bool operator != (CAttribute a, CAttribute b)
		{
			// Defined as the negation of ==, so the two operators can never disagree, including
			// for nulls. For example, null != null gives false because null == null gives true.
			return !(a == b);
		}

		/// <summary>
		/// Returns a custom attribute identified by CType.
		/// </summary>
		/// <param name="element">The Assembly to search.</param>
		/// <param name="attributeType">The Type of the custom attribute to search for.</param>
		/// <returns>
		/// A custom attribute that matches T, or a null reference (Nothing in Visual Basic) if no such attribute exists.
		/// </returns>
		/// <exception cref="AmbiguousMatchException">
		/// More than one of the requested attribute was found.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		///The Assembly that this method was called on is null
		///-or-
		/// The attributeType parameter is null.
		/// </exception>
		public static Attribute GetCustomAttribute(Assembly element, CType attributeType)
		{
			// Checked before unwrapping. Reading element._Assembly on a null reference would
			// otherwise fail with a NullReferenceException instead of the ArgumentNullException
			// callers are promised.
			if (element == null)
				throw new ArgumentNullException();

			// attributeType is validated as well, because its InnerObject is read and cast to
			// System.Type in the call below.
			if (attributeType == null)
				throw new ArgumentNullException();

			// Only System.Reflection.AmbiguousMatchException is intercepted here. Any other
			// exception raised by the runtime lookup reaches the caller unchanged.
			try 
			{
				// Unwraps to the native assembly and the native System.Type. When no matching
				// attribute is present, the runtime call yields null and that null is returned as
				// is.
				return Attribute.GetCustomAttribute( element._Assembly, (Type)attributeType.InnerObject);
			}
			catch (System.Reflection.AmbiguousMatchException ex)
			{
				// The layer's exception is built from the native message and from the native
				// exception's own inner exception. A caller catching the layer's type sees the
				// same text, but not the native exception object or its stack trace.
				throw new Crestron.SimplSharp.Reflection.AmbiguousMatchException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Returns a custom attribute identified by CType.
		/// </summary>
		/// <param name="element">The MemberInfo to search.</param>
		/// <param name="attributeType">The Type of the custom attribute to search for.</param>
		/// <returns>
		///  A custom attribute that matches T, or a null reference (Nothing in Visual Basic) if no such attribute exists.
		/// </returns>
		/// <exception cref="AmbiguousMatchException">
		/// More than one of the requested attribute was found.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// The MemberInfo that this method was called on is null
		///-or-
		/// The attributeType parameter is null.
		/// </exception>
		public static Attribute GetCustomAttribute(MemberInfo element, CType attributeType)
		{
			// Same order as the Assembly overload: both arguments are checked before either one is
			// unwrapped.
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			try 
			{
				// The member wrapper's native object is read from InnerObject and cast to
				// System.Reflection.MemberInfo. If InnerObject held another kind of object, the
				// cast would throw InvalidCastException, which the catch below does not handle.
				return Attribute.GetCustomAttribute( (System.Reflection.MemberInfo )element.InnerObject, (Type)attributeType.InnerObject);			
			}
			catch (System.Reflection.AmbiguousMatchException ex)
			{
				// Translated the same way as in the other single-result overloads, so callers
				// catch one exception type whatever kind of element they pass.
				throw new Crestron.SimplSharp.Reflection.AmbiguousMatchException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Returns a custom attribute identified by CType.
		/// </summary>
		/// <param name="element">The Module to search.</param>
		/// <param name="attributeType">The Type of the custom attribute to search for.</param>
		/// <returns>
		///  A custom attribute that matches T, or a null reference (Nothing in Visual Basic) if no such attribute exists.
		/// </returns>
		/// <exception cref="AmbiguousMatchException">
		/// More than one of the requested attribute was found.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// The Module that this method was called on is null
		///-or-
		/// The attributeType parameter is null.
		/// </exception>
		public static Attribute GetCustomAttribute(Module element, CType attributeType)
		{
			// A null Module wrapper is rejected before its _Module field is read.
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			try 
			{
				// _Module is the native module held by the wrapper. The attribute type is
				// unwrapped through InnerObject as in every other overload.
				return Attribute.GetCustomAttribute( element._Module, (Type)attributeType.InnerObject);	
			}
			catch (System.Reflection.AmbiguousMatchException ex)
			{
				// Same translation as the Assembly and MemberInfo overloads: native message and
				// native inner exception, wrapped in the layer's type.
				throw new Crestron.SimplSharp.Reflection.AmbiguousMatchException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Returns a custom attribute identified by CType.
		/// </summary>
		/// <param name="element">The ParameterInfo to search.</param>
		/// <param name="attributeType">The Type of the custom attribute to search for.</param>
		/// <returns>
		/// A custom attribute that matches T, or a null reference (Nothing in Visual Basic) if no such attribute exists.
		/// </returns>
		/// <exception cref="AmbiguousMatchException">
		/// More than one of the requested attribute was found.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// The ParameterInfo that this method was called on is null
		///-or-
		/// The attributeType parameter is null.
		/// </exception>
		public static Attribute GetCustomAttribute(ParameterInfo element, CType attributeType)
		{
			// A null ParameterInfo wrapper is rejected before its _ParameterInfo field is read.
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			try 
			{
				// _ParameterInfo is the native parameter held by the wrapper. The runtime searches
				// the attributes applied to that single parameter.
				return Attribute.GetCustomAttribute( element._ParameterInfo, (Type)attributeType.InnerObject);	
			}
			catch (System.Reflection.AmbiguousMatchException ex)
			{
				// Same translation into the layer's AmbiguousMatchException as in the other
				// single-result lookups.
				throw new Crestron.SimplSharp.Reflection.AmbiguousMatchException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Returns a custom attribute identified by CType, and optionally searches the assembly's ancestors.
		/// </summary>
		/// <param name="element">The Assembly to search.</param>
		/// <param name="attributeType">The Type of the custom attribute to search for.</param>
		/// <param name="inherit">Controls whether inherited custom attributes are searched; specify true to search inherited custom attributes.</param>
		/// <returns>
		/// A custom attribute that matches T, or a null reference (Nothing in Visual Basic) if no such attribute exists.
		/// </returns>
		/// <exception cref="AmbiguousMatchException">
		/// More than one of the requested attribute was found.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		///The Assembly that this method was called on is null
		///-or-
		/// The attributeType parameter is null.
		/// </exception>
		public static Attribute GetCustomAttribute(Assembly element, CType attributeType, bool inherit)
		{
			// This overload only adds the inherit flag. The null checks and their order are the
			// same as in the two-argument version.
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			try 
			{
				// inherit is passed on unchanged. How it applies to an assembly is decided by the
				// runtime overload, not here.
				return Attribute.GetCustomAttribute( element._Assembly, (Type)attributeType.InnerObject, inherit);
			}
			catch (System.Reflection.AmbiguousMatchException ex)
			{
				throw new Crestron.SimplSharp.Reflection.AmbiguousMatchException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Returns a custom attribute identified by CType, and optionally searches the MemberInfo's ancestors.
		/// </summary>
		/// <param name="element">The MemberInfo to search.</param>
		/// <param name="attributeType">The Type of the custom attribute to search for.</param>
		/// <param name="inherit">Controls whether inherited custom attributes are searched; specify true to search inherited custom attributes.</param>
		/// <returns>
		/// A custom attribute that matches T, or a null reference (Nothing in Visual Basic) if no such attribute exists.
		/// </returns>
		/// <exception cref="AmbiguousMatchException">
		/// More than one of the requested attribute was found.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// The MemberInfo that this method was called on is null
		///-or-
		/// The attributeType parameter is null.
		/// </exception>
		public static Attribute GetCustomAttribute(MemberInfo element, CType attributeType, bool inherit)
		{
			// Same null checks as the two-argument MemberInfo overload, made before InnerObject is
			// read.
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			try 
			{
				// For members, inherit set to true lets the runtime also consider inheritable
				// attributes declared on the base-class members that this member overrides or
				// hides.
				return Attribute.GetCustomAttribute( (System.Reflection.MemberInfo )element.InnerObject, (Type)attributeType.InnerObject, inherit );
			}
			catch (System.Reflection.AmbiguousMatchException ex)
			{
				// Ambiguity is reported the same way whether or not inherit was set.
				throw new Crestron.SimplSharp.Reflection.AmbiguousMatchException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Returns a custom attribute identified by CType, and optionally searches the module's ancestors.
		/// </summary>
		/// <param name="element">The Module to search.</param>
		/// <param name="attributeType">The Type of the custom attribute to search for.</param>
		/// <param name="inherit">Controls whether inherited custom attributes are searched; specify true to search inherited custom attributes.</param>
		/// <returns>
		/// A custom attribute that matches T, or a null reference (Nothing in Visual Basic) if no such attribute exists.
		/// </returns>
		/// <exception cref="AmbiguousMatchException">
		/// More than one of the requested attribute was found.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// The Module that this method was called on is null
		///-or-
		/// The attributeType parameter is null.
		/// </exception>
		public static Attribute GetCustomAttribute(Module element, CType attributeType, bool inherit)
		{
			// Same null checks as the two-argument Module overload.
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			try 
			{
				// inherit is passed on unchanged to the runtime's module overload.
				return Attribute.GetCustomAttribute( element._Module, (Type)attributeType.InnerObject, inherit);	
			}
			catch (System.Reflection.AmbiguousMatchException ex)
			{
				throw new Crestron.SimplSharp.Reflection.AmbiguousMatchException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Returns a custom attribute identified by CType, and optionally searches the ParameterInfo's ancestors.
		/// </summary>
		/// <param name="element">The ParameterInfo to search.</param>
		/// <param name="attributeType">The Type of the custom attribute to search for.</param>
		/// <param name="inherit">Controls whether inherited custom attributes are searched; specify true to search inherited custom attributes.</param>
		/// <returns>
		/// A custom attribute that matches T, or a null reference (Nothing in Visual Basic) if no such attribute exists.
		/// </returns>
		/// <exception cref="AmbiguousMatchException">
		/// More than one of the requested attribute was found.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// The ParameterInfo that this method was called on is null
		///-or-
		/// The attributeType parameter is null.
		/// </exception>
		public static Attribute GetCustomAttribute(ParameterInfo element, CType attributeType, bool inherit)
		{
			// Same null checks as the two-argument ParameterInfo overload.
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			try 
			{
				// inherit is passed on unchanged to the runtime's parameter overload.
				return Attribute.GetCustomAttribute( element._ParameterInfo, (Type)attributeType.InnerObject, inherit);	
			}
			catch (System.Reflection.AmbiguousMatchException ex)
			{
				throw new Crestron.SimplSharp.Reflection.AmbiguousMatchException(ex.Message, ex.InnerException);
			}
		}

		/// <summary>
		/// Returns every custom attribute on the assembly as the runtime's own Attribute array.
		/// There is no type filter, so no single attribute has to be chosen and no exception
		/// translation is needed.
		/// </summary>
		public static Attribute[] GetCustomAttributes(Assembly element)
		{
			if (element == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes(element._Assembly);
		}
		
		/// <summary>
		/// The multi-result lookups check and unwrap arguments the same way as the single-result
		/// ones, but they have no try block.
		/// </summary>
		public static Attribute[] GetCustomAttributes(MemberInfo element)
		{
			if (element == null)
				throw new ArgumentNullException();

			// Unwraps through InnerObject, as the single-result MemberInfo overloads do.
			return Attribute.GetCustomAttributes((System.Reflection.MemberInfo )element.InnerObject);
		}
		
		/// <summary>
		/// A null module is rejected before _Module is read.
		/// </summary>
		public static Attribute[] GetCustomAttributes(Module element)
		{
			if (element == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes(element._Module);
		}

		/// <summary>
		/// A null parameter is rejected before _ParameterInfo is read.
		/// </summary>
		public static Attribute[] GetCustomAttributes(ParameterInfo element)
		{
			if (element == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes(element._ParameterInfo);
		}
		
		
		/// <summary>
		/// Takes only the inherit flag, so the result covers attributes of every type.
		/// </summary>
		public static Attribute[] GetCustomAttributes(Assembly element, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes(element._Assembly, inherit);
		}
		
		/// <summary>
		/// The result holds only attributes of attributeType or types derived from it. When there
		/// are none, it is an empty array rather than null.
		/// </summary>
		public static Attribute[] GetCustomAttributes(Assembly element, CType attributeType)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();
			
			return Attribute.GetCustomAttributes(element._Assembly, (Type)attributeType.InnerObject);
		}

		/// <summary>
		/// Unfiltered member lookup; inherit controls whether attributes from base members are
		/// included.
		/// </summary>
		public static Attribute[] GetCustomAttributes(MemberInfo element, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes((System.Reflection.MemberInfo )element.InnerObject, inherit);
		}
		
		/// <summary>
		/// This overload names its filter parameter type rather than attributeType, and checks it
		/// for null the same way.
		/// </summary>
		public static Attribute[] GetCustomAttributes(MemberInfo element, CType type)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (type == null)
				throw new ArgumentNullException();
			
			return Attribute.GetCustomAttributes((System.Reflection.MemberInfo )element.InnerObject, (Type)type.InnerObject);
		}
		
		/// <summary>
		/// Unfiltered module lookup with the inherit flag passed on.
		/// </summary>
		public static Attribute[] GetCustomAttributes(Module element, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes(element._Module, inherit);			
		}
		
		/// <summary>
		/// Filtered module lookup. An empty array means no attribute of that type was found.
		/// </summary>
		public static Attribute[] GetCustomAttributes(Module element, CType attributeType)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();
			
			return Attribute.GetCustomAttributes(element._Module, (Type)attributeType.InnerObject);			
		}
		
		/// <summary>
		/// Unfiltered parameter lookup with the inherit flag passed on.
		/// </summary>
		public static Attribute[] GetCustomAttributes(ParameterInfo element, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes(element._ParameterInfo, inherit);
		}
		
		/// <summary>
		/// Filtered parameter lookup. Both arguments are checked before either is unwrapped.
		/// </summary>
		public static Attribute[] GetCustomAttributes(ParameterInfo element, CType attributeType)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();
			
			return Attribute.GetCustomAttributes(element._ParameterInfo, (Type)attributeType.InnerObject);
		}
		
		/// <summary>
		/// Combines the type filter with the inherit flag. Both arguments are still checked before
		/// unwrapping.
		/// </summary>
		public static Attribute[] GetCustomAttributes(Assembly element, CType attributeType, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();
			
			return Attribute.GetCustomAttributes(element._Assembly, (Type)attributeType.InnerObject, inherit);
		}
		
		/// <summary>
		/// Member version of the filtered, inherit-aware lookup; the filter parameter is again
		/// named type.
		/// </summary>
		public static Attribute[] GetCustomAttributes(MemberInfo element, CType type, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (type == null)
				throw new ArgumentNullException();
			
			return Attribute.GetCustomAttributes((System.Reflection.MemberInfo )element.InnerObject, (Type)type.InnerObject, inherit);
		}
		
		/// <summary>
		/// Module version of the filtered, inherit-aware lookup.
		/// </summary>
		public static Attribute[] GetCustomAttributes(Module element, CType attributeType, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes(element._Module, (Type)attributeType.InnerObject, inherit);			
		}

		/// <summary>
		/// Parameter version of the filtered, inherit-aware lookup.
		/// </summary>
		public static Attribute[] GetCustomAttributes(ParameterInfo element, CType attributeType, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			return Attribute.GetCustomAttributes(element._ParameterInfo, (Type)attributeType.InnerObject, inherit);
		}

		/// <summary>
		/// Rejects anything that is not an Attribute, including null, before the base comparison
		/// runs.
		/// </summary>
		public override bool Equals(object o)
		{
			Attribute me = o as Attribute;
			
			if ( me == null )
				return false;			
			
			// The original argument o is passed to System.Attribute.Equals, which makes the actual
			// comparison.
			return base.Equals(o);
		}
		
		/// <summary>
		/// Kept on the base implementation so that hash codes follow the same base logic that
		/// Equals defers to.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		
		/// <summary>
		/// Answers only whether such an attribute is present, so it never has to pick a single
		/// attribute and needs no exception translation. Null arguments still raise
		/// ArgumentNullException before any unwrapping.
		/// </summary>
		public static bool IsDefined(Assembly element, CType attributeType)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			return Attribute.IsDefined(element._Assembly, (Type)attributeType.InnerObject);
		}
		
		/// <summary>
		/// Member version; the native member comes from InnerObject as in the lookups above.
		/// </summary>
		public static bool IsDefined(MemberInfo element, CType attributeType)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			return Attribute.IsDefined( (System.Reflection.MemberInfo )element.InnerObject, (Type)attributeType.InnerObject);
		}

		/// <summary>
		/// Module version; the native module comes from _Module.
		/// </summary>
		public static bool IsDefined(Module element, CType attributeType)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			return Attribute.IsDefined(element._Module, (Type)attributeType.InnerObject);
		}

		/// <summary>
		/// Parameter version; the native parameter comes from _ParameterInfo.
		/// </summary>
		public static bool IsDefined(ParameterInfo element, CType attributeType)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();
			
			return Attribute.IsDefined(element._ParameterInfo, (Type)attributeType.InnerObject);
		}
		
		/// <summary>
		/// Adds the inherit flag, which is passed on unchanged to the runtime check.
		/// </summary>
		public static bool IsDefined(Assembly element, CType attributeType, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();
			
			return Attribute.IsDefined(element._Assembly, (Type)attributeType.InnerObject, inherit);
		}
		
		/// <summary>
		/// Member version with inherit. With true, the runtime can also find inheritable attributes
		/// on base members.
		/// </summary>
		public static bool IsDefined(MemberInfo element, CType attributeType, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			return Attribute.IsDefined((System.Reflection.MemberInfo )element.InnerObject, (Type)attributeType.InnerObject, inherit);
		}
		
		/// <summary>
		/// Module version with inherit passed on unchanged.
		/// </summary>
		public static bool IsDefined(Module element, CType attributeType, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			return Attribute.IsDefined(element._Module, (Type)attributeType.InnerObject, inherit);
		}
		
		/// <summary>
		/// Parameter version with inherit passed on unchanged.
		/// </summary>
		public static bool IsDefined(ParameterInfo element, CType attributeType, bool inherit)
		{
			if (element == null)
				throw new ArgumentNullException();

			if (attributeType == null)
				throw new ArgumentNullException();

			return Attribute.IsDefined(element._ParameterInfo, (Type)attributeType.InnerObject, inherit);
		}

		/// <summary>
		/// When implemented in a derived class, indicates whether this instance matches the specified object
		/// </summary>
		/// <param name="obj">An object to test for equality with the current instance</param>
		/// <returns>
		/// True if the specified object is equal to the current instance, false otherwise
		/// </returns>
		public virtual bool Match(object obj)
		{
			// Goes through the virtual Equals, so by default Match means equality. A derived
			// attribute can override Match for looser matching without changing Equals or the ==
			// operator.
			return this.Equals(obj);
		}
	}
}
