/// <summary>
/// Values are Unity layer numbers, compared with GameObject.layer. GHConst.LAYER_* uses 8 to 21 and 30.
/// </summary>
public enum Layer
{
	BackWall = 22,
}
