/*
 * A fire spot: reset lights it by spawning a flame copy and setting isAvailble, and shutOff clears
 * the flag and destroys the copy after three seconds.
 */
using UnityEngine;
using System.Collections;

public class firePoint : MonoBehaviour {
	public int machinID;
	public Vector3 pos;
	public GameObject flame;
	public GameObject flameClone;
	public float DelayTime=4;
	public bool isAvailble=true;
	// Use this for initialization
	void Start () {
		pos=transform.position;
		// Starts unlit until reset is called.
		isAvailble=false;
	}
	public IEnumerator shutOff(){
		Debug.Log(machinID);
		yield return new WaitForSeconds(3);
		isAvailble=false;
		Destroy(flameClone);
	}
	public void reset(){
		isAvailble=true;
		flameClone=Instantiate(flame, transform.position+new Vector3(1,.6f,0), Quaternion.identity);
		flameClone.transform.eulerAngles=new Vector3(-90,0,0);
	}
}
