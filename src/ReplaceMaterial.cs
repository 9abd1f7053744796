/*
 * Swaps in the replacement for every material on this object and its children whose main texture
 * matches the original material's texture, and leaves the other materials in place.
 */
using UnityEngine;

public class ReplaceMaterial : MonoBehaviour {
	public Material m_MaterialOriginal;
	public Material m_MaterialReplacement;
	
	void Start () 
	{
		Renderer[] rendererList = GetComponentsInChildren<Renderer>();

		foreach(Renderer renderer in rendererList)
		{
			Material[] newMaterials = new Material[renderer.materials.Length];
			for(int i = 0; i < newMaterials.Length; i++)
			{
			 	if(renderer.materials[i].mainTexture == m_MaterialOriginal.mainTexture)
					newMaterials[i] = m_MaterialReplacement;
			 	else
					newMaterials[i] = renderer.materials[i];
			}

			// The whole array is assigned back, because renderer.materials returns a copy and
			// changing one element would not reach the renderer.
			renderer.materials = newMaterials;
		}
	}
}
