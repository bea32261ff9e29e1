/*
 * Represents one extinguisher station tied to a fireMan. startFire gathers and relights the
 * firePoints whose machinID matches the fireman's workshpIndex and hands that list to him.
 * activate dispatches him when any of them is burning, and reset returns the extinguisher to where
 * it started. busy blocks a second dispatch until reset clears it.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class fireManager : MonoBehaviour {
	public bool busy;
	Vector3 basePos;
	Quaternion baseRot;
	public System.Collections.Generic.List<firePoint> fp;
	public fireMan myFireman;
	// Use this for initialization
	void Start () {
		basePos=transform.position;
		baseRot=transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	public void reset(){
		busy=false;
		myFireman.showItems(0,false);
		// The base pose is restored only when the extinguisher has been parented to something.
		if(transform.parent!=null){
			transform.parent=null;
			transform.rotation=baseRot;
			transform.position=basePos;
		}
	}
	public void startFire(){
		firePoint[] objs = (firePoint[]) FindObjectsOfType(typeof(firePoint));
		fp=objs.Where(x => x.machinID == myFireman.workshpIndex).ToList();
		myFireman.fr=fp;
		foreach(firePoint fire in fp){
			fire.gameObject.SetActive(true);
			fire.reset();

		}
	}
	public IEnumerator autoOff(){
		busy=true;
		yield return new WaitForSeconds(1);
		// Needs at least three entries in fp; each shutOff adds its own three-second wait before
		// that fire goes out.
		StartCoroutine(fp[0].shutOff());
		Debug.Log(fp[0].machinID);
		yield return new WaitForSeconds(2);
		StartCoroutine(fp[1].shutOff());
		Debug.Log(fp[0].machinID);

		yield return new WaitForSeconds(2);
		StartCoroutine(fp[2].shutOff());

		Debug.Log(fp[0].machinID);

		busy=false;
	}
	public void activate(){
		bool isBurning=false;
		foreach(firePoint fire in fp){
			if(fire.isAvailble){ isBurning=true; }
		}
		Debug.Log (isBurning);
		// busy stays set after a dispatch until reset is called, so repeated calls are ignored.
		if(busy==false){
			if(isBurning){
				myFireman.gameObject.SetActive(true);
				myFireman.fireExting=transform;
				myFireman.agent.SetDestination(myFireman.fireExting.position);
				myFireman.agent.speed=myFireman.defaultSpeed*2;
				myFireman.agent.acceleration=myFireman.defaultSpeed*2;
				myFireman.anim.SetFloat("speed",4);
				myFireman.fireExtingMode="waiting";
				myFireman.isStay=false;
				myFireman.findTarget();
				myFireman.extingParticle.enableEmission=false;
				busy=true;
			}
		}
	}
}
