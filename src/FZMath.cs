/*
 * Static vector and scalar helpers: a signed turn angle, angle wrapping, flat and squared
 * distances, distance and closest point to a segment, clamped range mapping, and hyperbolic sine
 * and cosine built from Mathf.Exp.
 */
using UnityEngine;

public class FZMath {
	
	public static float SignedAngle(Vector3 dirA, Vector3 dirB) {
		Vector3 right = Vector3.Cross(Vector3.up, dirA);
		// The sign is positive when dirB lies to the right of dirA around the up axis; e.g. dirA
		// forward and dirB right gives +90.
		float direction = Vector3.Dot(dirB, right) >= 0 ? 1.0f: -1.0f;
		return direction*Vector3.Angle(dirA, dirB);
	}
	
	public static float Angle360(float angle) {
		// Adding 360 first lifts inputs from -360 upward into 0..360; e.g. -90 gives 270 and 450
		// gives 90.
		return (360.0f + angle)%360.0f;
	}
	
	public static float HorizontalDistance(Vector3 positionA, Vector3 positionB) {
		Vector3 offset = positionB - positionA;
		offset.y = 0.0f;
		return offset.magnitude;
	}
	
	public static float DistanceSquared(Vector3 positionA, Vector3 positionB) {
		return (positionB - positionA).sqrMagnitude;
	}
	
	public static float DistanceToLineSegment(Vector3 point, Vector3 lineStart, Vector3 lineEnd) {
		Vector3 delta = lineEnd - lineStart;
		Vector3 d = point - lineStart;
		float deltaLengthSquared = delta.sqrMagnitude;
		// This is the fraction along the segment where the point projects, 0 at lineStart and 1 at
		// lineEnd.
		float projectedLength = Vector3.Dot(delta, d)/deltaLengthSquared;
		
		if(projectedLength <= 0.0f) {
			return d.magnitude;
		} else if (projectedLength >= 1.0f) {
			return (point - lineEnd).magnitude;
		} else {
			Vector3 pointOnSegment = lineStart + delta*projectedLength;
			return (point - pointOnSegment).magnitude;
		}
	}
	
	public static Vector3 ClosestPointOnLineSegment(Vector3 point, Vector3 lineStart, Vector3 lineEnd) {
		Vector3 delta = lineEnd - lineStart;
		Vector3 d = point - lineStart;
		float deltaLengthSquared = delta.sqrMagnitude;
		float projectedLength = Vector3.Dot(delta, d)/deltaLengthSquared;
		Vector3 pointOnSegment = lineStart + delta*Mathf.Clamp(projectedLength, 0.0f, 1.0f);
		return pointOnSegment;
	}
	
	public static float MapToRange(float val, float fromRangeMin, float fromRangeMax, float toRangeMin, float toRangeMax) {
		// The fraction is clamped, so the result stays in the target range; e.g. 5 in 0..10 mapped
		// to 100..200 gives 150.
		float p = (val - fromRangeMin)/(fromRangeMax - fromRangeMin);
		p = Mathf.Clamp(p, 0.0f, 1.0f);
		return toRangeMin + p*(toRangeMax - toRangeMin);
	}
	
	public static float Sinh(float x) {
		return 0.5f*(Mathf.Exp(x)-Mathf.Exp(-x));
	}
	
	public static float Cosh(float x) {
		return 0.5f*(Mathf.Exp(x) + Mathf.Exp(-x));
	}
}
