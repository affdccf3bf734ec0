/*
 * A daily refill's outcome, which writes its four fields directly to the stream.
 */
using System.IO;
using Bralefen.Serialization;

namespace Bralefen.Types
{
	public struct DailyRefillResult : CustomizeSerializable
	{
		public int refilledAmount;
		public bool needsEffect;
		public int upperBound;
		public byte userBenefitType;

		public void Serialize(Stream stream)
		{
			// This write order must match the read order in Deserialize; swapping either one
			// shifts every later field.
			Serializer.Serialize(stream, refilledAmount);
			Serializer.Serialize(stream, needsEffect);
			Serializer.Serialize(stream, upperBound);
			Serializer.Serialize(stream, userBenefitType);
		}

		public void Deserialize(Stream stream)
		{
			Serializer.Deserialize(stream, ref refilledAmount);
			Serializer.Deserialize(stream, ref needsEffect);
			Serializer.Deserialize(stream, ref upperBound);
			Serializer.Deserialize(stream, ref userBenefitType);
		}
	}
}
