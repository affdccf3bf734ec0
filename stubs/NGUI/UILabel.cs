// Stand-in for the NGUI plug-in: UILabel, keeps its text and font.
public class UILabel : UIWidget
{
    public string text = "";
    public int fontSize = 16;
    public UIFont bitmapFont;

    public UIFont font { get { return bitmapFont; } set { bitmapFont = value; } }
}
