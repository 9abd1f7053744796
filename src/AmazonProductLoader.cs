/*
 * Replaces the inherited ProductLoader Awake with an empty one, so nothing runs when this loader
 * wakes.
 */
using UnityEngine;

public class AmazonProductLoader : ProductLoader {

	protected override void Awake () {
	
	}
}
