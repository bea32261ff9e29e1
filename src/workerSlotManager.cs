/*
 * Fills a detail panel for one worker and keeps it current. refreshBigSlot copies the worker's
 * name, avatar, job, insurance, pay and level into the UI, points the camera at the worker's
 * workshop or rest view, makes the camera follow the worker and decides which buttons can be
 * pressed. It ends by calling updateMental, which refreshes the mental icon and health bar and
 * then reschedules itself every second. hideBigSlot stops the camera follow and hides the panel.
 * The button handlers pass the shown worker on to hamCTRL.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fa=System.Collections.Fa;
using UnityEngine.UI;
using System;

public class workerSlotManager : MonoBehaviour {
	public hamburgerManager hamCTRL;
	public gameManager gameCTRL;
	public camManager camCTRL;
	public int id;
	public worker workerClass;
	public GameObject star;
	public Image Mental,Avatar,level_gage;
	public Text jobName, insName;
	public Image healthBar;
	public bool folowWorker;
	public Text Name,payment,proff;
	public Button btn_fire;
	public Button[] btn_insures;
	public Button[] btn_rests;
	public Image[] locks;
	public Image[] wokerAddon;

	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Must run before updateMental or any button handler, because they all read the workerClass
	/// set here.
	/// </summary>
	public void refreshBigSlot(worker selectedWorker)
	{
		StopAllCoroutines();
		workerClass =selectedWorker;
		Mental.sprite =workerClass.mentalIcon.sprite;
		if (selectedWorker.isMan)
		{
			Name.text=	Fa.faConvert(gameCTRL.family[selectedWorker.familyID])+ " "+Fa.faConvert(gameCTRL.male_name[selectedWorker.nameID]);
			Avatar.sprite = gameCTRL.avatars_male[selectedWorker.avatarId];
		}
		else
		{
			Name.text=Fa.faConvert(gameCTRL.family[selectedWorker.familyID])+ " "+Fa.faConvert(gameCTRL.female_name[selectedWorker.nameID]);
			Avatar.sprite = gameCTRL.avatars_female[selectedWorker.avatarId];
		}
		
		jobName.text=Fa.faConvert(gameCTRL.factory_name[(int)workerClass.workshop]);
		// IndexOf gives -1 when the worker is not in hamCTRL.workers.
		id=	hamCTRL.workers.IndexOf(workerClass);
		insName.text=Fa.faConvert(gameCTRL.insure_name[(int)workerClass.insure]);
		// Pay is 30 plus 10 per grade, so grade 2 shows 50.
		payment.text=(30+workerClass.grade*10).ToString();
		proff.text=Fa.faConvert(gameCTRL.proff_name[workerClass.grade]);

		

		// A RestId of 0 sends the camera to the workshop view. Otherwise the view id is RestId
		// plus 8. In both cases the view changes only when it differs from the current one.
		if(workerClass.RestId == 0){
			if(camCTRL.viewid != (int)workerClass.workshop)
				camCTRL.gotoWorkshop((int)workerClass.workshop);
		}else{
			if(camCTRL.viewid-8 != workerClass.RestId)
				camCTRL.changeViewMode(workerClass.RestId + 8);
		}

		camCTRL.folowTarget =workerClass.gameObject.transform;
		folowWorker=true;
		star.SetActive(workerClass.isStar);

		// Firing is allowed only for an insured worker, and never when one or fewer workers
		// remain.
		if((int)workerClass.insure > 0){
			btn_fire.interactable = true;
		}else{
			btn_fire.interactable = false;
		}
		
		if(gameCTRL.lst_worker.Count <= 1){
			btn_fire.interactable = false;
		}
		
		// Every rest button starts out locked. Each one is then unlocked by player level, and the
		// last two also need CreatedLevel. Once level 12 is reached, a hurt worker loses the first
		// rest room.
		foreach(Button btn in btn_rests){
			btn.interactable = false;
		}
		
		foreach(Image img in locks){
			img.enabled = true;
		}
		
		if(gameCTRL.level >= 10){
			btn_rests[0].interactable = true;
			locks[0].enabled = false;
		}
		
		if(gameCTRL.level >= 12 && gameCTRL.CreatedLevel >= 12){
			btn_rests[1].interactable = true;
			locks[1].enabled = false;
			
			if(workerClass.isHurt)
				btn_rests[0].interactable = false;
		}
		if(gameCTRL.level >= 15 && gameCTRL.CreatedLevel >= 15){
			btn_rests[2].interactable = true;
			locks[2].enabled = false;
		}


		// Level is divided by 100, so a level of 45 fills the gauge to 0.45.
		level_gage.fillAmount = workerClass.level/100f;
		
		
		updateMental();
	}
	
	public void hideBigSlot(){
		camCTRL.folowTarget = null;
		folowWorker=false;
		gameObject.SetActive(false);
	}
	
	public void updateMental(){
		workerClass.calculateMental();
		Mental.sprite =workerClass.mentalIcon.sprite;

		jobName.text=Fa.faConvert(gameCTRL.factory_name[(int)workerClass.workshop]);
		insName.text=Fa.faConvert(gameCTRL.insure_name[(int)workerClass.insure]);
		payment.text=(30+workerClass.grade*10).ToString();
		healthBar.fillAmount = workerClass.healthRate/100f;
		
		if((int)workerClass.insure > 0){
			btn_fire.interactable = true;
		}else{
			btn_fire.interactable = false;
		}
		
		if(gameCTRL.lst_worker.Count <= 1){
			btn_fire.interactable = false;
		}
		
		// Each call schedules another one after a second, so the panel refreshes about once per
		// second until the component is disabled or deactivated.
		StartCoroutine(refreshMental());
	}
	
	IEnumerator refreshMental(){
		yield return new WaitForSeconds(1);
		if(enabled){
			updateMental();
		}
	}
	
	public void OnChangeJob(){
		if(workerClass.state != worker.stateEnum.rest && workerClass.state != worker.stateEnum.hurt)
			hamCTRL.ChangeJobUI(workerClass);
	}
	public void OnFired()
	{
		if(workerClass.state != worker.stateEnum.rest && workerClass.state != worker.stateEnum.hurt)
			hamCTRL.FireWorkerAlarm(workerClass);
	}
	/// <summary>
	/// The button whose index matches the current insurance is disabled, so that plan cannot be
	/// picked again.
	/// </summary>
	public void OnChangeInsure(){
		
		for(int i = 0;i < btn_insures.Length;i++){
			if((int)workerClass.insure == i){
				btn_insures[i].interactable = false;
			}else{
				btn_insures[i].interactable = true;
			}
		}
		hamCTRL.ChangeInsureUI(workerClass);
	}
	public void OnClick()
	{
		hamCTRL.showPupupWorker(this);
	}

	public void onRest(int restRoom){
		hamCTRL.workerRest(workerClass,restRoom);
	}
}
