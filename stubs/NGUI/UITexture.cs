// Stand-in for NGUI's UITexture: a widget drawing a whole texture through its own material.
using UnityEngine;

public class UITexture : UIWidget
{
	Material m_Material;

	// A texture widget always draws with a material; one is made if the scene gave none.
	public Material material
	{
		get
		{
			if (m_Material == null)
				m_Material = new Material(Shader.Find("Unlit/Transparent Colored"));
			return m_Material;
		}
		set { m_Material = value; }
	}
}
