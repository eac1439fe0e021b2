// Stand-in for NGUI's UILabel (headless; see README): a widget showing a text.
public class UILabel : UIWidget
{
	public string text = string.Empty;
}
