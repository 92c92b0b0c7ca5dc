/*
 * Value-type wrapper around a runtime System.Reflection.ParameterModifier. Its indexer reads and
 * writes the per-parameter flags that mark which arguments are passed by reference.
 */
using System;
using System.Reflection;

using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronIO;
using Crestron.SimplSharp.Reflection;

namespace Crestron.SimplSharp.Reflection
{
	public struct ParameterModifier
	{
		internal System.Reflection.ParameterModifier _ParameterModifier;

		internal ParameterModifier (System.Reflection.ParameterModifier val)
		{
			_ParameterModifier = val;
		}

		public ParameterModifier (Int32 parameterCount)
		{
			// The runtime constructor rejects a count of zero or less with ArgumentException.
			_ParameterModifier = new System.Reflection.ParameterModifier(parameterCount);
		}

		public bool this [int index]
		{
			get { return _ParameterModifier[index]; }
			set { _ParameterModifier[index] = value; }
		}

		public override bool Equals(Object o)
		{
			return o is ParameterModifier && _ParameterModifier.Equals(((ParameterModifier)o)._ParameterModifier);
		}
		public override int GetHashCode()
		{ return _ParameterModifier.GetHashCode(); }
	}
}
