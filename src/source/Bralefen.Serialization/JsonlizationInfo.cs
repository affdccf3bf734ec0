/*
 * Walks a Jsonlizable's GetObjectData in one of two directions: when writing, AddValue stores each
 * member's current value into node; when reading, it fills each member from node. ToNode and
 * FromNode recurse into nested Jsonlizable objects and lists, and hand every other value to
 * System.Text.Json.
 */
using System;
using System.Collections;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Bralefen.Serialization
{
	// GetObjectData names the members and their keys; the same description writes a JSON object or fills the members from one
	public class JsonlizationInfo
	{
		/// <summary>
		/// True when filling members from node, false when writing them into it.
		/// </summary>
		bool m_reading;

		internal JsonlizationInfo(JsonObject node, bool reading)
		{
			this.node = node;
			m_reading = reading;
		}

		public string rootName { get; set; }

		internal JsonObject node { get; private set; }

		public void AddValue<T>(Expression<Func<T>> member)
		{
			AddValue(member, SerializationInfo.GetMember(member).Member.Name);
		}

		public void AddValue<T>(Expression<Func<T>> member, string key)
		{
			MemberExpression expression = SerializationInfo.GetMember(member);
			object target = SerializationInfo.Evaluate(expression.Expression);
			// The member's current value is read in both directions; when reading, it is passed to
			// FromNode so that a nested object is filled in place.
			object value = SerializationInfo.GetValue(expression, target);
			if (!m_reading)
			{
				node[key] = ToNode(value);
			}
			else if (null != node && null != node[key])
			{
				// Reached only when node and the key both exist; a missing key, or the null node
				// of Serializer.JDeserialize's probe, leaves the member unchanged.
				SerializationInfo.SetValue(expression, target, FromNode(node[key], value, expression.Type));
			}
		}

		internal static JsonNode ToNode(object value)
		{
			if (value is Jsonlizable)
			{
				JsonlizationInfo info = new JsonlizationInfo(new JsonObject(), false);
				((Jsonlizable)value).GetObjectData(info);
				return info.node;
			}
			// Any IList, arrays included, becomes a JSON array built element by element.
			if (value is IList)
			{
				JsonArray array = new JsonArray();
				foreach (object item in (IList)value)
				{
					array.Add(ToNode(item));
				}
				return array;
			}
			return JsonSerializer.SerializeToNode(value);
		}

		internal static object FromNode(JsonNode node, object value, Type type)
		{
			if (node is JsonArray)
			{
				if (type.IsArray)
				{
					JsonArray source = (JsonArray)node;
					Array result = Array.CreateInstance(type.GetElementType(), source.Count);
					for (int i = 0; i < source.Count; i++)
					{
						result.SetValue(FromNode(source[i], null, type.GetElementType()), i);
					}
					return result;
				}
				// A type that is not an array gets a fresh instance of the declared list type, and
				// the list's first generic argument gives the type of its items.
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JsonNode item in (JsonArray)node)
				{
					list.Add(FromNode(item, null, type.GetGenericArguments()[0]));
				}
				return list;
			}
			if (!typeof(Jsonlizable).IsAssignableFrom(type))
			{
				return node.Deserialize(type);
			}
			// An existing instance is filled in place; only a null value gets a new instance.
			if (null == value)
			{
				value = Activator.CreateInstance(type);
			}
			((Jsonlizable)value).GetObjectData(new JsonlizationInfo((JsonObject)node, true));
			return value;
		}
	}
}
