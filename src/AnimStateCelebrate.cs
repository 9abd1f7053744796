using UnityEngine;

/// <summary>
/// A celebration clip played once; with rotateToCorner the character also turns to the corner,
/// yaw 135°, where the level-end close-up expects it to face.
/// </summary>
public class AnimStateCelebrate : AnimStateOneShot
{
	public AnimStateCelebrate(Character.AnimStateID id, string animName) : base(id, animName)
	{
	}

	public bool rotateToCorner { get; set; }

	public override int Update()
	{
		if (rotateToCorner)
		{
			TurnTowards(Quaternion.Euler(0, 135, 0) * Vector3.forward, 360f);
		}
		return base.Update();
	}
}
