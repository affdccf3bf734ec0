// Stand-in for the base server's services: one user's state in memory (friends, mails, scratch cards, chests, items), kept while the server runs.
using System.Collections.Generic;
using Bralefen;
using Bralefen.Types;
using Bralefen.User.Finance;
using Bralefen.User.Inventory;
using Bralefen.User.Message;
using Bralefen.User.TreasureChest;
using GtLegacy.Protocols;

public class Player
{
	public Player(string name, AccountId accountId)
	{
		this.name = name;
		this.accountId = accountId;
		relations = new Dictionary<string, FriendRelation>();
		mails = new List<GtMailInfo>();
		cards = new List<ScratchCardPrize>();
		email = string.Empty;
		chests = new List<TreasureChest>();
		keys = new uint[(int)ChestKeyKind.MAX];
		vitems = new List<VitemData>();
		attributeRequests = new SequenceCommandReceiver<uint, EmptyType>();
	}

	public string name { get; private set; }
	public AccountId accountId { get; private set; }
	public Connection connection { get; set; }
	public bool online { get { return null != connection; } }
	public UserName bio { get { return new UserName(name, accountId); } }

	// the MESSAGE service: relations by the other's name, mails newest first
	public Dictionary<string, FriendRelation> relations { get; private set; }
	public List<GtMailInfo> mails { get; private set; }
	public int lastMailIndex { get; set; }

	// the FINANCE service: the scratch cards still to claim, the chests, keys by kind and the grid
	public List<ScratchCardPrize> cards { get; private set; }
	public bool visited { get; set; }
	public string email { get; set; }
	public List<TreasureChest> chests { get; private set; }
	public uint[] keys { get; private set; }
	public uint grid { get; set; }

	// the INVENTORY service
	public List<VitemData> vitems { get; private set; }
	public byte depot { get; set; }
	public SequenceCommandReceiver<uint, EmptyType> attributeRequests { get; private set; }

	public FriendRelation RelationTo(string other)
	{
		FriendRelation relation;
		return relations.TryGetValue(other, out relation) ? relation : FriendRelation.NO_RELATION;
	}
}
