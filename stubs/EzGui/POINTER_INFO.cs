// Stand-in for the EZ GUI asset: POINTER_INFO (the pointer event handed to input delegates).
public struct POINTER_INFO
{
	public enum INPUT_EVENT
	{
		TAP
	}

	public INPUT_EVENT evt;
}
