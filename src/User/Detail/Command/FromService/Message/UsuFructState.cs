namespace GtLegacy.Protocols
{
	/// <summary>
	/// ユーザーアカウントの利用状態
	/// </summary>
	public enum UsuFructState : int
	{
		/// <summary>
		/// UFS_PAYMENT is 0, so a default-initialised state reads as UFS_PAYMENT.
		/// </summary>
		UFS_PAYMENT			= 0,	// 料金状態
		UFS_FREE			= 1,	// 自由状態
		UFS_DISABLE			= 2,	// 停止状態
		UFS_SPECIAL			= 3,	// 特別状態
	}
}
