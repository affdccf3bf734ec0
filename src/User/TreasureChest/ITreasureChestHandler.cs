/*
 * Callbacks through which the treasure chest model notifies game code. The first six take a
 * TreasureChestResponse and, according to their own comments, follow successful server-side
 * requests; the remaining eight take a TreasureChestUpdate. An implementer must supply all
 * fourteen methods.
 */
namespace Bralefen.User.TreasureChest
{
	/// <summary>
	/// TreasureChestモデルが、様々なサーバーコマンドに反応した時に、
	/// GTゲームコード側に対して通知するクラスです。
	/// </summary>
	public interface ITreasureChestHandler
	{
		/// <summary>
		/// 宝箱を削除必要な場合。
		/// </summary>
		void OnChestDeleted(TreasureChestResponse response);
		
		/// <summary>
		/// Server側による、宝箱移動リクエスト成功時。
		/// </summary>
		void OnChestMoved(TreasureChestResponse response);
		
		/// <summary>
		/// Server側による、宝箱購入リクエスト成功時。
		/// </summary>
		void OnChestBought(TreasureChestResponse response);

		/// <summary>
		/// Server側による、宝箱開封リクエスト成功時。
		/// </summary>
		void OnChestOpened(TreasureChestResponse response);
		
		/// <summary>
		/// Server側による、中古トレーディング販売リクエスト成功時。
		/// </summary>
		void OnChestSold(TreasureChestResponse response);

		/// <summary>
		/// Server側による、中古トレーディング販売キャンセルリクエスト成功時。
		/// </summary>
		void OnChestSoldCancel(TreasureChestResponse response);


		/// <summary>
		/// From here on, each callback receives a TreasureChestUpdate instead of a response.
		/// </summary>
		void OnChestNewed(TreasureChestUpdate response);

		void OnChestExpired(TreasureChestUpdate response);

		void OnChestBeBought(TreasureChestUpdate response);


		void OnKeyNewed(TreasureChestUpdate response);


		/// <summary>
		/// Separate update callbacks follow for grid, chest, key and trading data.
		/// </summary>
		void OnGridUpdated(TreasureChestUpdate response);

		void OnChestUpdated(TreasureChestUpdate response);

		void OnKeyUpdated(TreasureChestUpdate response);

		void OnTradingUpdated(TreasureChestUpdate response);
	}
}
