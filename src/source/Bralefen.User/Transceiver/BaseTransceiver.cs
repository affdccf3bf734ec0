/*
 * Receives commands for the user side and forwards them to one subscriber, and sends outgoing
 * commands addressed to a game slot or a service. The redirect and pass variants differ only in
 * the UserToBaseCommandType they pass to RedirectCommand.OutputRedirectCommand together with the
 * target id. The result is then handed to SendCommand. networkQuality always reports the constant
 * 4.
 */
using Bralefen.Common;
using Bralefen.Types;
using Ishtar;

namespace Bralefen.User.Transceiver
{
	internal sealed class BaseTransceiver : Transceiver
	{
		public delegate void CommandHandler( Bralefen.Common.Command command );

		//----------------
		public BaseTransceiver()
		{
		}

		public event CommandHandler OnCommandEvent;

		public override void OnCommand( Bralefen.Common.Command command )
		{
			// The assertion expects a subscriber. If the assertion does not stop execution, the
			// null check drops the command instead of throwing.
			Assert.IsNotNull( () => OnCommandEvent ); // data setted from external application
			if ( OnCommandEvent != null )
				OnCommandEvent( command );
		}

		public uint networkQuality
		{
			get
			{
				return 4;
			}
		}

		public void SendCommandToGame( uint gameIndex, Bralefen.Common.Command command )
		{
			this.SendRedirectOrPassCommandToGame( UserToBaseCommandType.REDIRECT_TO_GAME, gameIndex, command );
		}

		public void SendPassCommandToGame( uint gameIndex, Bralefen.Common.Command command )
		{
			this.SendRedirectOrPassCommandToGame( UserToBaseCommandType.PASS_TO_GAME, gameIndex, command );
		}

		private void SendRedirectOrPassCommandToGame( UserToBaseCommandType commandType, uint gameIndex, Bralefen.Common.Command command )
		{
			// gameIndex is unsigned, so the lower bound always holds and the real check is
			// gameIndex at most 63.
			Assert.IsTrue( () => ( 0 <= gameIndex && gameIndex <= 63 ) );

			Bralefen.Common.Command redirectCommand =
				RedirectCommand.OutputRedirectCommand( (byte)commandType, gameIndex, command );
			this.SendCommand( redirectCommand );
		}

		public void SendCommandToService( ServiceType serviceType, Bralefen.Common.Command command )
		{
			this.SendRedirectOrPassCommandToService( UserToBaseCommandType.REDIRECT_TO_SERVICE, serviceType, command );
		}

		public void SendPassCommandToService( ServiceType serviceType, Bralefen.Common.Command command )
		{
			this.SendRedirectOrPassCommandToService( UserToBaseCommandType.PASS_TO_SERVICE, serviceType, command );
		}

		private void SendRedirectOrPassCommandToService( UserToBaseCommandType commandType, ServiceType serviceType, Bralefen.Common.Command command )
		{
			// ServiceType.MAX is rejected. Any other service type is cast to a byte and used as
			// the target id.
			Assert.IsTrue( () => ( ServiceType.MAX != serviceType ) );

			Bralefen.Common.Command redirectCommand =
				RedirectCommand.OutputRedirectCommand( (byte)commandType, (byte)serviceType, command );
			this.SendCommand( redirectCommand );
		}
	}
}
