// Stand-in for Unity's script runtime libraries that the decompiled files call: UnityScript.Lang and Boo.Lang(.Runtime).
// Boo.Lang itself holds no type the game uses: the namespace exists through Boo.Lang.Runtime.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace UnityScript.Lang
{
	public static class Extensions
	{
		// UnityScript's array.length.
		public static int get_length(Array a) { return a.Length; }
	}

	public static class UnityRuntimeServices
	{
		// UnityScript's for-in: enumerates an IEnumerable (Transform: its children; Animation: its states) or an enumerator.
		public static IEnumerator GetEnumerator(object obj)
		{
			if (obj == null) return new object[0].GetEnumerator();
			if (obj is IEnumerator e) return e;
			if (obj is IEnumerable en) return en.GetEnumerator();
			throw new InvalidCastException("Cannot enumerate " + obj.GetType());
		}

		// UnityScript writes the loop variable back into an enumerated value-type array here; the callers enumerate
		// Transform and Animation (references), which need nothing written back.
		public static void Update(IEnumerator e, object newValue) { }
	}
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// Boo's dynamic conversion: the value if already of the type, numeric conversion, a user conversion operator,
		// else the value unchanged (the caller's cast then fails, as in Boo).
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible && (toType.IsPrimitive || toType == typeof(decimal))) return Convert.ChangeType(value, toType);
			MethodInfo op = value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(toType.GetMethods(BindingFlags.Public | BindingFlags.Static))
				.FirstOrDefault(m => (m.Name == "op_Implicit" || m.Name == "op_Explicit") && m.ReturnType == toType
					&& m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
			return op != null ? op.Invoke(null, new[] { value }) : value;
		}

		public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
	}
}
