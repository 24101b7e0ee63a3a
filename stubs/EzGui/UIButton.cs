// Stand-in for the EZ GUI asset: UIButton.
public class UIButton : AutoSpriteControlBase
{
}
