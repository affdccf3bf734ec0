/*
 * A byte-sized kind with no named members, so only casts give it values.
 */
namespace Bralefen.Types
{
	public enum WebPageKind : byte
	{
	}
}
