/*
 * Registers with TileLayer on Start, unregisters on destroy, and on each map update moves to the
 * screen position of its coordinates.
 */
using UnityEngine;

public class UIMapPin : MonoBehaviour, TileLayer.IMapElement
{
  public float longitude;
  public float latitude;

  void Start()
  {
    TileLayer.AddMapElement(this);
  }

  void OnDestroy()
  {
    TileLayer.RemoveMapElement(this);
  }

  public void UpdateMap(TileLayer layer)
  {
    gameObject.transform.localPosition = layer.WorldToScreenPos(longitude, latitude, layer.zoom);
  }

}
