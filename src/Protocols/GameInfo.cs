/*
 * Server status entry received from the login server: name and ip are serialized as narrow strings
 * with the length arguments NAME_LENGTH and IP_LENGTH, followed by port and population, in that
 * order.
 */
using System;
using Bralefen.Serialization;

namespace GtLegacy.Protocols
{
	public class CentralServerStatus : GtSerializable
	{
		private const Int16 NAME_LENGTH = 32;
		private const Int16 IP_LENGTH = 16;

		public CentralServerStatus()
		{
			name = String.Empty;
			ip = "0.0.0.0";
			port = 0;
			population = 0;
		}

		public String name { get; set; }
		public String ip { get; set; }
		public Int32 port { get; set; }
		public Int32 population { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => name, StringType.NARROW, NAME_LENGTH);
			info.AddValue(() => ip, StringType.NARROW, IP_LENGTH);
			info.AddValue(() => port);
			info.AddValue(() => population);
		}
	}
}
