/// <summary>
/// Pairs an amount with a callback reporting success, current money and added money.
/// </summary>
public class AddClientMoneyItem
{
	public int val;

	public AddClientMoneyItem.AddMoneyCallBack callbackFunc;

	public delegate void AddMoneyCallBack(bool bSuccess, int iCurMoney, int iAddMoney);
}
