/*
 * Ends a water game round. Each drop in play is a child of waterParent; once the floor has taken the
 * last one, the finish panel shows, and a score above the best becomes the record, kept in prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class waterManager : MonoBehaviour {
	public padManager pad;
	public Transform waterParent;
	public GameObject finishPanel;
	public Text txt_best;
	public int bestRec;

	void Start() {
		bestRec = PlayerPrefs.GetInt("waterRec", 0);
		txt_best.text = bestRec.ToString();
	}

	public void checkFinish() {
		StartCoroutine(finishWhenEmpty());
	}

	IEnumerator finishWhenEmpty() {
		// The drop the floor has just splashed is removed at the end of this frame.
		yield return null;
		if (waterParent.childCount > 0)
			yield break;
		finishPanel.SetActive(true);
		if (pad.score > bestRec) {
			bestRec = pad.score;
			PlayerPrefs.SetInt("waterRec", bestRec);
			txt_best.text = bestRec.ToString();
		}
	}
}
