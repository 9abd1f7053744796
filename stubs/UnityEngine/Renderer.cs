// Stand-in for UnityEngine.Renderer: on/off state, materials (own copies made on first use) and bounds.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		// Host-set size of the drawn shape in local units; bounds scale it by the transform.
		public Vector3 size = Vector3.one;
		Material[] m_Materials;
		bool m_Own;

		public Bounds bounds
		{
			get { return new Bounds(transform.position, Physics.Scaled(size, transform)); }
		}

		public Material sharedMaterial
		{
			get { return Shared()[0]; }
		}

		public Material material
		{
			get { return materials[0]; }
			set { Shared()[0] = value; m_Own = true; }
		}

		public Material[] materials
		{
			get
			{
				Material[] list = Shared();
				if (!m_Own)
				{
					for (int i = 0; i < list.Length; i++)
						if (list[i] != null)
							list[i] = new Material(list[i]);
					m_Own = true;
				}
				return (Material[])list.Clone();
			}
			set { m_Materials = (Material[])value.Clone(); m_Own = true; }
		}

		Material[] Shared()
		{
			if (m_Materials == null || m_Materials.Length == 0)
			{
				m_Materials = new Material[] { new Material((Shader)null) };
				m_Own = true;
			}
			return m_Materials;
		}

		internal override void EngineOnCloned()
		{
			m_Own = false;
		}
	}
}
