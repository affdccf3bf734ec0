/*
 * A serializable event made of an event type, a service type and a byte buffer, written in that
 * order. The buffer is always a stream owned by the event.
 */
using System;
using System.IO;
using System.Linq.Expressions;
using Bralefen.Types;
using Bralefen.Serialization;

// ReSharper disable InconsistentNaming

namespace Bralefen.User
{
	public class ServiceEvent : Serializable
	{
		/// <summary>
		/// By default, the event type is the value of Byte.MaxValue and the service type is zero.
		/// </summary>
		public ServiceEvent() : this( (ServiceEventType)Byte.MaxValue, (ServiceType)0 )
		{
		}


		public ServiceEvent( ServiceEventType serviceEventType , ServiceType type ) 
		{
			this.serviceEventType = serviceEventType;
			this.type = type;
			this.buffer = new MemoryStream();
		}
		
		public ServiceEvent( ServiceEventType serviceEventType , ServiceType type , MemoryStream stream ) 
		{
			this.serviceEventType = serviceEventType;
			this.type = type;
			// ToArray copies the source stream's whole contents whatever its position, so later
			// writes to that stream do not reach this event.
			this.buffer = new MemoryStream( stream.ToArray() );
		}

		public void GetObjectData( SerializationInfo info )
		{
			info.AddValue<ServiceEventType>( () => this.serviceEventType ); 
			info.AddValue<ServiceType>( () => this.type );
			info.AddValue<MemoryStream>( () => this.buffer );
		}

		public ServiceEventType serviceEventType { get; set; }
		protected ServiceType type { get; set; }
		protected MemoryStream buffer { get; set; }
	}
}
