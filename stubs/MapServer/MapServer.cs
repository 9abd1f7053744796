// Stand-in for CloudMade's tile and routing servers, on loopback only: a blank tile for any tile address, and a
// straight route of points between the start and end an address names ("lon,lat,lon,lat"), as [lat,lon] pairs.
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

public static class MapServer
{
	static HttpListener s_Listener;
	static string s_Address;
	static readonly byte[] s_Tile = new Texture2D(64, 64).EncodeToPNG();

	// Starts once, at the given loopback address or (null) on a free loopback port; returns the address.
	public static string Start(string address)
	{
		if (s_Listener != null)
			return s_Address;
		if (string.IsNullOrEmpty(address))
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		if (!new Uri(address).IsLoopback)
			throw new ArgumentException("The map server listens on loopback only, not " + address);
		s_Address = address.TrimEnd('/');
		s_Listener = new HttpListener();
		s_Listener.Prefixes.Add(s_Address + "/");
		s_Listener.Start();
		Task.Run(Serve);
		return s_Address;
	}

	static async Task Serve()
	{
		while (true)
		{
			HttpListenerContext c = await s_Listener.GetContextAsync();
			string path = c.Request.Url.AbsolutePath;
			Console.WriteLine("Map server: " + path);
			Match ends = Regex.Match(path, @"/(-?\d+(?:\.\d+)?),(-?\d+(?:\.\d+)?),(-?\d+(?:\.\d+)?),(-?\d+(?:\.\d+)?)/");
			byte[] body = path.EndsWith(".png") ? s_Tile : ends.Success ? Route(ends) : null;
			c.Response.StatusCode = body != null ? 200 : 404;
			if (body != null)
				await c.Response.OutputStream.WriteAsync(body);
			c.Response.Close();
		}
	}

	// Five points from start to end, in CloudMade's route_geometry form.
	static byte[] Route(Match ends)
	{
		float[] v = Enumerable.Range(1, 4).Select(i => float.Parse(ends.Groups[i].Value, CultureInfo.InvariantCulture)).ToArray();
		string points = string.Join(",", Enumerable.Range(0, 5).Select(i => string.Format(CultureInfo.InvariantCulture,
			"[{0:F6},{1:F6}]", Mathf.Lerp(v[1], v[3], i / 4f), Mathf.Lerp(v[0], v[2], i / 4f))));
		return Encoding.UTF8.GetBytes("{\"version\":0.3,\"status\":0,\"route_geometry\":[" + points + "]}");
	}
}
