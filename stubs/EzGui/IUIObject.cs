// Stand-in for the EZ GUI asset: IUIObject.
using UnityEngine;

public interface IUIObject
{
	GameObject gameObject { get; }
}
