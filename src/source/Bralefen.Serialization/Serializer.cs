/*
 * Converts values to and from a binary stream field by field, and Jsonlizable objects to and from
 * UTF-8 JSON. Write and Read dispatch on the type code: primitives go through BinaryWriter and
 * BinaryReader, strings go through the encoding picked by StringType, and everything else goes to
 * WriteObject or ReadObject. Those handle streams, arrays and lists, and hand records to their
 * GetObjectData. Both sides must use the same types, string types and lengths, because the data
 * carries no markers for them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json.Nodes;
using Bralefen.Types;

namespace Bralefen.Serialization
{
	// little-endian; strings and MemoryStreams carry a ushort byte count, lists a ushort item count, arrays none
	public static class Serializer
	{
		/// <summary>
		/// Code page for NARROW strings; changing it affects every later narrow write and read.
		/// </summary>
		public static SerializationStringEncoding stringEncoding = SerializationStringEncoding.BIG5;

		public static void Serialize<T>(Stream stream, T value)
		{
			// The public entry points pass length 0, so strings get a count prefix and arrays are
			// written at their own size.
			Write(stream, value, typeof(T), StringType.NARROW, 0);
		}

		public static void Serialize<T>(Stream stream, T[] values)
		{
			Write(stream, values, typeof(T[]), StringType.NARROW, 0);
		}

		public static void Serialize<T>(Stream stream, List<T> values)
		{
			Write(stream, values, typeof(List<T>), StringType.NARROW, 0);
		}

		public static void Serialize(Stream stream, string value, StringType stringType)
		{
			Write(stream, value, typeof(string), stringType, 0);
		}

		public static void Serialize(Stream stream, string[] values, StringType stringType)
		{
			Write(stream, values, typeof(string[]), stringType, 0);
		}

		public static void Serialize(Stream stream, char[] value, StringType stringType)
		{
			// Raw bytes with no count, so the reader must already know the size.
			byte[] data = GetEncoding(stringType).GetBytes(value);
			stream.Write(data, 0, data.Length);
		}

		public static void Deserialize<T>(Stream stream, ref T value)
		{
			value = (T)Read(stream, value, typeof(T), StringType.NARROW, 0);
		}

		public static void Deserialize<T>(Stream stream, ref T[] values)
		{
			values = (T[])Read(stream, values, typeof(T[]), StringType.NARROW, 0);
		}

		public static void Deserialize<T>(Stream stream, ref List<T> values)
		{
			values = (List<T>)Read(stream, values, typeof(List<T>), StringType.NARROW, 0);
		}

		public static void Deserialize(Stream stream, ref string value, StringType stringType)
		{
			value = (string)Read(stream, value, typeof(string), stringType, 0);
		}

		public static void Deserialize(Stream stream, ref string[] values, StringType stringType)
		{
			values = (string[])Read(stream, values, typeof(string[]), stringType, 0);
		}

		public static void Deserialize(Stream stream, ref char[] value, StringType stringType)
		{
			// Reads as many bytes as the given array has elements, or twice that for WIDE, so
			// value must be allocated first.
			value = GetEncoding(stringType).GetChars(new BinaryReader(stream).ReadBytes((StringType.WIDE == stringType) ? value.Length * 2 : value.Length));
		}

		public static void JSerialize(Stream stream, Jsonlizable value)
		{
			JsonlizationInfo info = new JsonlizationInfo(new JsonObject(), false);
			value.GetObjectData(info);
			// With rootName set, the object is nested under it; for example, rootName "A" gives
			// {"A":{...}}.
			JsonNode root = (null == info.rootName) ? info.node : new JsonObject { [info.rootName] = info.node };
			byte[] data = Encoding.UTF8.GetBytes(root.ToJsonString());
			stream.Write(data, 0, data.Length);
		}

		public static void JDeserialize(Stream stream, ref Jsonlizable value)
		{
			// Reads everything left in the stream, and trims trailing NUL padding before parsing.
			byte[] data = new BinaryReader(stream).ReadBytes((int)(stream.Length - stream.Position));
			JsonNode root = JsonNode.Parse(Encoding.UTF8.GetString(data).TrimEnd('\0'));
			// This pass only learns rootName, since with a null node AddValue sets no member; the
			// data is then read from root[rootName], or from the whole root when that key is
			// absent.
			JsonlizationInfo probe = new JsonlizationInfo(null, true);
			value.GetObjectData(probe);
			value = (Jsonlizable)JsonlizationInfo.FromNode(root[probe.rootName ?? string.Empty] ?? root, value, value.GetType());
		}

		// length: bytes of a fixed-width string, or the count of an array to create
		internal static void Write(Stream stream, object value, Type type, StringType stringType, int length)
		{
			if (null == value)
			{
				// A null string is written as empty, that is a count of 0 with no bytes; other
				// nulls become a new default instance, so a null list writes a count of 0.
				value = (typeof(string) == type) ? string.Empty : Activator.CreateInstance(type);
			}
			BinaryWriter writer = new BinaryWriter(stream);
			// Switches on the runtime type; an enum reports its underlying type's code and is
			// written as that integer.
			switch (Type.GetTypeCode(value.GetType()))
			{
			case TypeCode.Boolean: writer.Write((bool)value); break;
			case TypeCode.SByte: writer.Write(Convert.ToSByte(value)); break;
			case TypeCode.Byte: writer.Write(Convert.ToByte(value)); break;
			case TypeCode.Int16: writer.Write(Convert.ToInt16(value)); break;
			case TypeCode.UInt16: writer.Write(Convert.ToUInt16(value)); break;
			case TypeCode.Int32: writer.Write(Convert.ToInt32(value)); break;
			case TypeCode.UInt32: writer.Write(Convert.ToUInt32(value)); break;
			case TypeCode.Int64: writer.Write(Convert.ToInt64(value)); break;
			case TypeCode.UInt64: writer.Write(Convert.ToUInt64(value)); break;
			case TypeCode.Single: writer.Write((float)value); break;
			case TypeCode.Double: writer.Write((double)value); break;
			case TypeCode.DateTime: writer.Write(CStyleDatetimeConverter.ConvertCShapDatetimeToCStyleTicks((DateTime)value)); break;
			case TypeCode.String:
				byte[] text = GetEncoding(stringType).GetBytes((string)value);
				// A fixed width pads with zeros or truncates to exactly length bytes, with no
				// count; for example, narrow "AB" at length 8 writes 2 bytes and then 6 zeros.
				if (0 < length)
				{
					Array.Resize(ref text, length);
				}
				else
				{
					writer.Write((ushort)text.Length);
				}
				writer.Write(text);
				break;
			default: WriteObject(writer, value, stringType); break;
			}
		}

		internal static object Read(Stream stream, object value, Type type, StringType stringType, int length)
		{
			BinaryReader reader = new BinaryReader(stream);
			object result;
			switch (Type.GetTypeCode(type))
			{
			case TypeCode.Boolean: result = reader.ReadBoolean(); break;
			case TypeCode.SByte: result = reader.ReadSByte(); break;
			case TypeCode.Byte: result = reader.ReadByte(); break;
			case TypeCode.Int16: result = reader.ReadInt16(); break;
			case TypeCode.UInt16: result = reader.ReadUInt16(); break;
			case TypeCode.Int32: result = reader.ReadInt32(); break;
			case TypeCode.UInt32: result = reader.ReadUInt32(); break;
			case TypeCode.Int64: result = reader.ReadInt64(); break;
			case TypeCode.UInt64: result = reader.ReadUInt64(); break;
			case TypeCode.Single: result = reader.ReadSingle(); break;
			case TypeCode.Double: result = reader.ReadDouble(); break;
			// Returns at once: the C-style ticks are read as an Int32 and converted, which skips
			// the enum step below.
			case TypeCode.DateTime: return CStyleDatetimeConverter.ConvertCStyleTicksToCShapDatetime(reader.ReadInt32());
			case TypeCode.String:
				string text = GetEncoding(stringType).GetString(reader.ReadBytes((0 < length) ? length : reader.ReadUInt16()));
				// A fixed-width string is cut at its first NUL, which undoes the zero padding
				// added on write.
				return (0 < length) ? text.Split('\0')[0] : text;
			// A supplied value's own runtime type is used, so a derived instance is filled as
			// itself.
			default: return ReadObject(reader, value, (null == value) ? type : value.GetType(), stringType, length);
			}
			// Reads switch on the declared type, and enums are rebuilt here from their underlying
			// integer.
			return type.IsEnum ? Enum.ToObject(type, result) : result;
		}

		static void WriteObject(BinaryWriter writer, object value, StringType stringType)
		{
			if (value is MemoryStream)
			{
				// A MemoryStream carries a ushort byte count before its bytes, while a byte[] is
				// written bare.
				byte[] data = ((MemoryStream)value).ToArray();
				writer.Write((ushort)data.Length);
				writer.Write(data);
			}
			else if (value is byte[])
			{
				writer.Write((byte[])value);
			}
			else if (value is Array)
			{
				// Arrays are checked before IList, which they also implement, so they get no
				// count; each element is written at length 0.
				foreach (object item in (Array)value)
				{
					Write(writer.BaseStream, item, value.GetType().GetElementType(), stringType, 0);
				}
			}
			else if (value is IList)
			{
				// Lists get a ushort item count first; for example, three ints write 2 + 12 bytes.
				writer.Write((ushort)((IList)value).Count);
				foreach (object item in (IList)value)
				{
					Write(writer.BaseStream, item, value.GetType().GetGenericArguments()[0], stringType, 0);
				}
			}
			else if (value is CustomizeSerializable)
			{
				((CustomizeSerializable)value).Serialize(writer.BaseStream);
			}
			else
			{
				GetObjectData(value, new SerializationInfo(writer.BaseStream, false));
			}
		}

		static object ReadObject(BinaryReader reader, object value, Type type, StringType stringType, int length)
		{
			if (typeof(MemoryStream) == type)
			{
				return new MemoryStream(reader.ReadBytes(reader.ReadUInt16()));
			}
			if (type.IsArray)
			{
				Array array = value as Array;
				// A supplied array is reused when no length is asked for or its size matches;
				// otherwise a new one of that length is made, so with neither an empty array
				// returns and nothing is read.
				if (null == array || (0 < length && array.Length != length))
				{
					array = Array.CreateInstance(type.GetElementType(), length);
				}
				for (int i = 0; i < array.Length; i++)
				{
					// Each element is read in place, so nested records in an existing array are
					// filled rather than replaced.
					array.SetValue(Read(reader.BaseStream, array.GetValue(i), type.GetElementType(), stringType, 0), i);
				}
				return array;
			}
			if (null == value)
			{
				// The true flag lets types whose parameterless constructor is not public be
				// created.
				value = Activator.CreateInstance(type, true);
			}
			if (value is IList)
			{
				IList list = (IList)value;
				// Existing items are dropped, so the list then holds exactly the counted items.
				list.Clear();
				for (int count = reader.ReadUInt16(); 0 < count; count--)
				{
					list.Add(Read(reader.BaseStream, null, type.GetGenericArguments()[0], stringType, 0));
				}
			}
			else if (value is CustomizeSerializable)
			{
				((CustomizeSerializable)value).Deserialize(reader.BaseStream);
			}
			else
			{
				GetObjectData(value, new SerializationInfo(reader.BaseStream, true));
			}
			return value;
		}

		static void GetObjectData(object value, SerializationInfo info)
		{
			// GtSerializable is used when a type implements both interfaces; a type that
			// implements neither fails with an invalid cast.
			if (value is GtSerializable)
			{
				((GtSerializable)value).GetObjectData(info);
			}
			else
			{
				((Serializable)value).GetObjectData(info);
			}
		}

		static Encoding GetEncoding(StringType stringType)
		{
			switch (stringType)
			{
			// WIDE is UTF-16 little-endian, WIDE_UTF8 is UTF-8, and anything else uses the code
			// page in stringEncoding.
			case StringType.WIDE: return Encoding.Unicode;
			case StringType.WIDE_UTF8: return Encoding.UTF8;
			default: return Big5Converter.GetEncoding(stringEncoding);
			}
		}
	}
}
