/*
 * Keeps the water game's score: each reward the water touches adds one point.
 */
using UnityEngine;
using UnityEngine.UI;

public class padManager : MonoBehaviour {
	public int score;
	public Text txt_score;

	public void getReward() {
		score++;
		txt_score.text = score.ToString();
	}
}
