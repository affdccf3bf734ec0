/*
 * Lists the hooks each game supplies. ClientNetwork calls OnInit, OnUpdate, Join and the money
 * events, and GameClient calls OnJoined, OnJoinFailed, OnLeft and OnCommand.
 */
using Bralefen.Common;

namespace Bralefen.User
{
	// what the game clients (Dolphin, ThreeKingdom, Monkey3D, SicBo) share
	public interface IGameClientCallbacks
	{
		IGameClient GetInterface();
		void OnInit(IUserClient userClient, string sGameName);
		void OnUpdate();
		void Join(string themeName);
		void Leave();
		void SendCommand(Command command);
		void OnJoined();
		void OnJoinFailed();
		void OnLeft();
		void OnCommand(Command command);
		void GetNetData(Command command);
		void OnMoneyChanged(int money);
		void OnMoneyAdded(int money, int addMoney);
		void OnLiveMoneyAdded(int money, int addMoney);
		string GetGameName();
		void OnReconnectNotify();
	}
}
