/*
 * Wraps an index and a command inside a new command of a caller-chosen type. It also turns raw
 * bytes back into the index and wrapped command through RedirectContent.
 */
using System.IO;
using Bralefen.Common;
using Bralefen.Serialization;

namespace Bralefen.User.Transceiver
{
	static class RedirectCommand
	{
		//================================================================================
		//====================================================================		公開メソッド
		//================================================================================
		public static Command OutputRedirectCommand(byte type, uint someIndex, Command command)
		{
			var content = new RedirectContent(someIndex, command);
			var redirectCommand = new Command(type);
			redirectCommand.WriteObject(content);
			return redirectCommand;
		}

		public static RedirectContent InputRedirectCommand(byte[] content)
		{
			var buffer = new MemoryStream(content);
			// Deserialization fills an existing instance, so a default one holding an empty
			// Command is created first.
			var redirectContent = new RedirectContent();
			Serializer.Deserialize(buffer, ref redirectContent);
			return redirectContent;
		}
	}
}
