// Stand-in for the NGUI plug-in: UISpriteData, one sprite of an atlas.
public class UISpriteData
{
    public string name = "";
}
