// Stand-in for NGUI's UIDrawCall: only its clipping modes are used.
public static class UIDrawCall
{
	public enum Clipping
	{
		None,
		HardClip,
	}
}
