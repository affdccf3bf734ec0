/*
 * A country, phase and version triple, serialized in that order.
 */
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public class ReleaseVersion : Serializable
	{
		public enum PhaseType : byte
		{
			Dev1,
			release,
			PRODUCTION,
			LIVE
		}

		public ReleaseVersion()
		{
		}

		public ReleaseVersion(CountryId country, PhaseType phase, uint version)
		{
			this.country = country;
			this.phase = phase;
			this.version = version;
		}

		/// <summary>
		/// Private setters still let SerializationInfo fill these when reading, since CanWrite is
		/// true for them.
		/// </summary>
		public CountryId country { get; private set; }
		public PhaseType phase { get; private set; }
		public uint version { get; private set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => country);
			info.AddValue(() => phase);
			info.AddValue(() => version);
		}
	}
}
