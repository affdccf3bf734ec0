/*
 * Gives a transfer result followed by the base server's narrow-string address and its port, in
 * that order. baseAddress starts empty.
 */
using Bralefen.Serialization;

namespace Bralefen.Protocols
{
	public class PermitTransferContent : Serializable
	{
		public PermitTransferContent()
		{
			baseAddress = string.Empty;
		}

		public byte result { get; set; }
		public string baseAddress { get; set; }
		public uint basePort { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => result);
			info.AddValue(() => baseAddress, StringType.NARROW);
			info.AddValue(() => basePort);
		}
	}
}
