/*
 * One map square at integer tile coordinates x and y at a given zoom. Show records the
 * coordinates, puts the default material back and asks CloudMade.GetTile to fill the tile's own
 * texture. Once the texture is ready, GotTexture switches to a tinted material that uses it. Hide
 * only stops rendering, which lets TileLayer pool the object and reuse it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tile : MonoBehaviour {
  public int x;
  public int y;
  public int zoom;
  public Color tint;

  private Material defaultMat;
  private Material tileMat;
  private Texture2D texture;

  public string tileName
  {
    get
    {
      // The name uses the same zoom-x-y order as CloudMade.TileFileName.
      return zoom + "-" + x + "-" + y;
    }
  }

  public Vector3 tilePos
  {
    get
    {
      return new Vector3(x, y, 0);
    }
  }

  public Mesh mesh
  {
    get
    {
      return this.GetComponent<MeshFilter>().mesh;
    }
  }

  public bool shown
  {
    get
    {
      // TileLayer.Flush uses this flag to drop hidden tiles from its active list.
      return renderer.enabled;
    }
  }

  // Use this for initialization
  void Start()
  {
    Show(x, y, zoom);
  }

  public IList<Vector3> Neighbors()
  {
    IList<Vector3> neighbors = new List<Vector3>();
    neighbors.Add(new Vector3(x - 1, y, 0));
    neighbors.Add(new Vector3(x + 1, y, 0));
    neighbors.Add(new Vector3(x, y - 1, 0));
    neighbors.Add(new Vector3(x, y + 1, 0));

    return neighbors;
  }

  public void Hide()
  {
    renderer.enabled = false;
  }

  public void Show(int _x, int _y, int z)
  {
    x = _x;
    y = _y;
    zoom = z;

    // Init runs only once per tile. Later Show calls reuse the same texture and material for new
    // coordinates.
    if (texture == null)
    {
      Init();
    }

    // The default material shows until the texture arrives. For a cached tile the callback runs
    // inside GetTile, so the tinted material is already set when Show returns.
    renderer.material = defaultMat;

    CloudMade.GetTile(x, y, zoom, texture, GotTexture);

    renderer.enabled = true;
  }

  private void GotTexture()
  {
    renderer.material = tileMat;
  }

  private void Init()
  {
    defaultMat = renderer.material;
    // The 64×64 size only sets the starting size, because LoadImage resizes the texture to the
    // loaded image.
    texture = new Texture2D(64, 64);
    tileMat = new Material(Shader.Find("Unlit/Masked Colored"));
    tileMat.color = tint;
    tileMat.mainTexture = texture;
  }

}
