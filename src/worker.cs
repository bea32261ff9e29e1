/*
 * A Unity component that moves one factory worker between work points with a NavMeshAgent. It
 * plays work animations and props, and tracks the mental and health rates shown in a mood bubble.
 * Update measures how far the worker is from the current target; on arrival it stops the agent and
 * starts reTarget, which waits, adjusts the rates and calls findTarget to pick the next
 * destination, so the two form a loop. A workshop change steps changeWorkshopState from 0 to 1 to
 * 2: walk to startTarget, teleport to the new workshop's base target, then resume work. Rest, hurt
 * and treadmill visits seat the worker at a free restPoint, count down 60 seconds in CheckIfRest,
 * then returnFromfRest restores the rates and work.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class worker : MonoBehaviour {
	public Transform body;

	public Transform prelookAtPoint;
	public Transform nextlookAtPoint;
	public Transform lookAtPoint;

	public NavMeshAgent agent;
	/// <summary>
	/// Index of the previous work or scare point; -1 means none yet, which gives reTarget a fixed
	/// 20 s delay and blocks the arrival handling for work and idle in Update.
	/// </summary>
	public int lastPoint=-1; 
	public int currentPoint = -1;
	public float defaultSpeed = 2;

	public workingPoint workPoint;
	public List<scaringPoint> scarePoints;

	public Animator anim;

	public Material[] clotes;
	public Material[] clotesF;

	/// <summary>
	/// Compared against 0.25 in Update to detect arrival; SetWorkshop sets it to 99 so an old
	/// arrival is not reused.
	/// </summary>
	public float dist;
	/// <summary>
	/// Set on arrival so the arrival block in Update runs once per leg; findTarget and reTarget
	/// clear it again.
	/// </summary>
	public bool isStay;
	public bool isStar;
	bool workAvailble;
	public int mentalRate = 100;
	public int healthRate = 100;
	public Vector3 startTarget;

	public int RestId;
	public gameManager gameCTRL;
	bool isforceWork;
	public GameObject mentalUI;
	public Image mentalbg;
	public Image mentalIcon;
	public Image mentalIconImg;
	public Text mentalText;
	public Sprite[] mentalBgSprite;
	public Sprite[] mentalIconList;
	public int avatarId;
	public worker workerClass;
	public int mentalIndex;
	public int experiense;

	/// <summary>
	/// -1 until the first SetWorkshop call, 0 when settled or walking out, 1 while teleporting, 2
	/// after teleporting while the final findTarget is pending.
	/// </summary>
	public int changeWorkshopState = -1;
	public bool changeWorkshop = false;

	//workShop
	public enumClass.workingEnum workshop;
	public enumClass.workingEnum preWorkshop;

	public int workshpIndex = 1;

	public enum stateEnum
	{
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
		walk,
		rest,
		hurt,
		tredmil
	}
	public stateEnum state;
	public bool isMan;
	public int nameID;
	public int familyID;
	public int proffID;
	public int level;
	public int grade;

	public GameObject[] items;
	public ParticleSystem extingParticle;
	public int randomJob;
	public bool isTalking;

	public float delay=20;
	public float scl = 1.1f;
	public bool newGenerate;
	public Image restIcon;
	public Image restIcon_fill;
	public Sprite[] restSprites;

	/// <summary>
	/// Built in Start with one random length per worker and shared by showTalk and backtoWork.
	/// </summary>
	WaitForSeconds delayTalk;
	WaitForSeconds delayFast = new WaitForSeconds(2);
	WaitForSeconds delayRest1 = new WaitForSeconds(1);

	void Start (){
		delayTalk = new WaitForSeconds (Random.Range(4f, 8f));

		mentalIconImg = mentalIcon.GetComponent<Image> ();

		// Workers loaded as idle, hurt, resting or already hurt keep that state; all others start
		// working.
		if (state != stateEnum.idle && state != stateEnum.hurt && state != stateEnum.rest  && !isHurt) {
			state = stateEnum.work;
		}
		if (!gameCTRL) {
			gameCTRL = FindObjectOfType<gameManager> ();
		}
			
		if (!lookAtPoint) {
			lookAtPoint = gameCTRL.lookAtPoints[workshpIndex];
		}
		if (workPoint) {
			agent.SetDestination(workPoint.pos);
		}

		// Only scare points whose machinID equals the workshop index are used; SetWorkshop
		// rebuilds this list.
		scarePoints = gameCTRL.totalscarePoints.Where (x=>x.machinID == workshpIndex).ToList();

		// A newly generated worker walks in at speed 1 and stays "new" for 5 s through
		// newToNormal; while new, changeJobAnimate only retargets and reTarget waits just 2 s.
		if (newGenerate) {
			agent.speed = 1;
			anim.SetFloat ("speed",2);
			StartCoroutine ( newToNormal ());
			body.localScale = new Vector3 (scl, scl, -scl);
		} else {
			agent.speed = 0;
			anim.SetFloat ("speed",0);
		}
	}
		
	public float defaultWorkDelay = 30;
	/// <summary>
	/// After one delayTalk, shows a random line from gameCTRL.talks only if the bubble is hidden,
	/// mood is full and the worker is working; after a second delay it hides the bubble again if
	/// mood is still 100.
	/// </summary>
	public IEnumerator showTalk()
	{

		yield return delayTalk;
		if (!mentalUI.activeSelf && mentalRate >= 100 && state == stateEnum.work ) {
			mentalUI.SetActive(true);
			isTalking = true;
			mentalIconImg.enabled = false;
			mentalbg.sprite = mentalBgSprite[1];
			mentalText.text = gameCTRL.talks[Random.Range(0,gameCTRL.talks.Length)];
		}

		yield return delayTalk;
		mentalIconImg.enabled = true;
		isTalking = false;
		if (mentalRate >= 100) {
			mentalUI.SetActive(false);

		}
	}

	/// <summary>
	/// Integer division maps the rate to an icon index: 100 gives 0, 75 gives 10-7=3 and 0 gives
	/// 10, so mentalIconList needs 11 entries to cover 0..100; any rate below 100 forces the bubble
	/// on and cancels a talk.
	/// </summary>
	public void calculateMental(){
		
		mentalIndex = (10-(mentalRate/10));
		mentalIcon.sprite = mentalIconList[mentalIndex];
		if (mentalRate == 100) {
			if (!isTalking) {
				mentalUI.SetActive (false);
			}
		} else {
			mentalUI.SetActive (true);
			isTalking = false;
			mentalbg.sprite = mentalBgSprite [0];
			mentalIcon.GetComponent<Image> ().enabled = true;
			mentalText.text = string.Empty;
			mentalbg.sprite = mentalBgSprite [0];
		}
	}

	/// <summary>
	/// The first call (state -1) only records the workshop and applies rush speed; a later call
	/// with a different index releases the old work point, sends the worker toward startTarget,
	/// moves the worker count between factories and enters changeJob.
	/// </summary>
	public void SetWorkshop(int index) {
		if (changeWorkshopState > -1) {
			preWorkshop = workshop;

		}
		workshop = (enumClass.workingEnum)index;
		workshpIndex = index;

		if (changeWorkshopState > -1) {
			if (preWorkshop != workshop) {
				workPoint.isAvailble = true;
				lastPoint = -1;
				if (agent.enabled) {
					agent.SetDestination (startTarget);

				}
				dist = 99;

				scarePoints.Clear ();
				changeJobAnimate (false);
				// After 2 s findTarget runs in changeJob state 0 and sends the worker to
				// startTarget at double speed.
				StartCoroutine (reTargetFast ());
				scarePoints = gameCTRL.totalscarePoints.Where (x => x.machinID == workshpIndex).ToList ();
				changeWorkshop = true;
				changeWorkshopState = 0;
				// The previous workshop's enum value, cast to int, indexes the same count array as
				// workshpIndex.
				gameCTRL.factoryWorkerCount [(int)preWorkshop]--;
				gameCTRL.factoryWorkerCount [workshpIndex]++;


				// forceWork runs before the state becomes changeJob, so rush speed still applies
				// if the worker was working.
				forceWork (gameCTRL.factories [workshpIndex].uiClass.isRush);
				state = stateEnum.changeJob;
			}
		} else {
			changeWorkshopState = 0;
			preWorkshop = workshop;
			forceWork (gameCTRL.factories [workshpIndex].uiClass.isRush);
		}
		// Runs on every call, even when the workshop did not change.
		gameCTRL.resetAllMachins ();
	}
		
	public enum insureEnum
	{
		none,
		life,
		health,
		full
	}
	public insureEnum insure;
	/// <summary>
	/// Indices are offset by one (1 maps to none, 4 maps to full); other values leave insure
	/// unchanged. reTarget adds (int)insure * 8 per cycle, so full insurance adds 24.
	/// </summary>
	public void SetInsure(int index){
		switch(index){
		case 1:
			insure = insureEnum.none;
			break;
		case 2:
			insure = insureEnum.life;
			break;
		case 3:
			insure = insureEnum.health;
			break;
		case 4:
			insure = insureEnum.full;
			break;
		}
	}


	/// <summary>
	/// The flag is always stored for findTarget, but speeds change only in the work state; rush
	/// doubles the agent speed, acceleration and animator speed.
	/// </summary>
	public void forceWork(bool isForce){
		isforceWork = isForce;
		if (state == stateEnum.work) {
			if (isforceWork) {
				changeJobAnimate (false);
				if (agent.enabled) {
					agent.speed = defaultSpeed * 2;
					agent.acceleration = defaultSpeed * 2;
				}
				anim.SetFloat ("speed", 4);
				anim.speed = 2;
			} else {
				changeJobAnimate (false);
				if (agent.enabled) {
					agent.speed = defaultSpeed;
					agent.acceleration = defaultSpeed;
				}
				anim.SetFloat ("speed", 1);
				anim.speed = 1;
				if (mentalRate < 80) {
					anim.SetBool ("sad", true);
				} else {
					anim.SetBool ("sad", false);
				}
			}
		}
	}

	public float lastRetargetTime;
	public float lastFindtargetTime;

	restPoint restpoint;
	/// <summary>
	/// Unknown names do nothing; rest, hurt and tredmil start findTargetRest with the current
	/// RestId.
	/// </summary>
	public void changeState(string newState){
		switch (newState) {
		case "work":
			state = stateEnum.work;
			if(!retire) changeJobAnimate (true);
			break;
		case "wait":
			state = stateEnum.wait;
			break;
		case "scare":
			state = stateEnum.scare;
			findTarget ();
			break;
		case "rest":
			state = stateEnum.rest;
			anim.SetFloat ("speed", 0);
			changeJobAnimate (false);
			anim.speed = 1;
			StartCoroutine( findTargetRest (RestId));
			break;
		case "scape":
			state = stateEnum.scape;
			break;
		case "run":
			state = stateEnum.run;
			agent.speed = 4;
			agent.acceleration = 4;
			anim.SetFloat ("speed", 4);
			break;
		case "walk":
			state = stateEnum.walk;
			agent.speed = 2;
			agent.acceleration = 2;
			anim.SetFloat ("speed", 2);
			if (mentalRate < 80) {
				anim.SetBool ("sad", true);
				agent.speed = 1;
			} else {
				anim.SetBool ("sad", false);
			}
			break;
		case "dead":
			state = stateEnum.dead;
			break;
		case "hurt":
			state = stateEnum.hurt;
			anim.SetFloat ("speed", 0);
			anim.SetInteger ("workState", 13);
			anim.speed = 1;
			StartCoroutine( findTargetRest (RestId));
			break;
		case "tredmil":
			state = stateEnum.tredmil;
			anim.SetFloat ("speed", 0);
			anim.SetInteger ("workState", 0);
			anim.SetBool ("sad", false);
			anim.speed = 1;
			StartCoroutine( findTargetRest (RestId));
			break;
		case "idle":
			// Idle takes effect only once the agent has already stopped, so a walking worker is
			// not frozen mid-path.
			if (state != stateEnum.idle && agent.speed == 0) {
				state = stateEnum.idle;
				anim.SetBool ("sad", false);
				agent.speed = 0;
				agent.acceleration = 0;
				anim.SetFloat ("speed", 0);
				changeJobAnimate (false);
				anim.speed = 1;
			}
			break;
		case "shock":
			state = stateEnum.shock;
			agent.speed = 0;
			agent.acceleration = 0;
			anim.SetFloat ("speed", 0);
			break;
		case "injure":
			state = stateEnum.injure;
			agent.speed = 0;
			agent.acceleration = 0;
			anim.SetFloat ("speed", 0);
			break;
		case "happy":
			state = stateEnum.happy;
			agent.speed = 0;
			agent.acceleration = 0;
			anim.SetFloat ("speed", 0);
			StartCoroutine(backtoWork (5));
			break;
		case "happyRetire":
			state = stateEnum.happy;
			changeJobAnimate (false);
			agent.speed = 0;
			agent.acceleration = 0;
			anim.SetFloat ("speed", 0);
			anim.SetInteger ("workState", 10);
			break;
		}
	}

	void Update () {
		if (changeWorkshopState < 2) {
			if (workPoint) {
				if (state == stateEnum.work) {
					// In the work state, dist is the straight-line distance to the work point
					// rather than the agent's remaining path.
					dist = Vector3.Distance (transform.position, workPoint.pos);
				} else if (agent.enabled) {
					dist = agent.remainingDistance;
				}
			}

		}
		if (!isStay && dist<0.25f)
		{
			isStay = true;
			if (state != stateEnum.scare) {
				agent.speed = 0;
				agent.acceleration = 0;
				anim.SetFloat ("speed", 0);
			}

			if (state == stateEnum.idle && lastPoint!=-1) {
				changeState ("idle");
			}

			if (state == stateEnum.work && lastPoint != -1) {
				if (!isHurt) {
					changeJobAnimate (true);
				}
				if (gameCTRL.factories [(int)workshop].uiClass.stop || gameCTRL.factories [(int)workshop].uiClass.durationToEnd < 1) {
					changeState ("idle");
				}
			}
			// Reaching startTarget during a job change moves to step 1, and findTarget then
			// teleports the worker.
			if (state == stateEnum.changeJob && changeWorkshopState == 0) {
				changeWorkshopState = 1;
				findTarget ();
			}
			// Every arrival schedules reTarget, which calls findTarget and so picks the next leg.
			StartCoroutine (reTarget ());
		}


		if (lookAtPoint) {
			body.LookAt (lookAtPoint);

			// While resting the body still faces lookAtPoint, but the facing flips below are
			// skipped so the fixed rest scale stays.
			if (RestId != 0)
				return;
			
			if (!isStay) {
				// While moving, the sign of velocity.x mirrors the body; for example, velocity.x
				// of -0.3 gives an x scale of -scl. The z scale stays -scl everywhere.
				body.localScale = new Vector3 (Mathf.Sign (agent.velocity.x) * scl, scl, -scl);
			} else {
				if (state == stateEnum.work || state == stateEnum.idle) {
					if (currentPoint != -1 && workPoint) {
						body.localScale = new Vector3 (scl * workPoint.axis, scl, -scl);
					}
				}
			}

		}





	}

	/// <summary>
	/// Plays the happy pose and a sound, waits delayTalk, then idles if the factory is stopped or
	/// resumes the last randomJob.
	/// </summary>
	public IEnumerator backtoWork(int time){
		state = stateEnum.happy;
		gameCTRL.hamCTRL.player.PlayOneShot (gameCTRL.hamCTRL.sfx [6]);
		anim.SetInteger("workState" , 10);
		anim.SetFloat("speed" , 2);
		agent.speed=0;
		yield return delayTalk;
		state = stateEnum.work;
		anim.SetInteger("workState" , 0);
		yield return new WaitForSeconds(0.1f);
		if (gameCTRL.factories [(int)workshop].uiClass.stop) {
			changeState ("idle");
		} else {
			anim.SetInteger ("workState", randomJob);
			changeState ("work");
		}
	}

	public void showItems(int item,bool flag){
		items [item].SetActive (flag);

	
		// Showing or hiding item 3 also hides item 5.
		switch (item) {
		case 3:
			items [5].SetActive (false);
			break;
		default:
			break;
		}
		items [item].SetActive (flag);
	}
		
	/// <summary>
	/// Ignored while hurt. False hides props 0 to 5; true picks a job pose from the workshop's
	/// range (Random.Range excludes the max: workshops 1–2 give 1..4, 3–6 give 5..7, 7–8 give 6..7;
	/// 0 and 9 keep the old value).
	/// </summary>
	public void changeJobAnimate(bool flag){
		if (isHurt) {
			return;
		}
		Debug.Log ("who call" + flag.ToString ());
		if (!flag) {
			
			items [0].SetActive (false);
			items [1].SetActive (false);
			items [2].SetActive (false);
			items [3].SetActive (false);
			items [4].SetActive (false);
			items [5].SetActive (false);

			anim.SetInteger ("workState", 0);
		} else {
			if(!newGenerate) {
				switch (workshpIndex) {
				case 0:
					break;
				case 1:
					randomJob = Random.Range (1, 5);
					break;
				case 2:
					randomJob = Random.Range (1, 5);
					break;
				case 3:
					randomJob = Random.Range (5, 8);
					break;
				case 4:
					randomJob = Random.Range (5, 8);
					break;
				case 5:
					randomJob = Random.Range (5, 8);
					break;
				case 6:
					randomJob = Random.Range (5, 8);
					break;
				case 7:
					randomJob = Random.Range (6, 8);
					break;
				case 8:
					randomJob = Random.Range (6, 8);
					break;
				case 9:
					break;
				}
				if (!delayForHurt) {
					// Values 86..99 pass, a 14% chance, only at level 12 or higher and only for
					// the workshop in view; delayForHurt skips one roll after a hurt rest.
					if (gameCTRL.CreatedLevel >= 12 && gameCTRL.level >= 12 && (Random.Range(0,100) > 85)  && workshpIndex == gameCTRL.viewid) {
						randomJob = 9;
						isHurt = true;
						mentalRate = 0;
						state = stateEnum.hurt;
						gameCTRL.saveWorkerList ();
					}
				} else {
					delayForHurt = false;
				}

				anim.SetInteger ("workState", randomJob);

				if (randomJob < items.Length && items[randomJob]) {
					items [randomJob].SetActive (true);
				}
			} else {
				StartCoroutine (	reTarget());
			}
		}
	}

	IEnumerator newToNormal(){
		yield return new WaitForSeconds (5);
		newGenerate = false;
	}
		
	public void findTarget()
	{
		if (state == stateEnum.work && !isHurt) {
			lastFindtargetTime = Time.time;
			changeJobAnimate (false);
			// The factory is given lastPoint when choosing the next work point; the agent speed is
			// defaultSpeed, dropped to 1 when mood is below 80, or doubled under rush.
			workPoint = gameCTRL.factories [workshpIndex].FindworkPoint (lastPoint);
			currentPoint = workPoint.index;
			lastPoint = currentPoint;
			if (agent.enabled) {
				agent.SetDestination (workPoint.pos);
			}
			isStay = false;
			if(!isforceWork){
				agent.speed = defaultSpeed;
				agent.acceleration = defaultSpeed;
				anim.SetFloat ("speed",2);
				if (mentalRate < 80) {
					anim.SetBool ("sad", true);
					agent.speed = 1;
				} else {
					anim.SetBool ("sad", false);
				}
			}else{
				agent.speed = defaultSpeed*2;
				agent.acceleration = defaultSpeed*2;
				anim.SetFloat ("speed",4);
			}
		}

		if (state == stateEnum.scare) {
			// Up to Count random draws look for an index different from lastPoint; with a single
			// scare point the same one is reused.
			for (int i = 0; i < scarePoints.Count ; i++) {
				currentPoint = Random.Range (0,scarePoints.Count);
				if (lastPoint != currentPoint) {
					break;
				}
			}
			lastPoint = currentPoint;
			agent.SetDestination (scarePoints [currentPoint].transform.position);
			isStay = false;
			agent.speed = defaultSpeed*2;
			agent.acceleration = defaultSpeed*2;
			anim.SetFloat ("speed",4);

		}

		if (state == stateEnum.changeJob) {
			// Step 2 re-enables the agent and returns to work with lastPoint and currentPoint set
			// to 0.
			if (changeWorkshopState == 2) {
				agent.enabled = true;
				Debug.Log ("transform Complete");
				changeWorkshopState = 0;
				state = stateEnum.work;
				agent.acceleration = 0;
				dist = 0;
				anim.SetFloat ("speed", 0);
				lastPoint = 0;
				currentPoint = 0;
				lookAtPoint = gameCTRL.lookAtPoints [workshpIndex];
			}
			else if (changeWorkshopState == 0) {
				agent.SetDestination (startTarget);
				isStay = false;
				agent.speed = defaultSpeed*2;
				agent.acceleration = defaultSpeed*2;
				anim.SetFloat ("speed",4);
				delay = 10;
			}
			if (changeWorkshopState == 1) {
				// baseTargets is indexed by workshpIndex-1, so this step expects a workshop index
				// of at least 1; the agent is disabled before the worker is teleported.
				startTarget = gameCTRL.baseTargets [workshpIndex-1].position;
				agent.SetDestination (startTarget);
				agent.speed = 0;
				agent.enabled = false;
				transform.position = startTarget;
				anim.SetFloat ("speed", 0);
				changeWorkshopState = 2;
				gameCTRL.hamCTRL.hidePupupWorker ();
				StartCoroutine (reTarget ());
			}
		}
	}

	/// <summary>
	/// Disables the agent, waits 2 s and claims the first free restPoint with this id (treadmill
	/// points must also match isMan); if none is free, the agent stays disabled.
	/// </summary>
	IEnumerator findTargetRest(int id){
		agent.enabled = false;
		yield return delayFast;
		if (id != 3) {
			restpoint = FindObjectsOfType<restPoint> ().Where (x => x.workerClass == null && x.restID == id).FirstOrDefault ();
		} else {
			restpoint = FindObjectsOfType<restPoint> ().Where (x => x.workerClass == null && x.restID == id && x.isMan == isMan).FirstOrDefault ();
		}
		if (restpoint) {
			if (RestId > 0) {
				restpoint.workerClass = this;
				if (id == 1) {
					restpoint.showPlate (true);
				}
				transform.position = restpoint.transform.position;
				prelookAtPoint = lookAtPoint;
				lookAtPoint = nextlookAtPoint;
				nextlookAtPoint = null;
				gameCTRL.hamCTRL.workerPupup.GetComponent<workerSlotManager> ().hideBigSlot ();
				if (id == 1)
					state = stateEnum.rest;
				if (id == 2)
					state = stateEnum.hurt;
				if (id == 3)
					state = stateEnum.tredmil;
				body.localScale = new Vector3 (-scl, scl, -scl);
				gameCTRL.hamCTRL.camCTRL.changeViewMode (8 + id);
				// RestId 1 uses restSprites[0].
				restIcon.sprite = restSprites [RestId - 1];
				restIcon_fill.sprite = restSprites [RestId - 1];
				restIcon_fill.fillAmount = 0.01f;
				restTime = 60;
				if (id == 1)
					anim.SetInteger ("workState", 11);
				if (id == 2)
					anim.SetInteger ("workState", 13);
				if (id == 3)
					anim.SetInteger ("workState", 14);
				StartCoroutine (CheckIfRest ());
			}
		}
	}

	/// <summary>
	/// Ids 1, 2 and 3 select rest, hurt and treadmill; any other id only stores RestId and clears
	/// the work pose.
	/// </summary>
	public void OnRest(int ID){
		RestId = ID;
		changeJobAnimate (false);
		if (RestId == 1) {
			changeState ("rest");
		}
		if (RestId == 2) {
			changeState ("hurt");
		}
		if (RestId == 3) {
			changeState ("tredmil");
		}
	}

	public void changeClotes(int index){
		if (index < clotes.Length) {
			SkinnedMeshRenderer[] renderers = this.GetComponentsInChildren<SkinnedMeshRenderer> ();
			foreach (SkinnedMeshRenderer child in renderers) {
				if (isMan) {
					child.material = clotes [index];
				} else {
					child.material = clotesF [index];
				}
			}
		}
	}

	int restTime;
	public bool retire;
	IEnumerator CheckIfRest(){

		while (true) {
			yield return delayRest1;
			if (restTime > 0) {
				restTime--;
				// The fill grows with elapsed seconds: restTime 45 gives (60-45)/60 = 0.25.
				restIcon_fill.fillAmount = (60 - restTime) / 60f;
				mentalUI.SetActive (true);
				body.localScale = new Vector3 (-scl, scl, -scl);
				if (RestId == 1)
					body.localScale = new Vector3 (-scl, scl, -scl);
				if (RestId == 2)
					body.localScale = new Vector3 (scl, scl, -scl);
				
				restIcon.gameObject.SetActive (true);
			} else {
				Instantiate(gameCTRL.hamCTRL.part_Spawn,transform.position,gameCTRL.hamCTRL.part_Spawn.transform.rotation);
				StartCoroutine (returnFromfRest ());
				anim.SetInteger ("workState", 0);
				break;
			}
		}
	}
	public bool isHurt;
	public bool delayForHurt;
	/// <summary>
	/// Has no effect below level 12; zeroing the mood marks the worker hurt until a rest ends.
	/// </summary>
	public void goHurt(){
		if (gameCTRL.level < 12) {
			return;
		}
		agent.speed = 0;
		isHurt = true;
		mentalRate = 0;
		state = stateEnum.hurt;
		anim.SetInteger ("workState", 13);
		body.localScale = new Vector3 (scl, scl, -scl);
	}

	/// <summary>
	/// Waits 2 s, then frees the rest point and returns to the stored work point. isHurt is cleared
	/// before changeState("work") so changeJobAnimate is not skipped.
	/// </summary>
	IEnumerator returnFromfRest(){
		yield return delayFast;
		restTime = 0;
		if (RestId == 2) {
			delayForHurt = true;
		}
		// Kept because RestId is reset before the checks below; a hurt rest restores only 50/50
		// instead of 100/100.
		int endedRestId = RestId;
		RestId = 0;
		isHurt = false;
		transform.position = workPoint.transform.position;
		agent.enabled = true;
		anim.SetInteger ("workState", 0);
		restpoint.showPlate (false);
		restpoint.workerClass = null;
		changeState ("work");
		if (endedRestId != 2) {
			mentalRate = 100;
			healthRate = 100;
		} else {
			mentalRate = 50;
			healthRate = 50;
		}

		if (endedRestId == 3 && !gameCTRL.factories [workshpIndex].uiClass.stop) {
			// A finished treadmill visit halves the remaining duration of a running factory, for
			// example 40 to 20.
			gameCTRL.factories [workshpIndex].uiClass.durationToEnd = gameCTRL.factories [workshpIndex].uiClass.durationToEnd / 2;
		} 
		calculateMental ();
		lookAtPoint = prelookAtPoint;
		restIcon.gameObject.SetActive (false);
		mentalUI.SetActive (false);
		body.LookAt (lookAtPoint);
		body.localScale = new Vector3 (scl, scl, -scl);
		anim.SetInteger ("workState", 0);
		gameCTRL.saveWorkerList ();

	}


	/// <summary>
	/// Waits a delay chosen by state, then calls findTarget. Work waits workPoint.DelayTime plus
	/// 2..30 s (DelayTime 5 gives 7–35 s) and applies insurance recovery; scare waits 0.1 s and
	/// costs 10 mood and health; changeJob step 2 waits 1.1 s; other states keep the current delay.
	/// </summary>
	IEnumerator reTarget(){
		if (state == stateEnum.work) {

			if (lastPoint > -1) {
				delay = workPoint.DelayTime + Random.Range (2f, defaultWorkDelay);
			} else {
				delay = 20;
			}
			if (newGenerate) {
				delay = 2;
			}


			healthRate += (int)insure * 8;
			healthRate = Mathf.Clamp (healthRate, 0, 100);

			mentalRate += (int)insure * 8;
			mentalRate = Mathf.Clamp (mentalRate, 0, 100);
			calculateMental ();

			StartCoroutine ( showTalk ());
		}
		if (state == stateEnum.scare) {
			delay = 0.1f;
			mentalRate -= 10;
			mentalRate = Mathf.Clamp (mentalRate, 0, 100);
			healthRate -= 10;
			healthRate = Mathf.Clamp (healthRate, 0, 100);
			calculateMental ();
		}
		if (state == stateEnum.changeJob) {
			if (changeWorkshopState == 2) {
				delay = 1.1f;
			}
		}
		yield return new WaitForSeconds (delay);
		findTarget ();
		isStay = false;
	}


	public IEnumerator reTargetFast(){
		yield return delayFast;
		findTarget ();
		isStay = false;
	}
}
