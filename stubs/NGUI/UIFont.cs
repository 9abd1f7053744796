// Stand-in for NGUI's UIFont: a font asset that another font can stand in for (its replacement).
using UnityEngine;

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
