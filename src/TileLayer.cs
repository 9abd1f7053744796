/*
 * Draws a pinch-zoomable slippy map of Tile objects around a longitude/latitude center. The
 * component stays disabled until WaitForLocation gets a GPS fix; it then centers there and calls
 * Flush. Flush pools the tiles that fall outside the box collider's area and grows the visible set
 * outward through neighbors of existing tiles. Update turns two-finger spread into OnScroll calls,
 * which rescale tiles and step the zoom between 9 and 16 when the scale passes half or double its
 * initial size. OnDrag shifts the center. Registered IMapElement objects are repositioned after
 * each change.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;


public class TileLayer : MonoBehaviour
{
  public Tile m_TemplateTile;
  public GameObject m_TileRoot;

  private static TileLayer        m_Instance;
  /// <summary>
  /// The map center is stored as x = longitude and y = latitude, in degrees.
  /// </summary>
  private Vector3                 m_CenterCoords;
  /// <summary>
  /// This is the on-screen width of one tile in local units. OnScroll keeps it between 63 and 257
  /// around the initial 128.
  /// </summary>
  private float                   m_TileScale;
  private float                   m_FingerDistance;


  private BoxCollider m_BoxCollider;

  private int m_Zoom                     = 12;


  #region MapItems

  public interface IMapElement
  {
    void UpdateMap(TileLayer layer);
  }


  /// <summary>
  /// The list is static, so elements can register through the static methods, but m_Instance must
  /// be set before AddMapElement is called.
  /// </summary>
  private static IList<IMapElement> m_MapElements   = new List<IMapElement>();

  #endregion MapItems

  public int zoom
  {
    get
    {
      return m_Zoom;
    }
  }


  private IList<Tile> m_Tiles = new List<Tile>();
  private IList<Tile> m_HiddenTiles = new List<Tile>();
  private float m_InitialTileSize = 128.0f;

  void Awake()
  {
    m_Instance          = this;

    m_BoxCollider       = gameObject.GetSafeComponent<BoxCollider>();
    // Input and map updates stay off until WaitForLocation enables them.
    collider.enabled    = false;
    enabled             = false;

    StartCoroutine(WaitForLocation());

    m_TileScale = m_InitialTileSize;
  }

  void OnDestroy()
  {
    StopAllCoroutines();
  }

  /// <summary>
  /// Positions are compared by their integer-truncated parts, so (3.0, 4.0) and (3.7, 4.2) count as
  /// the same tile.
  /// </summary>
  private class Vector3iComp : IEqualityComparer<Vector3>
  {
    public bool Equals(Vector3 v1, Vector3 v2)
    {
      return (int)v1.x == (int)v2.x && (int)v1.y == (int)v2.y && (int)v1.z == (int)v2.z;
    }

    public int GetHashCode(Vector3 v)
    {
      return ((int)v.x) ^ ((int)v.y) ^ ((int)v.z);
    }
  }

  void Update()
  {
    int fingerCount = 0;
    int fingersDown = 0;

    float dist = 0.0f;
    Vector2 lastPoint = Vector2.zero;
    // The distances between consecutive active touches are summed, so with two fingers dist is
    // their separation.
    foreach (var touch in Input.touches)
    {
      if ((touch.phase != TouchPhase.Ended) &&
          (touch.phase != TouchPhase.Canceled))
      {
        if (fingerCount > 0)
        {
          dist += Vector2.Distance(touch.position, lastPoint);
        }

        lastPoint = touch.position;

        fingerCount++;
      }

      if (touch.phase == TouchPhase.Began)
      {
        fingersDown++;
      }
    }

    if (fingerCount > 1)
    {
      // A frame in which a finger has just touched down is not read as zoom, but m_FingerDistance
      // is still updated as the baseline for the next frame.
      if (fingersDown == 0)
      {
        // For example, a spread from 200 to 232 over a 0.05 s frame gives 32 / 640 / 0.05 = 1.0,
        // which OnScroll turns into a scale factor of 1.1.
        var zoom_delta = -(m_FingerDistance - dist) / 640 / Time.deltaTime;
        OnScroll(zoom_delta);
      }
      m_FingerDistance = dist;
    }
    
  }

  private void OnScroll(float delta)
  {
    var factor = (delta / 10 + 1);
    m_TileScale *= factor;
    // The clamp reaches one unit beyond the 64 and 256 thresholds, so the checks below can still
    // fire.
    m_TileScale = Mathf.Clamp(m_TileScale, m_InitialTileSize / 2 - 1, 2 * m_InitialTileSize + 1);

    // Above 256 the zoom goes up one level and the scale resets to 128. All tiles go to the pool,
    // and Flush rebuilds the view at the new zoom. At zoom 16 the scale only stays clamped.
    if (m_TileScale > 2 * m_InitialTileSize && m_Zoom < 16)
    {
      m_TileScale = m_InitialTileSize;
      m_Zoom++;

      HideAllActiveTiles();
    }
    else if (m_TileScale < m_InitialTileSize / 2 && m_Zoom > 9)
    {
      m_TileScale = m_InitialTileSize;
      m_Zoom--;

      HideAllActiveTiles();
    }
    else
    {
      foreach (var tile in GetComponentsInChildren<Tile>())
      {
        tile.transform.localScale = new Vector3(m_TileScale, m_TileScale, 1);
        tile.transform.localPosition = TileToScreenPos(tile.x, tile.y, m_Zoom);
      }
    }

    UpdateMapItems();
    Flush();
  }

  private void OnDrag(Vector2 delta)
  {
    Vector3 d = delta;

    // The center is moved in fractional tile units, where drag pixels are divided by the tile
    // scale. Y is added because screen y is flipped in TileToScreenPos.
    Vector3 centreTile = WorldToTilePos(m_CenterCoords.x, m_CenterCoords.y, m_Zoom);
    centreTile.x -= d.x / m_TileScale;
    centreTile.y += d.y / m_TileScale;

    m_CenterCoords = TileToWorldPos(centreTile.x, centreTile.y, m_Zoom);
    
    foreach (var tile in GetComponentsInChildren<Tile>())
    {
      tile.transform.localScale = new Vector3(m_TileScale, m_TileScale, 1);
      tile.transform.localPosition = TileToScreenPos(tile.x, tile.y, m_Zoom);
    }

    UpdateMapItems();
    Flush();
  }

  private void UpdateMapItems()
  {
    foreach (var element in m_MapElements)
    {
      element.UpdateMap(this);
    }
  }

  public Vector3 WorldToTilePos(float lon, float lat, int zoom)
  {
    Vector3 pos = Vector3.zero;

    // This is the Web Mercator tile formula. Longitude 0 and latitude 0 at zoom 12 both give 2048,
    // the middle of a 4096-tile-wide map.
    pos.x = (float)((lon + 180.0) / 360 * (1 << zoom));
    pos.y = (float)((1.0 -
           Mathf.Log(Mathf.Tan(lat * Mathf.PI / 180.0f) + 1.0f / Mathf.Cos(lat * Mathf.PI / 180.0f)) / Mathf.PI) / 2.0 * (1 << zoom));

    return pos;
  }

  public Vector3 TileToWorldPos(float tile_x, float tile_y, int zoom)
  {
    Vector3 pos = Vector3.zero;

    // This inverts WorldToTilePos, so tile y 2048 at zoom 12 gives n = 0 and latitude 0.
    float n = Mathf.PI - 2.0f * Mathf.PI * tile_y / Mathf.Pow(2.0f, zoom);

    pos.x = tile_x / Mathf.Pow(2.0f, zoom) * 360.0f - 180.0f;
    pos.y = (float)(180.0 / Mathf.PI * (Mathf.Atan(FZMath.Sinh(n))));

    return pos;
  }

  public Vector3 TileToScreenPos(float tile_x, float tile_y, int zoom)
  {
    // The +0.5 targets the middle of the tile. The offset from the center is scaled and y is
    // negated, so the tile holding the center lands near the origin.
    Vector3 pos = m_TileScale * (new Vector3(tile_x + 0.5f, tile_y + 0.5f, 0.0f) - WorldToTilePos(m_CenterCoords.x, m_CenterCoords.y, zoom));
    pos.y = -pos.y;

    return pos;
  }

  public Vector3 WorldToScreenPos(float lon, float lat, int zoom)
  {
    var tile = WorldToTilePos(lon, lat, zoom);
    // Subtracting 0.5 cancels the +0.5 in TileToScreenPos, so the point itself is placed rather
    // than a tile middle.
    return TileToScreenPos(tile.x - 0.5f, tile.y - 0.5f, zoom);
  }


  public float Scale(float distance, float latitude)
  {
    // res halves with each zoom level. At latitude 0 and zoom 12 it is about 0.0382, so with scale
    // 128 a distance of 1 maps to about 13.1 units.
    float res = 156.54303f * Mathf.Cos(Mathf.Deg2Rad * latitude) / Mathf.Pow(2, zoom);

    return distance / res * (m_TileScale / 256);
  }

  public static void AddMapElement(IMapElement item)
  {
    m_MapElements.Add(item);

    // An element added before the map is enabled is not positioned here.
    if (m_Instance.enabled)
    {
      item.UpdateMap(m_Instance);
    }
  }

  public static void RemoveMapElement(IMapElement item)
  {
    m_MapElements.Remove(item);
  }

  public static void Refresh()
  {
    if (m_Instance.enabled)
    {
      m_Instance.UpdateMapItems();
    }
  }

  private void CreateTile(int x, int y, int zoom)
  {
    Tile new_tile = null;

    // Pooled tiles are reused first, and new objects are only instantiated when the pool is empty.
    if (m_HiddenTiles.Count() > 0)
    {
      // A pooled tile is reused. Show restarts its texture load for the new coordinates, and it
      // moves to their place at the current scale.
      new_tile = m_HiddenTiles.First();
      new_tile.Show(x, y, zoom);
      new_tile.transform.localScale = new Vector3(m_TileScale, m_TileScale, 0);
      new_tile.transform.localPosition = TileToScreenPos(x, y, zoom);
      m_HiddenTiles.Remove(new_tile);
    }
    else
    {
      new_tile = GameObject.Instantiate(m_TemplateTile) as Tile;
      if (new_tile)
      {
        new_tile.transform.parent = m_TileRoot != null ? m_TileRoot.transform : transform;
        new_tile.transform.localRotation = Quaternion.Euler(0, 0, 180);
        new_tile.transform.localScale = new Vector3(m_TileScale, m_TileScale, 0);
        new_tile.transform.localPosition = TileToScreenPos(x, y, zoom);
        new_tile.x = x;
        new_tile.y = y;
        new_tile.zoom = zoom;
        new_tile.gameObject.name = new_tile.tileName;
      }
    }

    if (new_tile)
    {
      m_Tiles.Add(new_tile);
    }
    else
    {
      Debug.LogError("Could not create a tile.");
    }
  }

  private bool ShouldLoad(Vector3 pos)
  {
    // A tile-sized box at the tile's screen position is tested against the collider's size
    // centered on the local origin, so only overlapping tiles count as visible.
    var bounds = new Bounds(TileToScreenPos((int)pos.x, (int)pos.y, m_Zoom), new Vector3(m_TileScale, m_TileScale, 10));
    var zeroBounds = new Bounds(Vector3.zero, m_BoxCollider.size);

    return zeroBounds.Intersects(bounds);
  }

  private void HideAllActiveTiles()
  {
    foreach (var tile in m_Tiles)
    {
      tile.Hide();
      m_HiddenTiles.Add(tile);
    }

    m_Tiles.Clear();
  }

  private void Flush()
  {
    foreach (var tile in m_Tiles)
    {
      if (!ShouldLoad(tile.tilePos))
      {
        tile.Hide();
        m_HiddenTiles.Add(tile);
      }
    }

    // Only shown tiles are kept, so the tiles just hidden leave the active list while staying in
    // the pool.
    m_Tiles = m_Tiles.Where(tile => tile.shown).ToList();

    // An empty set, on first run or after a zoom step, is seeded with the tile under the center so
    // there is something to grow from.
    if (m_Tiles.Count() == 0)
    {
      var tilePos = WorldToTilePos(m_CenterCoords.x, m_CenterCoords.y, m_Zoom);

      CreateTile((int)tilePos.x, (int)tilePos.y, m_Zoom);
    }

    var v3intComp = new Vector3iComp();
    // This query is deferred over the m_Tiles list, so later passes also see the tiles that
    // CreateTile added.
    var tilePositions = m_Tiles.Select(tile => tile.tilePos);
    IEnumerable<Vector3> sprouts = new System.Collections.Generic.List<Vector3>();

    // Each pass adds the visible neighbors that are not yet present. It stops when a pass adds
    // none. A pass adds tiles only if fewer than 50 existed when it began.
    do
    {
      sprouts = m_Tiles.SelectMany(tile => tile.Neighbors()).Distinct().Where(v => ShouldLoad(v) && !tilePositions.Contains(v, v3intComp) && m_Tiles.Count() < 50).ToList();
      foreach (var sprout in sprouts)
      {
        CreateTile((int)sprout.x, (int)sprout.y, m_Zoom);
      }
    }
    while(sprouts.Count() > 0);
  }

  private IEnumerator WaitForLocation()
  {
    do
    {
      // The GPS is polled every half second, and the first check comes only after the first wait.
      yield return new WaitForSeconds(0.5f);
    }
    while (!GPS.HasValidLocation());


    GPS.Location loc = GPS.CurrentLocation();

    // The center takes GPS longitude as x and latitude as y, the order that the conversion methods
    // expect.
    m_CenterCoords = new Vector2(loc.longitude, loc.latitude);

    Debug.Log("Map enabled");
    enabled = true;
    collider.enabled = true;
    Flush();
  }

}
