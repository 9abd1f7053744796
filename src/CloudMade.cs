/*
 * Fetches map tile images and routes from web endpoints whose URLs are built by filling named
 * placeholders in string templates. A single instance is set in Awake and runs the coroutines
 * behind the static GetRoute and GetTile entry points, so it must exist before either is called.
 * Tiles are cached as PNG files under the persistent data path and named by zoom and coordinates.
 * The cache is wiped whenever the tile template plus theme differs from the value stored in
 * PlayerPrefs. Route responses are parsed into (longitude, latitude) points and delivered through
 * the onRouteRecieved event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using System.IO;
using System;
using System.ComponentModel;
using System.Globalization;

public class CloudMade : MonoBehaviour 
{
  /// <summary>
  /// GetTile spreads tile requests across these prefixes by (x + y) % 3, so tile (5, 7) uses index
  /// 0 and tile (5, 8) uses index 1.
  /// </summary>
  static string[] m_Servers = { "a", "b", "c" };

  static CloudMade m_Instance;
  public string    m_CloudMadeAPIKey = "YOUR_CLOUDMADE_API_KEY";
  public string    m_RouteURL = "http://navigation.cloudmade.com/{api_key}/api/0.3/{start_lon},{start_lat},{end_lon},{end_lat}/{trans_mode}/shortest.js?offRoutes=false";
  public string    m_TileURL = "http://{server}.tile.cloudmade.com/{api_key}/{theme_id}/64/{zoom}/{x}/{y}.png";
  public string    m_ThemeID = "999";

  /// <summary>
  /// This key stands for the current tile source, so changing either the template or the theme
  /// makes TryClearTileCache delete the PNGs cached so far.
  /// </summary>
  private string fileCache
  {
    get
    {
      return m_TileURL + m_ThemeID;
    }
  }

  /// <summary>
  /// Handlers get the parsed points as x = longitude and y = latitude. The empty delegate lets the
  /// event be raised with no subscribers.
  /// </summary>
  public static event System.Action<List<Vector2>> onRouteRecieved = delegate {};

  /// <summary>
  /// Coordinates are formatted with the invariant culture, so the decimal separator is a dot
  /// whatever the device locale is.
  /// </summary>
  public static void GetRoute(Vector2 start, Vector2 destination, string mode = "car")
  {
    var map = new
    {
		api_key = m_Instance.m_CloudMadeAPIKey,
		start_lon = start.x.ToString(CultureInfo.InvariantCulture),
		start_lat = start.y.ToString(CultureInfo.InvariantCulture),
	    end_lon = destination.x.ToString(CultureInfo.InvariantCulture),
	    end_lat = destination.y.ToString(CultureInfo.InvariantCulture),
		trans_mode = mode
    };
    
    // ToDict turns the anonymous object's property names into keys that match the {api_key},
    // {start_lon} and other placeholders of the template.
    var url = m_Instance.m_RouteURL.FormatWith(ToDict(map));

    m_Instance.StartCoroutine(StartRouteRequest(url));
  }

  public static void GetTile(int x, int y, int z, Texture2D tex, System.Action show)
  {
    var fileName = TileFileName(x, y, z);

    // On a cache hit the texture is loaded and show runs before this method returns, and no
    // request is made.
    if (File.Exists(fileName))
    {
      var bytes = File.ReadAllBytes(fileName);
      tex.LoadImage(bytes);
      show();
      return;
    }

    var map = new
    {
        api_key = m_Instance.m_CloudMadeAPIKey,
        server = m_Servers[(x + y) % 3],
        zoom = z,
        x = x,
        y = y,
        theme_id = m_Instance.m_ThemeID
    };

    var url = m_Instance.m_TileURL.FormatWith(ToDict(map));

    m_Instance.StartCoroutine(GetTileFromServer(url, fileName, tex, show));
  }

  void Awake()
  {
    // The first instance becomes the persistent one that the static methods use. Any later copy
    // removes this component.
    if (m_Instance == null)
    {
      m_Instance = this;
      DontDestroyOnLoad(this);
    }
    else
    {
      Destroy(this);
    }

    TryClearTileCache();
  }

  private void TryClearTileCache()
  {
    // This runs on first launch, when no key is stored, or when the stored key differs from the
    // current source.
    if (!PlayerPrefs.HasKey("fileCache") || (PlayerPrefs.GetString("fileCache") != fileCache))
    {
    	var di = new DirectoryInfo(Application.persistentDataPath);
    	// A "*.png" search pattern can also match longer extensions that begin with png, so the
    	// extension is checked exactly.
    	var pngs = di.GetFiles("*.png").Where(p => p.Extension == ".png").ToArray();

        foreach (var png in pngs)
        {
          try
		  {
			// Attributes such as read-only are cleared so the delete isn't refused. A failure on
			// one file is swallowed so the others still get deleted.
			png.Attributes = FileAttributes.Normal;
            System.IO.File.Delete(png.FullName);
          }
		  catch
		  {

          }
        }

        // The key is stored only after the deletion pass, so it describes the files that remain.
        PlayerPrefs.SetString("fileCache", fileCache);
        PlayerPrefs.Save();
    }
  }

  private static IEnumerator GetTileFromServer(string url, string filename, Texture2D tex, System.Action show)
  {  
    var www = new WWW(url);
    yield return www;

    // On success the texture is filled, written to the cache, and then show runs. On error it
    // waits 10 s and starts a new coroutine with the same arguments, repeating until a download
    // succeeds.
    if (www.error == null)
    {
      www.LoadImageIntoTexture(tex);
      www.Dispose();
      SaveTexture(filename, tex);
      show();
    }
    else
    { 
      Debug.LogError("Texture failed to load: " + www.error + "\nRetrying in 10s");
      www.Dispose();
      yield return new WaitForSeconds(10);
      m_Instance.StartCoroutine(GetTileFromServer(url, filename, tex, show));
    }
  }

  private static IEnumerator StartRouteRequest(string url)
  {  
    var www = new WWW(url);
    yield return www;

    if (www.error == null)
    {
      List<Vector2> result = new List<Vector2>();

      // This matches bracketed pairs such as [12.5,-3.25]. Each number needs a decimal point, so a
      // pair written as integers is not matched.
      Regex reTwoFloats = new Regex(@"\[[\-0-9]+\.[\-0-9]+,[\-0-9]+\.[\-0-9]+\]");
      Regex reFloat = new Regex(@"[\-0-9]+\.[\-0-9]+");

      foreach (Match match in reTwoFloats.Matches(www.text))
      {
        var floats = new List<float>();
        foreach (Match f in reFloat.Matches(match.Value))
        {
          floats.Add((float)System.Convert.ToDouble(f.Value, CultureInfo.InvariantCulture));
        }

        // The first number becomes y and the second becomes x. For example [51.5,-0.12] yields
        // (-0.12, 51.5), the (longitude, latitude) order that GetRoute takes.
        Vector2 point = new Vector2(floats[1], floats[0]);

        result.Add(point);
      }
      www.Dispose();
      
      onRouteRecieved(result);
    }
	else
	{
      Debug.LogError("Route requist failed: " + www.error);
      www.Dispose();
	}
    yield return null;
  }


  private static void SaveTexture(string filename, Texture2D tex)
  {
    // The texture is re-encoded to PNG instead of the downloaded bytes being stored.
    // FileMode.Create overwrites any earlier file of that name.
    byte[] bytes = tex.EncodeToPNG();
    FileStream stream = File.Open(filename, FileMode.Create);
    BinaryWriter bw = new BinaryWriter(stream);
    bw.Write(bytes);
    stream.Close();
  }

  public static string TileFileName(int x, int y, int z)
  {
    // Reads and writes share this path. For example, zoom 12, x 2047 and y 1362 give
    // ".../12-2047-1362.png".
    return Application.persistentDataPath + "/" + z + "-" + x + "-" + y + ".png";
  }

  /// <summary>
  /// This reflects over the public properties of obj and stores each value as a string keyed by the
  /// property name. It returns null when obj is null.
  /// </summary>
  private static Dictionary<string, string> ToDict(System.Object obj)
  {
      Dictionary<string, string> result = null;
      if (obj != null)
      {
          result = new Dictionary<string, string>();
          PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj);
          foreach (PropertyDescriptor property in properties)
          {
              result.Add(property.Name, property.GetValue(obj).ToString());
          }
      }

      return result;
  }
}
