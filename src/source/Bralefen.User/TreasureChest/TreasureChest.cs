using System;
using System.Collections.Generic;
using Bralefen.Serialization;
using Bralefen.Core.Net;
using Bralefen.User.TreasureChest.Protocols;

namespace Bralefen.User.TreasureChest
{
	/// <summary>
	/// Grid クラス
	/// </summary>
	public class MaxGrid {
		/// <summary>
		/// デフォルトの初期値
		/// </summary>
		private const uint DEFAULT_GRID_AMOUNT = 5;
		/// <summary>
		/// 最大値
		/// </summary>
		private const uint MAX_GRID_AMOUNT = 10;
		/// <summary>
		/// グリッド数
		/// </summary>
		private uint m_amount = DEFAULT_GRID_AMOUNT;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MaxGrid() {
		}

		/// <summary>
		/// グリッド数を取得
		/// </summary>
		public uint amount {
			get
			{
				return m_amount;
			}
			set
			{
				// The value is clamped to the range 5 to 10. For example, 3 becomes 5, 12 becomes
				// 10 and 7 is kept.
				m_amount = value;

				if (m_amount < DEFAULT_GRID_AMOUNT) {
					m_amount = DEFAULT_GRID_AMOUNT;
				}
				if (m_amount > MAX_GRID_AMOUNT) {
					m_amount = MAX_GRID_AMOUNT;
				}
			}
		}
	}

	/// <summary>
	/// Chests クラス
	/// </summary>
	public class Chests {
		/// <summary>
		/// 辞書一覧
		/// </summary>
		private Dictionary<uint, uint> m_chestsIsExist = new Dictionary<uint, uint>();
		/// <summary>
		/// 宝箱情報の一覧
		/// </summary>
		private List<TreasureChest> m_chestsArray = new List<TreasureChest>();

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public Chests() {
		}

		/// <summary>
		/// 宝箱情報がみつかるかどうか
		/// </summary>
		public bool IsExist(uint chestIndex)
		{
			return m_chestsIsExist.ContainsKey(chestIndex);
		}

		/// <summary>
		/// 宝箱情報を追加する
		/// </summary>
		public void AddChest(TreasureChest chest)
		{
			// The map holds each chest's index and its position in the list. Every change must
			// keep both in step.
			m_chestsArray.Add(chest);
			// A duplicate chest index makes Dictionary.Add throw after the chest is already in the
			// list.
			m_chestsIsExist.Add(chest.index, (uint)(m_chestsArray.Count - 1));
		}

		/// <summary>
		/// 宝箱情報を削除する
		/// </summary>
		public void RemoveChest(TreasureChest chest)
		{
			// index、位置を探す
			uint arrayIndex = 0;
			if (!m_chestsIsExist.TryGetValue(chest.index, out arrayIndex)) {
				return;
			}
			if( arrayIndex >= m_chestsArray.Count ) {
				return;
			}
			// 削除
			m_chestsIsExist.Remove(chest.index);
			// Removal shifts every later chest down one position, so the map is rebuilt after it.
			m_chestsArray.RemoveAt((int)arrayIndex);

			// サイズが変わったのでチェック
			ResetChestsIsExist();
		}

		/// <summary>
		/// 宝箱情報を前に追加する
		/// </summary>
		public void UnshiftChest(TreasureChest chest)
		{
			// 先頭に追加
			m_chestsArray.Insert(0, chest);

			// サイズが変わったのでチェック
			ResetChestsIsExist();
		}

		/// <summary>
		/// 宝箱情報を更新する
		/// </summary>
		public void UpdateChest(TreasureChest chest)
		{
			// index、位置を探す
			uint arrayIndex = 0;
			// The slot is found from the new chest's own index. An unknown index is logged and
			// ignored, not added.
			if (!m_chestsIsExist.TryGetValue(chest.index, out arrayIndex) ) {
				Ishtar.Tracer.WriteWarn("GetChest chest index : " + chest.index + " error?! ");
				return;
			}
			if( arrayIndex >= m_chestsArray.Count ) {
				Ishtar.Tracer.WriteWarn("GetChest chest arrayIndex : " + arrayIndex + " error?! ");
				return;
			}
			// 更新
			m_chestsArray[(int)arrayIndex] = chest;
		}

		/// <summary>
		/// 宝箱情報を取得
		/// </summary>
		public TreasureChest GetChest(uint chestIndex) {
			// A missing index returns this new default chest, never null.
			TreasureChest chest = new TreasureChest();

			// index、位置を探す
			uint arrayIndex = 0;
			if (!m_chestsIsExist.TryGetValue(chestIndex, out arrayIndex) ) {
				Ishtar.Tracer.WriteWarn("GetChest chest index : " + chestIndex + " error?! ");
				return chest;
			}
			if( arrayIndex >= m_chestsArray.Count ) {
				Ishtar.Tracer.WriteWarn("GetChest chest arrayIndex : " + arrayIndex + " error?! ");
				return chest;
			}
			return m_chestsArray[(int)arrayIndex];
		}

		/// <summary>
		/// 宝箱一覧を取得
		/// </summary>
		public List<TreasureChest> Get() {
			// This returns the internal list itself. Changing it directly leaves the position map
			// stale.
			return m_chestsArray;
		}

		/// <summary>
		/// 辞書の位置を見直し
		/// </summary>
		private void ResetChestsIsExist() {
			// クリア
			m_chestsIsExist.Clear();
			// 新しく登録
			for (int i = 0; i < m_chestsArray.Count; i++) {
				// The map is rebuilt after any shift in positions, such as a front insert or a
				// removal. A duplicate chest index throws here.
				m_chestsIsExist.Add(m_chestsArray[i].index, (uint)i);
			}
		}
	}

	/// <summary>
	/// MatchFlagsHelper ヘルパー クラス
	/// </summary>
	public class MatchFlagsHelper {
		/// <summary>
		/// コンストラクタ
		/// </summary>
	  public MatchFlagsHelper() {
		}

		/// <summary>
		/// フラグがマッチするかを調べる
		/// <param name="value">汎用的数値</param>
		/// <param name="flags">指定フラグ郡</param>
		/// </summary>
		public static bool Match(uint value, TreasureModelFlag flags) {
				// True only when every bit of flags is set in value. With flags 0b0110, value
				// 0b0111 gives true and 0b0100 gives false. Empty flags always match.
				return ((uint)flags == (value & (uint)flags));
		}

		/// <summary>
		/// フラグがマッチしないかを調べる(マッチした場合はfalseを返却)
		/// <param name="value">汎用的数値</param>
		/// <param name="flags">指定フラグ郡</param>
		/// </summary>
		public static bool Forbid(uint value, TreasureModelFlag flags) {
				// True only when no bit of flags is set in value. Empty flags always pass.
				return (0 == (value & (uint)flags));
		}
	}

}
