/*
 * Turns a lambda such as () => count into reflection: the member it names, the object that owns
 * it, and that member's current value. One instance is bound to one stream and one direction.
 * Writing hands the value to Serializer.Write. Reading hands it to Serializer.Read and stores
 * whatever comes back.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;

namespace Bralefen.Serialization
{
	// GetObjectData names the members in wire order; the same description writes them or, reading, sets them
	public class SerializationInfo
	{
		Stream m_stream;
		bool m_reading;

		internal SerializationInfo(Stream stream, bool reading)
		{
			m_stream = stream;
			m_reading = reading;
		}

		/// <summary>
		/// These overloads default to NARROW strings and a length of 0; the count overload passes
		/// its count as the length.
		/// </summary>
		public void AddValue<T>(Expression<Func<T>> member)
		{
			AddValue(member, StringType.NARROW, 0);
		}

		public void AddValue<T>(Expression<Func<T>> member, int count)
		{
			AddValue(member, StringType.NARROW, count);
		}

		public void AddValue<T>(Expression<Func<T>> member, StringType stringType)
		{
			AddValue(member, stringType, 0);
		}

		public void AddValue<T>(Expression<Func<T>> member, StringType stringType, int length)
		{
			// The lambda body must be a member access, possibly inside a conversion; any other
			// body makes GetMember's cast throw.
			MemberExpression expression = GetMember(member);
			// For () => count the owner expression is a constant holding this, so target is the
			// current object; a static member has no owner, so target is null.
			object target = Evaluate(expression.Expression);
			object value = GetValue(expression, target);
			if (m_reading)
			{
				// Read also receives the current value and the member's type; whatever it returns
				// replaces the member.
				SetValue(expression, target, Serializer.Read(m_stream, value, expression.Type, stringType, length));
			}
			else
			{
				Serializer.Write(m_stream, value, expression.Type, stringType, length);
			}
		}

		internal static MemberExpression GetMember(LambdaExpression member)
		{
			Expression body = member.Body;
			// When the compiler wrapped the member in a conversion, the operand is the member
			// itself.
			return (MemberExpression)((body is UnaryExpression) ? ((UnaryExpression)body).Operand : body);
		}

		internal static object Evaluate(Expression expression)
		{
			if (expression is ConstantExpression)
			{
				return ((ConstantExpression)expression).Value;
			}
			MemberExpression member = expression as MemberExpression;
			// Walks nested accesses recursively: for a.b as owner, it evaluates a, then reads b on
			// it. Any other expression kind yields null.
			return (null == member) ? null : GetValue(member, Evaluate(member.Expression));
		}

		internal static object GetValue(MemberExpression member, object target)
		{
			FieldInfo field = member.Member as FieldInfo;
			// A member that is not a field is taken to be a property.
			return (null != field) ? field.GetValue(target) : ((PropertyInfo)member.Member).GetValue(target);
		}

		internal static void SetValue(MemberExpression member, object target, object value)
		{
			FieldInfo field = member.Member as FieldInfo;
			PropertyInfo property = member.Member as PropertyInfo;
			if (null != field)
			{
				field.SetValue(target, value);
			}
			else if (property.CanWrite)
			{
				property.SetValue(target, value);
			}
		}
	}
}
