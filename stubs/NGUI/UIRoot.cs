// Stand-in for NGUI's UIRoot: marks the top of the UI hierarchy (nothing is scaled, as nothing is drawn).
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
