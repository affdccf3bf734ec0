/*
 * Serializes a recipe as a basic part, made of recipe and failed-compose ids, followed by a
 * variation part that lists up to six material ids and counts.
 */
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class RecipeData : Serializable
	{
		public class Basic : Serializable
		{
			public uint recipeId { get; set; }
			public uint failedComposeId { get; set; }

			public void GetObjectData(SerializationInfo info)
			{
				info.AddValue(() => recipeId);
				info.AddValue(() => failedComposeId);
			}
		}

		public class Variation : Serializable
		{
			/// <summary>
			/// Sizes both arrays and is passed to the serializer with each of them.
			/// </summary>
			const int MAX_KINDS = 6;

			public Variation()
			{
				materialIds = new uint[MAX_KINDS];
				materialCounts = new byte[MAX_KINDS];
			}

			/// <summary>
			/// kinds is a separate byte, and the constructor gives both arrays six slots each.
			/// </summary>
			public byte kinds { get; set; }
			public uint[] materialIds { get; set; }
			public byte[] materialCounts { get; set; }

			public void GetObjectData(SerializationInfo info)
			{
				info.AddValue(() => kinds);
				info.AddValue(() => materialIds, MAX_KINDS);
				info.AddValue(() => materialCounts, MAX_KINDS);
			}
		}

		public RecipeData()
		{
			basic = new Basic();
			variation = new Variation();
		}

		public Basic basic { get; set; }
		public Variation variation { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => basic);
			info.AddValue(() => variation);
		}
	}
}
