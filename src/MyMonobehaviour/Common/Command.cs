/*
 * Holds one network message: a one-byte type plus a payload written into a fixed buffer through a
 * MemoryStream and read back through the same stream, so reads must follow the order of the
 * writes. Each write serializes at the stream's current position and sets contentLength to that
 * position. Serialize emits the type, the length and the first contentLength bytes; Deserialize
 * refills the buffer and rewinds so reads start at the payload's beginning. Clone round-trips
 * through these two.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bralefen.Serialization;

namespace Bralefen.Common
{
	/// <summary>
	/// 通信で送受信するデータの内容
	/// 基本ルールは、書き込み側と読み込み側でWrite/Readの順番を合わせること
	/// </summary>
	public class Command : CustomizeSerializable
	{
		/// <summary>
		/// A MemoryStream over a fixed array cannot grow, so writing past this many bytes throws
		/// NotSupportedException instead of resizing the buffer.
		/// </summary>
		public const ushort MAX_CONTENT_LENGTH = 2056;

		/// <summary>
		/// Shared cursor for writing and reading: after writes it sits at the end of the payload,
		/// so ResetContentPosition must be called before reading back a locally built command.
		/// </summary>
		private MemoryStream m_stream;

		public Command()
			: this((byte)0)
		{
		}
		
		public Command(byte type)
		{
			this.type = type;
			this.contentLength = 0;
			this.contentData = new byte[MAX_CONTENT_LENGTH];
			// Wrapping contentData ties the stream to the buffer, so bytes written through
			// m_stream are exactly what Serialize sends.
			this.m_stream = new MemoryStream(this.contentData);
		}

		public Command( byte type, object value )
			: this( type )
		{
			WriteContent(value);
		}
		
		public Command( byte type, string value, StringType stringType )
			: this( type )
		{
			this.WriteString( value, stringType );
		}
		
		public Command( byte type, byte[] data )
			: this( type )
		{
			this.WriteArray<byte>( data );
		}

		/// <summary>
		/// The copy goes through the wire format, so only the first contentLength bytes carry over
		/// and the clone's read position starts at zero, whatever this command's position is.
		/// </summary>
		public Command Clone()
		{
			MemoryStream tmpStream = new MemoryStream();
			
			Serialize( tmpStream );
			// Rewind so Deserialize reads the bytes just written.
			tmpStream.Position = 0;

			Command cmd = new Command();

			cmd.Deserialize( tmpStream );
			
			return cmd;
		}

		public void Serialize( Stream stream )
		{
			BinaryWriter writer = new BinaryWriter( stream );
			
			writer.Write( this.type );
			writer.Write( this.contentLength );
			// Only the used prefix is sent: with contentLength 4 the output is 1 type byte + 2
			// length bytes + 4 payload bytes = 7 bytes.
			writer.Write( this.contentData, 0, this.contentLength );
		}

		public void Deserialize( Stream stream )
		{
			BinaryReader reader = new BinaryReader( stream );
			
			byte readType = reader.ReadByte();
			ushort readLength = reader.ReadUInt16();

			// The check runs before any field is assigned, so a rejected length leaves type and
			// contentLength as they were.
			if( readLength > this.contentData.Length )
			{
				throw new InvalidDataException( string.Format( "Content length {0} exceeds maximum {1}", readLength, this.contentData.Length ) );
			}

			this.type = readType;
			this.contentLength = readLength;
			reader.Read( this.contentData, 0, this.contentLength );

			// Rewind so the following Read calls start at the payload's first byte.
			ResetContentPosition();
		}
		
		public void WriteInt32( int value )
		{
			WriteContent(value);
		}
		
		public void WriteInt16( short value )
		{
			WriteContent(value);
		}
		
		public void WriteInt8( sbyte value )
		{
			WriteContent(value);
		}
		
		public void WriteUint32( uint value )
		{
			WriteContent(value);
		}
		
		public void WriteUint16( ushort value )
		{
			WriteContent(value);
		}
		
		public void WriteUint8( byte value )
		{
			WriteContent(value);
		}
		
		public void WriteFloat( float value )
		{
			WriteContent(value);
		}
		
		public void WriteDouble( double value )
		{
			WriteContent(value);
		}
		
		public void WriteBoolean( bool value )
		{
			WriteContent(value);
		}
		
		public void WriteString( string value, StringType stringType )
		{
			Serializer.Serialize( this.m_stream, value, stringType );
			// The length is the stream position, not a running total: a write made after
			// ResetContentPosition or OffsetPosition sets it to wherever that write ends, which
			// can make it shorter.
			this.contentLength = ( ushort )this.m_stream.Position;
		}
		
		/// <summary>
		/// CustomizeSerializableを継承した型向け
		/// </summary>
		/// <param name="value"></param>
		public void WriteObject<T>( T value )
		{
			WriteContent( value );
		}
		
		public void WriteArray<T>( T[] values )
		{
			Serializer.Serialize<T>( this.m_stream, values );
			this.contentLength = ( ushort )this.m_stream.Position;
		}
		
		/// <summary>
		/// Listを書き込む。読み込みはReadVectorで行う。
		/// </summary>
		/// <param name="values"></param>
		public void WriteVector<T>(List<T> values)
		{
			Serializer.Serialize<T>(this.m_stream, values);
			this.contentLength = (ushort)this.m_stream.Position;
		}
		
		public void WriteArray( string[] values, StringType stringType )
		{
			Serializer.Serialize( this.m_stream, values, stringType );
			this.contentLength = ( ushort )this.m_stream.Position;
		}
		
		public Int32 ReadInt32()
		{
			Int32 value = 0;			
			ReadContent(ref value);			
			return value;
		}
		
		public Int16 ReadInt16()
		{
			Int16 value = 0;			
			ReadContent(ref value);			
			return value;
		}
		
		public sbyte ReadInt8()
		{
			sbyte value = 0;			
			ReadContent(ref value);			
			return value;
		}
		
		public UInt32 ReadUint32()
		{
			UInt32 value = 0;			
			ReadContent(ref value);			
			return value;
		}
		
		public UInt16 ReadUint16()
		{
			UInt16 value = 0;			
			ReadContent(ref value);			
			return value;
		}
		
		public byte ReadUint8()
		{
			byte value = 0;			
			ReadContent(ref value);			
			return value;
		}
		
		public float ReadFloat()
		{
			float value = 0;			
			ReadContent(ref value);			
			return value;
		}
		
		public double ReadDouble()
		{
			double value = 0;			
			ReadContent(ref value);			
			return value;
		}
		
		public bool ReadBoolean()
		{
			bool value = false;			
			ReadContent(ref value);			
			return value;
		}
		
		public string ReadString( StringType stringType )
		{
			string value = string.Empty;
	
			Serializer.Deserialize( this.m_stream, ref value, stringType );

			return value;
		}
		
		public T ReadObject<T>() where T : new()
		{
			T value = new T();
			ReadContent( ref value );
			return value;
		}
		
		/// <summary>
		/// The caller supplies the element count; it is not read from the stream here.
		/// </summary>
		public T[] ReadArray<T>( int size ) where T : new()
		{
			T[] values = new T[size];

			Serializer.Deserialize<T>( this.m_stream, ref values );
			
			return values;
		}

		/// <summary>
		/// WriteVectorで書き込んだCommandを読み込む時に使う。
		/// </summary>
		/// <returns></returns>
		public List<T> ReadVector<T>() where T : new ()
		{
			List<T> values = new List<T>();
			
			Serializer.Deserialize<T>(this.m_stream, ref values);
			
			return values;
		}

		public string[] ReadArray( int size, StringType stringType )
		{
			string[] values = new string[size];
			Serializer.Deserialize( this.m_stream, ref values, stringType );

			return values;
		}

		public void ResetContentPosition()
		{
			this.m_stream.Position = 0;
		}

		/// <summary>
		/// Moves the shared cursor relative to where it is, for example to skip bytes without
		/// reading them; no bounds check is done here.
		/// </summary>
		public void OffsetPosition( int offset )
		{
			this.m_stream.Position += offset;
		}

		private void WriteContent<T>( T value )
		{
			Serializer.Serialize<T>( this.m_stream, value );
			this.contentLength = ( ushort )this.m_stream.Position;
		}

		/// <summary>
		/// Read methods never touch contentLength, so reading never changes what Serialize sends.
		/// </summary>
		private void ReadContent<T>( ref T value ) where T : new()
		{
			Serializer.Deserialize<T>( this.m_stream, ref value );
		}
		
		public byte type { get; private set; }
		
		/// <summary>
		/// Changed only by the write methods and Deserialize.
		/// </summary>
		public ushort contentLength { get; private set; }
		
		public byte[] contentData { get; private set; }
	}
}
