// Stand-in of NGUI's UILabel: keeps its text; nothing is drawn.
public class UILabel : UIWidget
{
    public string text { get; set; } = "";
}
