// Stand-in for NGUI's UIPanel: the parent that draws its child widgets, clipped to its area or not.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
}
