/*
 * Draws debug lines through Debug.DrawLine: a three-axis cross marker, a flat rectangle, a box
 * outline and a quad outline. DrawBounds builds eight corners from min and max and hands each face
 * to DrawQuad.
 */
using UnityEngine;

public static class FZDebug {
	public static void DrawMarker(Vector3 pos, Color col, float size = 2.0f) {
		Debug.DrawLine(pos + size * Vector3.up, pos - size * Vector3.up, col);
		Debug.DrawLine(pos + size * Vector3.right, pos - size * Vector3.right, col);
		Debug.DrawLine(pos + size * Vector3.forward, pos - size * Vector3.forward, col);
	}
	
	public static void DrawRect(Vector3 p1, Vector3 p2) {
		Vector3 dif = p2 - p1;
		// Only the x and z spans are used, so the rectangle lies flat at p1's height; e.g. p1
		// (0,5,0) and p2 (2,9,3) give four corners all at y 5.
		Vector3 upRight = new Vector3(0.0f, 0.0f, dif.z);
		Vector3 rightRight = new Vector3(dif.x, 0.0f, 0.0f);
		Debug.DrawLine(p1, p1 + upRight);
		Debug.DrawLine(p1 + upRight, p1 + upRight + rightRight);
		Debug.DrawLine(p1, p1 + rightRight);
		Debug.DrawLine(p1 + rightRight, p1 + upRight + rightRight);
	}
	
	public static void DrawBounds(Vector3 min, Vector3 max) {
		Vector3 diff = max - min;
		Vector3 x = new Vector3(diff.x, 0, 0);
		Vector3 y = new Vector3(0, diff.y, 0);
		Vector3 z = new Vector3(0, 0, diff.z);
		
		Vector3 A = min;
		Vector3 B = A + z;
		Vector3 C = B + x;
		Vector3 D = C - z;
		
		Vector3 E = A + y;
		Vector3 F = E + z;
		Vector3 G = F + x;
		Vector3 H = G - z;
		
		DrawQuad(A, B, C, D);
		DrawQuad(E, F, G, H);
		
		// The side faces share edges with the top and bottom faces, so those lines are drawn
		// twice.
		DrawQuad(A, E, H, D);
		DrawQuad(B, F, E, A);
		
		DrawQuad(C, G, F, B);
		DrawQuad(D, H, G, C);
		
	}
	
	public static void DrawQuad(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4) {
		Debug.DrawLine(p1, p2);
		Debug.DrawLine(p2, p3);
		Debug.DrawLine(p3, p4);
		Debug.DrawLine(p4, p1);
	}
}
