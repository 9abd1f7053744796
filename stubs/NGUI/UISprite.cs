// Stand-in for NGUI's UISprite: a widget showing one named sprite of its atlas.
public class UISprite : UIWidget
{
	string m_SpriteName = "";

	public string spriteName
	{
		get { return m_SpriteName; }
		set { m_SpriteName = value; }
	}
}
