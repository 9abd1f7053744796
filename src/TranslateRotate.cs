using UnityEngine;

/// <summary>
/// A camera pose. Plain fields, so a caller can change one axis of the position in place.
/// </summary>
public class TranslateRotate
{
	public Vector3 position;
	public Quaternion rotation = Quaternion.identity;
}
