// Stand-in for the EZ GUI asset: IUIListObject (an item of a UIScrollList).
public interface IUIListObject : IUIObject
{
}
