/*
 * Keeps a shadow at the floor height it started at, directly below its parent and unrotated, and
 * fades the shadow as the parent rises above its own starting height.
 */
using UnityEngine;

public class FakeShadow : MonoBehaviour {

	private float floorHeight;
	private float startHeight;
	public float alphaHeightScale = 0.3f; // Set to 0 to disable alpha (for performance on mobile)

	void Start()
	{
		floorHeight = transform.position.y;
		startHeight = transform.parent.position.y;
	}

	void Update()
	{
		if(alphaHeightScale > 0)
		{
			float offset = transform.parent.position.y - startHeight;
			// With a scale of 0.3, a rise of 2 units gives an alpha of 0.6 and an opacity of 0.4.
			// Opacity never falls below 0.1.
			float alpha = Mathf.Clamp(offset * alphaHeightScale, 0.0f, 0.9f);
			Color col = renderer.material.color;
			col.a = 1 - alpha;
			renderer.material.color = col;
		}
	}
	
	void LateUpdate()
	{
		Vector3 shadowPos = transform.parent.position;
		shadowPos.y = floorHeight;
		transform.position = shadowPos;
		transform.rotation = Quaternion.identity;
	}
}
