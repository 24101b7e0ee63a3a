// Stand-in for the 2D Toolkit asset: tk2dSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
