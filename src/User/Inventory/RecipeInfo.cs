/*
 * Holds a list of recipe attributes and a succeededAttribute value, serialized in that order. Both
 * start non-null.
 */
using System.Collections.Generic;
using Bralefen.Serialization;

namespace Bralefen.User.Inventory
{
	public class RecipeInfo : Serializable
	{
		public RecipeInfo()
		{
			attributes = new List<VitemAttribute>();
			succeededAttribute = new VitemAttribute();
		}

		public List<VitemAttribute> attributes { get; set; }
		public VitemAttribute succeededAttribute { get; set; }

		public void GetObjectData(SerializationInfo info)
		{
			info.AddValue(() => attributes);
			info.AddValue(() => succeededAttribute);
		}
	}
}
