/*
 * Replaces anything that hits the floor with an spl effect, then has waterCTRL check finish.
 */
using UnityEngine;

public class floorManager : MonoBehaviour {
	public GameObject spl;
	public waterManager waterCTRL;
	void OnTriggerEnter2D(Collider2D other) {
		Instantiate(spl,other.transform.position,Quaternion.identity);
		Destroy(other.gameObject);
		waterCTRL.checkFinish();
	}
}
