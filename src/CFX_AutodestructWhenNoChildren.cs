/*
 * Destroys its GameObject on the first frame in which it has no children.
 */
using UnityEngine;

public class CFX_AutodestructWhenNoChildren : MonoBehaviour {

	void Update() {
		if(transform.childCount == 0) {
			Destroy(gameObject);
		}
	}
}
