/*
 * The water game's paddle: while the finger is down the pad follows it along x, and the rewards
 * riding on it go along. Each reward the water touches adds one point.
 */
using UnityEngine;
using UnityEngine.UI;

public class padManager : MonoBehaviour {
	public int score;
	public Text txt_score;

	void Update() {
		if (Input.GetMouseButton(0)) {
			Vector3 finger = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			transform.position = new Vector3(finger.x, transform.position.y, transform.position.z);
		}
	}

	public void getReward() {
		score++;
		txt_score.text = score.ToString();
	}
}
