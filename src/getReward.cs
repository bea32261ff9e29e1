/*
 * Gives padl's reward once on any trigger contact, then hides itself.
 */
using UnityEngine;

public class getReward : MonoBehaviour {
	public padManager padl;

	void OnTriggerEnter2D(Collider2D other) {
		padl.getReward();
        gameObject.SetActive(false);
	}
}
