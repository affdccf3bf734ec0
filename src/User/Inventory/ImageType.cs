/*
 * Image kind codes 1 to 3, with UNKNOWN placed at the byte maximum 255.
 */
namespace Bralefen.User.Inventory
{
	/// <summary>
	/// 画像の種類
	/// </summary>
	public enum ImageType : byte
	{
		SMALL = 1,
		BIG = 2,
		RECIPE = 3,
		UNKNOWN = 255
	}
}
