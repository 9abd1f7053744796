// Stand-in for NGUI's UISlicedSprite: a sprite stretched by its nine slices (drawn like any sprite here).
public class UISlicedSprite : UISprite
{
}
