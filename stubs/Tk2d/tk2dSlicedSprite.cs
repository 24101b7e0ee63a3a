// Stand-in for the 2D Toolkit asset: tk2dSlicedSprite.
public class tk2dSlicedSprite : tk2dBaseSprite
{
}
