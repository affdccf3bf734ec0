namespace Bralefen.User.TreasureChest
{
	public enum TreasureModelArea : byte
	{
		/// <summary>
		/// Only UNKNOWN has an explicit value. NORMAL, TEMPORARY and EXPIRED take 1, 2 and 3 in
		/// declaration order, so reordering them renumbers them.
		/// </summary>
		UNKNOWN	= 0,	// Can't distinguish the model area
		NORMAL,			// Normal area and VItem can't get
		TEMPORARY,		// Temporary area and DummyVItem get
		EXPIRED			// Expired area and expired key can not be deleted
	}
}
