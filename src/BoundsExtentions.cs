using UnityEngine;

public static class BoundsExtentions
{
	/// <summary>
	/// Hits the horizontal plane through the box centre and clamps to x/z extents shrunk by
	/// rayRadius. Example: extents.x 2, rayRadius 0.5, offset x 3 gives 1.5.
	/// </summary>
	public static Vector3 GetClosestPointTo(this Bounds bounds, Ray ray, float rayRadius = 0) {
		// See if the ray intersects the plane of the box, and find the closest point on the plane to the wall.
		
		Plane plane = new Plane(Vector3.up, bounds.center);
		 
		float distance;
		if (plane.Raycast(ray, out distance))
		{
			Vector3 hitPoint = ray.origin + distance*ray.direction;
			Vector3 hitOffset = hitPoint - bounds.center;
			
			//We expect all the bounds to be axis aligned planes. 
			float xBound = bounds.extents.x - rayRadius;
			float zBound = bounds.extents.z - rayRadius;
			
			hitOffset.x = Mathf.Clamp(hitOffset.x,-xBound,xBound);
			hitOffset.z = Mathf.Clamp(hitOffset.z,-zBound,zBound);

			Vector3 result = bounds.center + hitOffset;
			return result;
		}

		return ray.origin; // if we don't intersect the plane before we hit it .. not sure if this can even happen.
	}				
	
	/// <summary>
	/// Returns a map moving the flat axis into z, e.g. y-flat gives (x,y,z) to (x,z,y). Sizes below
	/// 0.0001 count as flat.
	/// </summary>
	private static System.Func<Vector3, Vector3> PermuteToXY (Bounds bounds) {
		
		if (bounds.size.z < 0.0001f) {
			return v => v;
		}
		else if (bounds.size.y < 0.0001f) {
			return v => new Vector3(v.x, v.z, v.y);
		}
		else if (bounds.size.x < 0.0001f) {
			return v => new Vector3(v.z, v.y, v.x);
		}
		Debug.LogError("A bounds object of an axis aligned plane was expected. Size is:"+bounds.size);
		return v => v;
	}
}
