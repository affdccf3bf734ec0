/*
 * One recursive comparison; the first case below that matches decides the result.
 */
using System.Collections;
using System.Linq;

namespace Ishtar
{
	public static class Verifyer
	{
		// equal by value: lists item by item, objects property by property
		public static bool TestEqual(object a, object b)
		{
			// With a null or differing types, == compares references: two nulls are equal,
			// anything else is not.
			if (null == a || null == b || a.GetType() != b.GetType())
			{
				return a == b;
			}
			if (a.Equals(b) || a.GetType().IsPrimitive || a.GetType().IsEnum || a is string)
			{
				return a.Equals(b);
			}
			if (a is IEnumerable)
			{
				object[] x = ((IEnumerable)a).Cast<object>().ToArray();
				object[] y = ((IEnumerable)b).Cast<object>().ToArray();
				return x.Length == y.Length && x.Zip(y, TestEqual).All(equal => equal);
			}
			// Each public property without index parameters is compared recursively; an object
			// with none compares equal.
			return a.GetType().GetProperties().Where(p => 0 == p.GetIndexParameters().Length).All(p => TestEqual(p.GetValue(a), p.GetValue(b)));
		}
	}
}
