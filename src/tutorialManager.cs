/*
 * Drives a step-by-step tutorial whose current step is the index tutState into the tuts panels.
 * Each frame Update polls progress flags set on the camera, burger and game controllers and calls
 * changeState, which waits delayTime in the latechange coroutine before moving to the next panel.
 * hideTut handles taps on the panel: some steps advance at once, others hide the panel and let
 * replay show it again after idle time. Activate must run first, since Update does nothing until
 * Active is set; finishtut ends the run and restores the hidden objects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class tutorialManager : MonoBehaviour {
	
	public gameManager gameCTRL;
	public camManager camCTRL;
	public hamburgerManager hamCTRLl;
	
	public GameObject mainTutorial;
	public GameObject felesh;
	
	public GameObject feleshui1;
	public GameObject feleshui2;
	public GameObject feleshui3;
	public GameObject feleshui4;
	public GameObject feleshui5;
	public GameObject feleshui6;
	public GameObject feleshui7;
	
	/// <summary>
	/// Indexed by tutState, so it needs an entry at every reached state plus one, because each
	/// advance shows tuts[tutState + 1].
	/// </summary>
	public GameObject[] tuts;
	
	public bool Active;
	public int tutState;
	/// <summary>
	/// The step that was current when hideTut hid the panel, so replay re-shows it only if no step
	/// change happened since.
	/// </summary>
	public int hideTimeState;
	
	/// <summary>
	/// Set while a latechange is pending, since Update keeps seeing the same flag every frame and
	/// would otherwise start one coroutine per frame.
	/// </summary>
	public bool changed;
	
	public float lastTouchtime;
	
	public float delayTime = 3;
	public float replayTime = 5;
	
	/// <summary>
	/// Objects hidden during the tutorial. Entries 0 and 7 are also toggled at steps 1 and 21.
	/// </summary>
	public GameObject[] HideList;
	 
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Clears every progress flag on the other controllers so stale values from an earlier run
	/// cannot skip steps.
	/// </summary>
	public void reset() {
		hamCTRLl.tut9 = false;
		hamCTRLl.tut10 = false;
		camCTRL.tut14 = false;
		gameCTRL.tut21 = false;
		gameCTRL.tut22 = false;
		
		camCTRL.tut1 = 0;
		camCTRL.tut2 = false;
		camCTRL.tut3 = 0;
		hamCTRLl.tut4 = false;
		gameCTRL.tut5 = false;
		hamCTRLl.tut6 = false;
		camCTRL.tut7 = false;
		hamCTRLl.tut8 = false;
		
		tutState = 0;
		
		delayTime = 3;
	}
	
	// Update is called once per frame
	void Update () {
		if (Active) {
			if (Input.touchCount == 1 || Input.GetMouseButton(0)) {
				lastTouchtime = Time.time;
			}
			
			if (tutState == 0 && camCTRL.tut1 > 70)
			{
				changeState();
			}
			
			if (tutState == 1 && camCTRL.tut2)
			{
				changeState();
			}
			
			if (tutState == 2 && camCTRL.tut3 > 1)
			{
				changeState();
			}
			
			if (tutState == 3 && hamCTRLl.tut4)
			{
				changeState();
			}
			if (tutState == 4 && gameCTRL.tut5)
			{
				changeState();
			}
			// The extra increment makes this jump two steps. 5 becomes 6 here, then latechange
			// moves it to 7.
			if (tutState == 5 && hamCTRLl.tut6)
			{
				tutState++;
				changeState();
			}
			if (tutState == 6 && camCTRL.tut7)
			{
				changeState();
			}
			if (tutState == 7 && hamCTRLl.tut8)
			{
				changeState();
			}
			if (tutState == 8 && hamCTRLl.tut9)
			{
				// Jumps ahead: changeState from 13 ends at step 14.
				tutState = 13;
				changeState();
			}
			if (tutState == 10 && hamCTRLl.tut10)
			{
				changeState();
			}
			if (tutState == 14 && camCTRL.tut14)
			{
				changeState();
			}
			if (tutState == 20 && gameCTRL.tut21)
			{
				changeState();
			}
			if (tutState == 21 && gameCTRL.tut22)
			{
				changeState();
			}
		}
	}
	
	public void Activate() {
		Debug.Log("tut activate 1");
		
		reset();
		camCTRL.factoryChange(0);
		foreach(GameObject item in tuts){
			item.SetActive(false);
		}
		Active = true;
		Debug.Log("tut activate 2");
		foreach(GameObject item in HideList){
			if (item != null) {
				item.SetActive(false);
			}
		}
		Debug.Log("tut activate 3");
		mainTutorial.SetActive(true);
		tuts[0].SetActive(true);
		Debug.Log("tut activate 4");
	}
	
	public void hideTut() {
		
		// 16 becomes 19, then falls into the tap-through list below, so one tap lands on 20.
		// Likewise 22 becomes 24 and then 25.
		if (tutState == 16) {
				tuts[16].SetActive(false);
				tutState = 19;
		}
		
		if (tutState == 22) {
				tuts[22].SetActive(false);
				tuts[23].SetActive(false);
				tutState = 24;
		}
		
		//click on next state
		if (tutState == 6 || tutState == 9 || tutState == 11 || tutState == 12 || tutState == 13 || tutState == 15 || tutState == 16 || tutState == 17 || tutState == 18 || tutState == 19 || tutState == 22 || tutState == 23 || tutState == 24) {
			changeStateForce();
		} else {
			// At 25 or above, the tap finishes the tutorial. For example, a tap at step 22 reaches
			// 25, and the next tap awards XP and calls finishtut.
			if (tutState < 25)
			{
				mainTutorial.SetActive(false);
				tuts[tutState].SetActive(false);
				hideTimeState = tutState;
				StartCoroutine(replay());
				
			} else {
				hamCTRLl.addXP(10);
				finishtut();
			}
			
			if (tutState == 7 || tutState == 14)
			{
				hamCTRLl.hidePupupWorker();
			}
			if (tutState == 20)
			{
				gameCTRL.factories[1].uiClass.showFinishProduction();
			}
		}
	}
	
	
	public void finishtut() {
		PlayerPrefs.SetInt("resetAll",1);
		gameCTRL.isTut = false;
		gameCTRL.resources[0] = 0;
		// With resources[0] just zeroed, this gives 0 * 3 + 27 = 27.
		gameCTRL.secureC = gameCTRL.resources[0] * 3 + 27;
		gameCTRL.refreshCoin(999999999);
		Active = false;
		mainTutorial.SetActive(false);
		camCTRL.factoryChange(0);
		// Saves run after the resource reset, so the stored state reflects it.
		gameCTRL.savefactoryList();
		gameCTRL.saveProduct();
		gameCTRL.saveWorkerList();
		felesh.SetActive(false);
		feleshui1.SetActive(false);
		feleshui2.SetActive(false);
		feleshui3.SetActive(false);
		feleshui4.SetActive(false);
		feleshui5.SetActive(false);
		feleshui6.SetActive(false);
		feleshui7.SetActive(false);
		foreach(GameObject item in HideList){
			if (item != null) {
				item.SetActive(true);
			}
		}
	}
	
	public void changeState() {
		if (!changed) {
			changed = true;
			
			if (tutState == 0) {
				felesh.SetActive(true);
			} 
			if (tutState == 3) {
				feleshui1.SetActive(true);
			}
			// Later checks override earlier ones. Steps 0–2 wait 2.5 s, 3–5 wait 0.5 s, 7 waits 3
			// s, and above 7 waits 1 s. At step 6 the previous value is kept.
			if (tutState < 4) {
				delayTime = 2.5f;
			}
			if (tutState == 3 || tutState == 4 || tutState == 5) {
				delayTime = 0.5f;
			}
			if (tutState == 7) {
				delayTime = 3;
			}
			if (tutState > 7) {
				delayTime = 1;
			}
			
			StartCoroutine(latechange());
		}
	}
	
	IEnumerator replay (){
		yield return new WaitForSeconds(replayTime);
		if (hideTimeState == tutState && gameCTRL.isTut && Active) {
			// Re-shows the panel only after replayTime seconds without a touch. Example: with
			// replayTime 5, a hide at t=10 and a touch at t=12, the check at t=15 fails because 15
			// > 17 is false, so it checks again at t=20.
			if (Time.time > lastTouchtime + replayTime) {
				
				mainTutorial.SetActive(true);
				tuts[tutState].SetActive(true);
			} else {
				nextReplay();
			}
		}
	}
	
	public void nextReplay() {
		StartCoroutine(replay());
	}
	
	IEnumerator latechange () {
		yield return new WaitForSeconds(delayTime);
		mainTutorial.SetActive(true);
		
		tuts[tutState].SetActive(false);
		tuts[tutState + 1].SetActive(true);
		tutState++;

		changed = false;
		felesh.SetActive(false);
		
		feleshui1.SetActive(false);
		feleshui2.SetActive(false);
		feleshui3.SetActive(false);
		feleshui4.SetActive(false);
		feleshui5.SetActive(false);
		feleshui6.SetActive(false);
		feleshui7.SetActive(false);
		
		// Step 1 is played without the panel, showing only the felesh object.
		if (tutState == 1){
			mainTutorial.SetActive(false);
			tuts[tutState].SetActive(false);
			felesh.SetActive(true);
			HideList[0].SetActive(true);
		}
		
		if (tutState == 3) {
			feleshui1.SetActive(true);
		}
		if (tutState == 4) {
			feleshui2.SetActive(true);
		}
		
		if (tutState == 8)
		{
			feleshui1.SetActive(true);
			feleshui3.SetActive(true);
			hamCTRLl.hidePupupWorker();
		}
		if (tutState == 14)
		{
			hamCTRLl.uiChange(1);
		}
		if (tutState == 21) {
				feleshui4.SetActive(true);
				feleshui5.SetActive(true);
				feleshui6.SetActive(true);
				feleshui7.SetActive(true);
				HideList[0].SetActive(false);
				HideList[7].SetActive(true);
		}
		
	}
	
	public void changeStateForce() {
		mainTutorial.SetActive(true);
		
		tuts[tutState].SetActive(false);
		tuts[tutState + 1].SetActive(true);
		tutState++;

		changed = false;
	}
	
	public void changeStateSkip() {
		mainTutorial.SetActive(true);
		
		tuts[tutState].SetActive(false);
		tuts[tutState + 1].SetActive(true);
		tutState++;

		changed = false;
	}
	
}
