namespace Bralefen
{
	// marks an ItemUpdate that erases its key
	public class ToErase
	{
	}
}
