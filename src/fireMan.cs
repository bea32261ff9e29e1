/*
 * Drives one firefighter character with a NavMeshAgent through a loop of trips: fetch the
 * extinguisher, walk to the nearest burning firePoint in fr, spray it, then either pick the next
 * fire or walk back to the start position and disable itself. Update detects each arrival and
 * moves the fireExtingMode string to the next step. Each step then starts reTarget, which after a
 * short delay calls findTarget to set the destination for the new mode. isStay latches arrival so
 * each step runs once per trip, and fireManager starts a run by setting the mode to "waiting" and
 * activating this object.
 */
using UnityEngine;
using System.Collections;

public class fireMan : MonoBehaviour {

	public gameManager gameCTRL;

	public Transform body;
	public Transform lookAtPoint;
	public NavMeshAgent agent;

	public Animator anim;

	public Transform fireExting;
	public firePoint targetFire;
	public Vector3 startTarget;

	public bool isStay;

	public Vector3 startfireManTarget;

	public float defaultSpeed=2;
	public string fireExtingMode="getCapsul";

	public int workshpIndex=1;

	public System.Collections.Generic.List<firePoint> fr;

	public GameObject[] items;
	public ParticleSystem extingParticle;

	/// <summary>
	/// Showing or hiding item 3 also hides item 5.
	/// </summary>
	public void showItems(int item,bool flag){
		items[item].SetActive(flag);
		switch (item) {
		case 3:
			items[5].SetActive(false);
			break;
		}
		items [item].SetActive (flag);
	}
	// Use this for initialization
	void Start () {
		agent.speed=4;
		anim.SetFloat("speed",4);
		// Kept so the "getout" step can walk back here once no fire is left.
		startfireManTarget=transform.position;



	}
	public float delay=5;
	public float scl=1.1f;

	public enum stateEnum {
		wait,
		work,
		run,
		scare,
		scape,
		fireman,
		dead,
		changeJob,
		happy,
		shock,
		injure,
		idle,
		walk
	}
	public stateEnum state;
	/// <summary>
	/// Unknown names leave state unchanged; only "scare" also picks a new destination, through
	/// findTarget.
	/// </summary>
	public void changeState(string newState){
		switch(newState){
		case "wait":
			state=stateEnum.wait;
			break;
		case "scare":
			state=stateEnum.scare;
			findTarget();
			break;
		case "scape":
			state=stateEnum.scape;
			break;
		case "run":
			state=stateEnum.run;
			agent.speed=4;
			agent.acceleration=4;
			anim.SetFloat("speed",4);
			break;
		case "walk":
			state=stateEnum.walk;
			agent.speed=2;
			agent.acceleration=2;
			anim.SetFloat("speed",2);
			break;
		case "fireman":
			state=stateEnum.fireman;
			break;
		case "dead":
			state=stateEnum.dead;
			break;
		case "shock":
			state=stateEnum.shock;
			agent.speed=0;
			agent.acceleration=0;
			anim.SetFloat("speed",0);
			break;
		}
	}


	// Update is called once per frame
	void Update () {
		// While moving, the sprite's x scale takes the sign of the horizontal velocity so it faces
		// its direction of travel; for example, velocity.x -0.5 with scl 1.1 gives an x scale of
		// -1.1.
		if(lookAtPoint){
			body.LookAt(lookAtPoint);
			if(!isStay){
				body.localScale=new Vector3(Mathf.Sign(agent.velocity.x)*scl,scl,-scl);
			}
		}

		if(!isStay){
		// Counts as arrival when under 0.3 units away; isStay then stays true until reTarget
		// clears it, so each branch below runs once per trip.
		if(agent.remainingDistance<.3f){
				isStay=true;
				agent.speed=0;
				agent.acceleration=0;
				anim.SetFloat("speed",0);

				// Each branch sets the next mode before starting reTarget, because reTarget reads
				// the mode to choose its delay and findTarget reads it to choose the destination.
				if(fireExtingMode=="waiting"){
					agent.speed=4;
					anim.SetFloat("speed",4);
					agent.acceleration=2;
					fireExtingMode="getCapsul";
					anim.SetFloat("speed",0);
					StartCoroutine(reTarget());
					return;
				}
				if(fireExtingMode=="getCapsul"){
					
					fireExtingMode="gotoFire";
					// The extinguisher object is hidden and item 0 is shown in its place, so it
					// looks carried.
					fireExting.gameObject.SetActive(false);
					showItems(0,true);
					fireExting.transform.localPosition=new Vector3(0,0.7f,0.5f);
					StartCoroutine(reTarget());
					return;
				}
				if(fireExtingMode=="gotoFire"){

					fireExtingMode="shutFire";
					anim.SetBool("fireman",true);
					extingParticle.enableEmission=true;
					StartCoroutine(reTarget());
					return;
				}
				if(fireExtingMode=="shutFire"){
					fireExtingMode="waitForFire";
					anim.SetBool("fireman",false);
					StartCoroutine(reTarget());
					return;
				}
				if(fireExtingMode=="waitForFire"){
					fireExtingMode="getCapsul";
					anim.SetBool("fireman",false);
					StartCoroutine(reTarget());
					return;
				}
				// Final arrival back at startfireManTarget: the extinguisher is shown and reset to
				// its base pose, and the firefighter deactivates until fireManager.activate
				// enables it again.
				if(fireExtingMode=="getout"){
					
					fireExtingMode="off";
					anim.SetBool("fireman",false);
					fireExting.gameObject.SetActive(true);
					fireExting.GetComponent<fireManager>().reset();
					this.gameObject.SetActive(false);

					return;
				}
				
			}
		}
		Vector3 v  =agent.velocity;
		// The 0.1 threshold keeps the facing from flipping on tiny velocity jitter; unlike the
		// block above, z stays positive.
		if(Mathf.Abs(v.x)>.1){
				body.localScale=new Vector3(Mathf.Sign(agent.velocity.x)*scl,scl,scl);
		}
	}
	/// <summary>
	/// Only the "getCapsul", "gotoFire" and "shutFire" modes act here; any other mode leaves the
	/// destination as it is.
	/// </summary>
	public void findTarget(){
		if(fireExtingMode=="getCapsul"){
			agent.SetDestination(fireExting.position);
			isStay=false;
			agent.speed=defaultSpeed*2;
			agent.acceleration=defaultSpeed*2;
			anim.SetFloat("speed",4);
		}
		if(fireExtingMode=="gotoFire"){
			// Picks the nearest firePoint whose isAvailble is set. Starting at 100 means a fire
			// 100 units or more away is never chosen. With available fires at 5 and 8 units, the
			// 5-unit one wins; with none available, the index stays -1.
			float DistToFire=100;
			int firePlaceIndex=-1;
			int i=0;
			foreach (var fireObj in fr) {
				float currentDistToFire=Vector3.Distance(transform.position,fireObj.transform.position);
				if((currentDistToFire<DistToFire)&&(fireObj.isAvailble)){
					DistToFire=currentDistToFire;
					firePlaceIndex=i;
				}
				i++;
			}
			if(firePlaceIndex==-1){
				// With no fire left, the alarm is turned off and the extinguisher is reset.
				gameCTRL.isAlarm(false);
				extingParticle.enableEmission=false;
				fireExting.GetComponent<fireManager>().reset();

			}else{
				agent.SetDestination(fr[firePlaceIndex].transform.position);
				targetFire=fr[firePlaceIndex];
				isStay=false;
				agent.speed=defaultSpeed*2;
				agent.acceleration=defaultSpeed*2;
				anim.SetFloat("speed",4);
				extingParticle.enableEmission=false;
			}

		}
		if(fireExtingMode=="shutFire"){
			// Speed and acceleration drop to zero so the character stands still while spraying.
			// shutOff puts the fire out after its own wait, and reStartFireman picks the next job
			// three seconds later.
			agent.SetDestination(fireExting.position);
			isStay=false;
			agent.speed=defaultSpeed*0;
			agent.acceleration=defaultSpeed*0;
			anim.SetFloat("speed",0);
			StartCoroutine(targetFire.shutOff());
			fireExtingMode="waitForFire";
			StartCoroutine(reStartFireman());
			anim.SetBool("fireman",true);
			// Turns the sprite to face the fire.
			if(transform.position.x>targetFire.transform.position.x){
				body.localScale=new Vector3(-scl,scl,scl);
			}else{
				body.localScale=new Vector3(scl,scl,scl);
			}
		}
	}
	IEnumerator reTarget(){
		// The delay is 0.2 seconds between most steps, but 3 seconds when the new mode is
		// "shutFire", which gives the spray time before findTarget acts. The check runs when
		// StartCoroutine is called, before the first yield.
		delay=.2f;
		if(fireExtingMode=="shutFire"){
			delay=3;
		}
		yield return new WaitForSeconds(delay);
		findTarget();
		isStay=false;
	}
	public IEnumerator reTargetFast(){
		yield return new WaitForSeconds(2);
		findTarget();
		isStay=false;
	}

	/// <summary>
	/// Uses the same nearest-fire search as findTarget. If no fire is left, the mode becomes
	/// "getout" and the character returns to its start. Otherwise it heads to the next fire in
	/// "gotoFire" mode, which skips the trip back to the extinguisher.
	/// </summary>
	IEnumerator reStartFireman(){
		yield return new WaitForSeconds(3f);
		isStay=false;
		float DistToFire=100;
		int firePlaceIndex=-1;
		int i=0;
		foreach (var fireObj in fr) {
			float currentDistToFire=Vector3.Distance(transform.position,fireObj.transform.position);
			if((currentDistToFire<DistToFire)&&(fireObj.isAvailble)){
				DistToFire=currentDistToFire;
				firePlaceIndex=i;
			}
			i++;
		}
		if(firePlaceIndex==-1){
			gameCTRL.isAlarm(false);
			fireExtingMode="getout";
			agent.SetDestination(startfireManTarget);
			agent.speed=defaultSpeed*2;
			agent.acceleration=defaultSpeed*2;
			anim.SetFloat("speed",2);
			anim.SetBool("fireman",false);
			extingParticle.enableEmission=false;

		}else{
			agent.SetDestination(fr[firePlaceIndex].transform.position);
			targetFire=fr[firePlaceIndex];
			agent.speed=defaultSpeed*2;
			agent.acceleration=defaultSpeed*2;
			anim.SetBool("fireman",false);
			anim.SetFloat("speed",4);
			extingParticle.enableEmission=false;
		}
		if(fireExtingMode!="getout"){
			fireExtingMode="gotoFire";
		}
	}
}
