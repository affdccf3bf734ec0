namespace Bralefen.User.Finance
{
	internal enum ClientSendRequest : byte
	{
		/// <summary>
		/// NULL is 0, the value a default-initialised field holds.
		/// </summary>
		NULL	 	= 0x0,		// NULL
		GET 		= 0x01,		// Request To Get A Exchange Item
		RECEIVE  	= 0x02		// Receive the Exchange Item By Itemcrane
	}
}
