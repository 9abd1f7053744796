/*
 * Replaces the inherited ProductLoader Awake with an empty one and exposes a licence key string
 * that can be set in the Inspector.
 */
using UnityEngine;

public class AndroidProductLoader : ProductLoader {

	public string m_GoogleLicenceKey;

	protected override void Awake () {
	
	}
}
