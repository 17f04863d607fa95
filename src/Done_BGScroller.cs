/*
 * Scrolls the object leftward from its start position in an endless repeating loop.
 */
using UnityEngine;

public class Done_BGScroller : MonoBehaviour {

	public float scrollSpeed;
	public float tileWidth;

	Vector3 startPosition;

    void Start() {
		startPosition = transform.position;
	}

    void Update() {
		// Repeat wraps the travelled distance into [0, tileWidth); speed 2 and width 10 at 6
		// seconds gives 2.
		float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileWidth);
		transform.position = startPosition + Vector3.left * newPosition;
	}
}
