/*
 * Tracks one service session. StartService records the nickname and marks the session in service,
 * and StratBusy stores a message and marks it busy. EndService clears both flags but leaves the
 * nickname and the message in place.
 */
namespace Bralefen.User.Admin
{
	// the game master (customer service) who talks to the user
	public class ServiceMasterInfo
	{
		public ServiceMasterInfo()
		{
			masterNickname = string.Empty;
			busyMessage = string.Empty;
		}

		public bool isInService { get; private set; }
		public string masterNickname { get; private set; }
		public bool isBusy { get; private set; }
		public string busyMessage { get; private set; }

		public void StartService(string masterNickname)
		{
			this.masterNickname = masterNickname;
			isInService = true;
		}

		public void EndService()
		{
			isInService = false;
			isBusy = false;
		}

		public void StratBusy(string message)
		{
			busyMessage = message;
			isBusy = true;
		}

		public void EndBusy()
		{
			isBusy = false;
		}
	}
}
