/*
 * Holds a platform login record (result code, account, password, token, language, base address,
 * port, key and a spare text field) and converts it to and from one ";;"-separated string. parse
 * reads the fields in exactly the order toString writes them, so the two methods must change
 * together.
 */
using System;

public class LoginInfo
{
    public const string LANG_EN_US = "en-US";
    public const string LANG_ZH_CN = "zh-CN";

	/// <summary>
	/// Bracketed marker strings exposed as constants; this class itself never reads them.
	/// </summary>
	public const string UPDATE_KEY_WORD = "[UPDATE]";
	public const string DEMO_KEY_WORD = "[DEMO]";
	public const string LOCAL_KEY_WORD = "[LOCAL]";
	public const string NO_MARQUEE_KEY_WORD = "[NO_MARQUEE]";
	public const string SWITCH_DEFAULT_MONEYMODE_WORD = "[SWITCH_DEFAULT_MONEYMODE]";
	public const string CARD_KEY_WORD = "[CARD_MODE]";
	public const string SINGLE_KEY_WORD = "[SINGLE_MODE]";
	public const string NO_IDLE_RECIPROCAL_WORD = "[NO_IDLE_RECIPROCAL]";
	public const string NO_MESSAGE_IN_DEMO_WORD = "[NO_MESSAGE_IN_DEMO]";
	public const string HOTKEY_EXIT_GAME_WORD = "[KEY9_EXIT_GAME]";
	public const string FORCE_CASHOUT_WORD = "[FORCE_CASHOUT]";
    public int result;
    public string account;
    public string pswd;
    public string token; // 用來請用戶的資料用的
    public string lang;
    public string temp;
    public string baseip; //OLD version Lobby not syc
    public int baseport; //OLD version Lobby not syc
    public uint basecheckkey; // vernam base key

    public LoginInfo()
    {
        result = 0;
        account = string.Empty;
        pswd = string.Empty;
        token = string.Empty;
        lang = LANG_EN_US;
        temp = string.Empty;
        baseip = string.Empty;
        // The port stays -1 until parse or clone overwrites it.
        baseport = -1;
        basecheckkey = 0;
    }
    public void clone(LoginInfo val)
    {
        this.result = val.result;
        this.account = val.account;
        this.pswd = val.pswd;
        this.token = val.token;
        this.lang = val.lang;
        this.temp = val.temp;

        this.baseip = val.baseip;
        this.baseport = val.baseport;
        this.basecheckkey = val.basecheckkey;
    }

    /// <summary>
    /// Writes nine fields joined by ";;", with temp last rather than in declaration order, e.g.
    /// "0;;acc;;pw;;tok;;en-US;;host;;80;;7;;x". A field that itself contains ";;" adds parts, and
    /// parse then rejects the whole string.
    /// </summary>
    public string toString()
    {
        return this.result.ToString() + ";;" + this.account + ";;" + this.pswd + ";;"
            + this.token + ";;" + this.lang + ";;" + baseip + ";;" + this.baseport.ToString() + ";;"
            + this.basecheckkey.ToString() + ";;" + this.temp;
    }

    public static LoginInfo parse(string val)
    {
        LoginInfo bean = new LoginInfo();
        // StringSplitOptions.None keeps empty fields, so an empty account still fills its slot and
        // the count stays nine.
        string[] splits = val.Split(new string[] { ";;" }, StringSplitOptions.None);
        // Any count other than nine is logged and yields null, so callers must check for null.
        if (splits.Length != 9)
        {
            DebugConsole.Log("Login Info length:" + splits.Length);
            bean = null;
        }
        else
        {
            int index = 0;
            // result, baseport and basecheckkey go through int.Parse and Convert.ToUInt32, which
            // throw on non-numeric or out-of-range text instead of returning null.
            bean.result = int.Parse(splits[index++]);
            bean.account = splits[index++];
            bean.pswd = splits[index++];
            bean.token = splits[index++];
            bean.lang = splits[index++];
            bean.baseip = splits[index++];
            bean.baseport = int.Parse(splits[index++]);
            bean.basecheckkey = Convert.ToUInt32(splits[index++]);
            bean.temp = splits[index++];
        }
        return bean;
    }
}
