/*
 * Each check calls its delegate once and, on failure, throws InvalidOperationException named after
 * itself, such as "Assert.IsNull failed"; InvalidArgument always throws.
 */
using System;

namespace Ishtar
{
	public static class Assert
	{
		public static void IsTrue(Func<bool> condition)
		{
			if (!condition())
			{
				Fail("IsTrue");
			}
		}

		public static void IsNotNull<T>(Func<T> value)
		{
			if (null == value())
			{
				Fail("IsNotNull");
			}
		}

		public static void IsNull<T>(Func<T> value)
		{
			if (null != value())
			{
				Fail("IsNull");
			}
		}

		public static void InvalidArgument()
		{
			Fail("InvalidArgument");
		}

		static void Fail(string name)
		{
			throw new InvalidOperationException("Assert." + name + " failed");
		}
	}
}
