// Stand-in for NGUI's UISlicedSprite: a sprite whose border stays unscaled when it is stretched.
public class UISlicedSprite : UISprite
{
}
