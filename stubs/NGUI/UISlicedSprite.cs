// Stand-in for NGUI's UISlicedSprite (headless; see README): a sprite drawn nine-sliced.
public class UISlicedSprite : UISprite
{
}
