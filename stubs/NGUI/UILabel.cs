// Stand-in for NGUI's UILabel: a widget holding the text it shows and its font.
public class UILabel : UIWidget
{
	string m_Text = "";
	UIFont m_Font;

	public string text
	{
		get { return m_Text; }
		set { m_Text = value ?? ""; }
	}

	public UIFont font
	{
		get { return m_Font; }
		set { m_Font = value; }
	}
}
