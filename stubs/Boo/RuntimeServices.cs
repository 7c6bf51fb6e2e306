// Stand-in for Boo.Lang.Runtime.RuntimeServices, which the decompiled UnityScript calls for dynamic operators (the runtime is not here).
using System;
using System.Globalization;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		// UnityScript's + with a string on one side: the other side as text, null as "".
		public static string op_Addition(string lhs, string rhs) { return string.Concat(lhs, rhs); }
		public static string op_Addition(string lhs, object rhs) { return string.Concat(lhs, Text(rhs)); }
		public static string op_Addition(object lhs, string rhs) { return string.Concat(Text(lhs), rhs); }

		static string Text(object value) { return Convert.ToString(value, CultureInfo.InvariantCulture); }

		// null stays null, a value of the type is returned as it is, numbers convert (strings are parsed),
		// else a conversion operator of either type; with none the value is returned and the caller's cast fails.
		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (IsNumeric(toType))
			{
				var s = value as string;
				if (s != null) return ParseNumber(s, toType);
				if (IsNumeric(value.GetType())) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
			}
			MethodInfo op = FindConversion(value.GetType(), toType);
			if (op != null) return op.Invoke(null, new[] { value });
			return value;
		}

		static object ParseNumber(string s, Type toType)
		{
			if (toType == typeof(float) || toType == typeof(double) || toType == typeof(decimal))
				return Convert.ChangeType(double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), toType, CultureInfo.InvariantCulture);
			return Convert.ChangeType(long.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture), toType, CultureInfo.InvariantCulture);
		}

		static MethodInfo FindConversion(Type from, Type to)
		{
			foreach (Type owner in new[] { from, to })
				foreach (MethodInfo m in owner.GetMethods(BindingFlags.Public | BindingFlags.Static))
				{
					if (m.Name != "op_Implicit" && m.Name != "op_Explicit") continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(from) && to.IsAssignableFrom(m.ReturnType)) return m;
				}
			return null;
		}

		static bool IsNumeric(Type t)
		{
			switch (Type.GetTypeCode(t))
			{
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
				case TypeCode.Single:
				case TypeCode.Double:
				case TypeCode.Decimal:
					return !t.IsEnum;
				default:
					return false;
			}
		}
	}
}
