// Stand-in for the base server's services: the user models' requests to MESSAGE, FINANCE and INVENTORY, answered from each user's state in memory.
using System.Collections.Generic;
using Bralefen;
using Bralefen.Common;
using Bralefen.Types;
using Bralefen.User.Transceiver;

public class UserModels
{
	Dictionary<string, Player> m_players = new Dictionary<string, Player>();
	MessageService m_message;
	ScratchCardService m_scratchCard;
	TreasureChestService m_treasureChest;
	InventoryService m_inventory;

	public UserModels()
	{
		m_message = new MessageService(this);
		m_scratchCard = new ScratchCardService(this);
		m_treasureChest = new TreasureChestService(this);
		m_inventory = new InventoryService(this);
	}

	internal IEnumerable<Player> players { get { return m_players.Values; } }

	// a user registered at the base: a new one gets the services' first state
	public void OnLogin(Connection c, AccountId accountId)
	{
		Player player = Find(c.userName);
		if (null == player)
		{
			m_players[c.userName] = player = new Player(c.userName, accountId);
			m_message.Seed(player);
			m_scratchCard.Seed(player);
			m_treasureChest.Seed(player);
			m_inventory.Seed(player);
		}
		player.connection = c;
		m_message.OnLogin(player);
	}

	public void OnLogout(Connection c)
	{
		Player player = Find(c.userName);
		if (null != player && c == player.connection)
		{
			player.connection = null;
			m_message.OnLogout(player);
		}
	}

	// REDIRECT_TO_SERVICE and PASS_TO_SERVICE; false for what no service here takes
	public bool OnCommand(Connection c, Command command)
	{
		Player player = Find(c.userName);
		if (null == player || ((byte)UserToBaseCommandType.REDIRECT_TO_SERVICE != command.type && (byte)UserToBaseCommandType.PASS_TO_SERVICE != command.type))
		{
			return false;
		}
		RedirectContent content = RedirectCommand.InputRedirectCommand(command.contentData);
		Command request = content.packageCommand;
		switch ((ServiceType)content.someIndex)
		{
		case ServiceType.MESSAGE:
			return m_message.OnCommand(player, request.ReadObject<Command>());	// an ICallCall command inside
		case ServiceType.FINANCE:
			return m_scratchCard.OnCommand(player, request) || m_treasureChest.OnCommand(player, request);
		case ServiceType.INVENTORY:
			return m_inventory.OnCommand(player, request);
		default:
			return false;
		}
	}

	internal Player Find(string name)
	{
		Player player;
		return m_players.TryGetValue(name, out player) ? player : null;
	}

	internal void Send(Player player, ServiceType service, Command command)
	{
		if (player.online)
		{
			player.connection.Send(RedirectCommand.OutputRedirectCommand((byte)BaseToUserCommandType.REDIRECT_FROM_SERVICE, (byte)service, command));
		}
	}
}
