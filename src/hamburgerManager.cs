/*
 * Runs the main in-game interface: hiring and managing workers, factory production, tasks, the
 * resource shop, special purchases, fires, experience levels, sound and menus. Most buttons call
 * uiChange with a numeric index, whose case shows or hides panels, checks the coin balance in
 * gameCTRL.resources[0] and calls helpers here or on gameCTRL, shopCTRL and camCTRL. Worker, offer
 * and task lists are rebuilt by destroying the old slot objects and stacking new ones downward. A
 * choice made in one dialog waits in fields such as workerSelected, workerRstId,
 * workerClassToFire, choosenSpecial or currentMachin until its confirm button reads it. Update
 * slides the panel toward goal.
 */
#pragma warning disable 0219
#pragma warning disable 0162

using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

public class hamburgerManager : MonoBehaviour {



	/// <summary>
	/// Links to the other managers; gameCTRL owns the resource array, the worker list and the
	/// factories array that most methods here read and change.
	/// </summary>
	public gameManager gameCTRL;
	public tutorialManager tutCTRL;
	public camManager camCTRL;
	public shopSlotManager shopCTRL;
	public GameObject uiOffer_Workers;
	public GameHandler storeCTRL;

	/// <summary>
	/// Captured in Start: xStart is the panel's fixed x and yStart is the starting value of goal,
	/// so the panel rests at +yStart when closed and at -yStart when open.
	/// </summary>
	float xStart;
	float yStart;
	RectTransform rc;

	/// <summary>
	/// Second panel that Update keeps 190 units to the right of rc, at the same height.
	/// </summary>
	public RectTransform rc2;

	/// <summary>
	/// Target y that the panel eases toward each frame; uiChange sets it to +yStart to close or
	/// -yStart to open, and Update clamps it into that range.
	/// </summary>
	float goal = 225;
	public GameObject btn_close;
	public GameObject btn_open;


	public RectTransform workerSlotContent;
	public GameObject workerSlot;
	public GameObject workerPupup;
	Transform workerSlotMover;

	public GameObject offerSlot;
	Transform offerSlotMover;
	public RectTransform offerSlotContent;

	public GameObject workerView;
	public GameObject offerView;
	public GameObject btn_offer;
	public GameObject chooseWorkshop;
	public GameObject chooseInsure;
	public GameObject btn_reOffer;

	public GameObject chooseNewWorkshop;
	public GameObject chooseNewInsure;
	bool dragging = false;

	/// <summary>
	/// Slot objects of the worker list, built by show; slotsCTRL holds their managers in the same
	/// order as workers, and updateMental relies on that when it pairs slotsCTRL[i] with
	/// workers[i].
	/// </summary>
	public List<GameObject> slots;
	public List<GameObject> freeSlots;
	public List<GameObject> forceSlots;
	Transform forceSlotMover;
	Transform freeSlotMover;
	public List<taskSlotManager> freeSlotsCTRL;
	public List<taskSlotManager> forceSlotsCTRL;
	public List<workerSlotManager> slotsCTRL;
	/// <summary>
	/// Workers shown in the list; FireWorker removes a worker from here and from
	/// gameCTRL.lst_worker.
	/// </summary>
	public List<worker> workers;

	/// <summary>
	/// Offer slots made by offer(); an empty list means no offer was made yet, which makes uiChange
	/// 0 and 3 show btn_offer instead of btn_reOffer.
	/// </summary>
	public List<GameObject> offerSlots;
	public List<offerSlotManager> offerCTRL;
	public List<worker> employee;

	/// <summary>
	/// Candidate data copied by showPupupOffer when an offer is picked, kept here until the hiring
	/// steps that follow read it.
	/// </summary>
	public bool selectedGenre;
	public int selectedOfferfaceID;
	public int selectednameID;
	public int selectedfamilyID;
	public int selectedproffID;
	/// <summary>
	/// Rest point type chosen in workerRest and consumed by sendTorest; type 2 is the one only hurt
	/// workers may use.
	/// </summary>
	public int workerRstId;
	public bool selectedisStar;
	public worker workerSelected;

	public GameObject uiMachin;
	public GameObject uiFireOff;
	public GameObject uiNewgame;
	public GameObject uiMain;
	public GameObject uiAbout;

	public GameObject uiShopResource;
	public GameObject uiSellResource;
	public GameObject uiShopInsure;
	public GameObject uiFireResult;
	public GameObject uiFireResult_insure;
	public GameObject uiDayChange;
	public GameObject uiConfirmShop;
	public GameObject uiSHopCoin;
	public GameObject uiShopDone;
	public GameObject uiResource;
	public GameObject uiNotEnoughCoin;
	public GameObject uiNotEnoughMental;
	public GameObject uiLearnBimeh;
	public GameObject uiTaskDone;
	public GameObject uiNotEnoughRes;
	public GameObject workerLimitWarning;
	public GameObject uiLevelUp;
	public GameObject uiRetire;
	public GameObject uiGame;
	public GameObject uiLevelUp_text1;
	public GameObject uiLevelUp_text2;
	public GameObject uiLevelUp_text3;
	public GameObject uiLevelUp_text4;
	public GameObject uiNextxpLevel;
	public GameObject uiNextxpInfo;
	public GameObject uiLevelLock;
	public GameObject uiLevelLock_needinfo;
	public GameObject uiLevelLock_downloadinfo;
	public GameObject uiHelp;
	public GameObject uiSoonHire;
	public GameObject uiFireWorkerAlarm;
	public GameObject uiCoinTime;
	public GameObject uiConfirmRest;

	public Text dayChangePayment;
	public Text dayChangeWorkers;

	public Animator aboutText;

	public Image uiMachin_icon;
	public Text uiMachin_timeLeft;
	public Text uiMachin_duration;
	public Text uiMachin_ui1;
	public Text uiMachin_level;

	public Text uiMachin_insure;
	public Text uiMachinResource;
	public Text uiMachinResource2;
	public Text uiMachinProduct;
	public Text uiMachinName;
	public Text uiTaskDone_title;
	public Text uiTaskDone_reward;
	/// <summary>
	/// Coins paid out when the task-done dialog is closed through uiChange 74.
	/// </summary>
	public int LastTaskReward;

	public Text[] txtResources;

	public Text uiLevelUnlockNeed;
	public Text uiLevelUnlockName;
	public Text uiRetireName;

	public GameObject part_Spawn;


	public Image uiMachinResIcon;
	public Image uiMachinRes2Icon;
	public Image uiMachinProductIcon;
	public Image uiRetireFace;
	public Button uiMachinGoMini;
	/// <summary>
	/// Factory whose production panel is open; showProduction sets and clears it, and most rush,
	/// insurance and fire cases do nothing while it is null.
	/// </summary>
	public machinManager currentMachin;

	public Button[] chooseJobButtons;
	public Button[] changeJobButtons;

	public taskSlotManager taskPupUp;
	public GameObject uiTaskPanel;
	public GameObject forceTasksView;
	public GameObject freeTasksView;
	/// <summary>
	/// Which task tab is open: 1 for forced tasks, 2 for free tasks, set by taskpanelState.
	/// </summary>
	int taskstate;

	public RectTransform forceSlotContent;
	public RectTransform freeSlotContent;


	public GameObject taskBigSlot;
	public GameObject taskMiniSlot;
	public int selectedForceTask = 0;

	/// <summary>
	/// Click counters for cheat; each counts up to 10, and the click after that triggers its effect
	/// and resets the counter.
	/// </summary>
	public int needCoinCount = 0;
	public int finishCount = 0;

	public GameObject rushPupup;
	public Text txt_rushRisk;
	public RectTransform rushRiskIcon;
	public Image safetyFactory;
	public Image rushProductIcon;

	public GameObject alarmLight;
	public GameObject alarmLightButton;
	public GameObject uiStart;

	public bool tut4;
	public bool tut6;
	public bool tut8;
	public bool tut9;
	public bool tut10;

	/// <summary>
	/// Which top tab is open: 1 for the worker list, 2 for offers, set by topPanelState.
	/// </summary>
	int topstate = 1;
	public AudioClip[] sfx;
	public AudioSource player;
	public AudioListener listener;

	public Sprite[] volumeIcon;
	public Image volumeButtonIcon;
	public bool isMute;

	public Text uibuyTime;
	public Text uisellTime;
	public Text uiSellCount;
	public Text uiSellPrice;
	public Text uiMaxWorkerInfo;
	public Image uiSellIcon;
	public GameObject uiBuySlots;
	public GameObject uiBuyTransfer;
	public GameObject uiSellSlots;
	public GameObject uiSellTransfer;

	//buy Specials
	public GameObject uiBuySpecial;
	public GameObject uiBuySpecialConfirm;
	/// <summary>
	/// Special item picked in the shop: 1, 2 or 3 from uiChange 781 to 783, read by 791 to charge
	/// for it and grant it.
	/// </summary>
	public int choosenSpecial = 0;
	public Button[] btnBuySpecials;


	public RectTransform uiStarTarget;
	public RectTransform uiStarPart;
	public Text txt_addxp;
	public Text txt_xpInfoCount;

	public Image uiHelpImg;
	public Sprite[] sprHelps;
	/// <summary>
	/// Index into sprHelps, kept within the array bounds by changeHelp.
	/// </summary>
	int helpIndex = 0;

	/// <summary>
	/// While true, Update moves uiStarPart toward uiStarTarget; addXP sets it.
	/// </summary>
	public bool uiStarGone = false;

	/// <summary>
	/// Worker awaiting the fire confirmation or retirement; set by FireWorkerAlarm and read by
	/// uiChange 86 and doRetire.
	/// </summary>
	public worker workerClassToFire;
	public GameObject fireworksObj;
	/// <summary>
	/// Offset added to the factory id to find its first resource index in
	/// refreshProductionResource.
	/// </summary>
	int ironResFixer = 0;

	public string[] firstResList;
	public string[] secndResList;
	public GameObject[] uiConfirmRest_questions;
	/// <summary>
	/// 1 when the pending rest is at a type 2 point for an insured worker, else 0; it serves as a
	/// multiplier in rest prices and in the rest XP.
	/// </summary>
	public int isWorkerInsured = 0;

	public GameObject[] spacialTiks;
	public GameObject uiHurtAlarm;
	public GameObject whatsnew_buySpacial;
	public GameObject whatsnew_club;
	public GameObject whatsnew_poductBicycle;
	public GameObject whatsnew_egg;
		
	void Start () {
		// The panel's x is fixed for the session; Update only ever changes y.
		rc = uiOffer_Workers.GetComponent<RectTransform> ();
		xStart = rc.anchoredPosition.x;
		yStart = goal;

		// Cache the content transforms that new slots are parented under.
		workerSlotMover = workerSlotContent.transform;
		offerSlotMover = offerSlotContent.transform;
		freeSlotMover = freeSlotContent.transform;
		forceSlotMover = forceSlotContent.transform;

		btn_reOffer.SetActive (false);
		uiMachin.SetActive (false);




		// The saved value is 1 for sound on, so it is read inverted and switchVolume flips it back
		// and saves it again: saved 1 gives isMute true, then false after the toggle, while saved
		// 0 ends muted. With no key, isMute starts true, so the game begins with sound on.
		if (PlayerPrefs.HasKey ("mute")) {
			isMute = PlayerPrefs.GetInt ("mute") != 0;
			switchVolume ();
		} else {
			this.isMute = true;	
			switchVolume ();
		}


	}


	void Update () {
		
		// Clamping here keeps the panel within ±yStart whatever value callers give goal.
		goal = Mathf.Clamp (goal, -yStart, yStart);
		// Exponential ease: at 60 frames per second the factor is about 0.33, so on the 450-unit
		// trip from +225 to -225 each frame closes a third of the remaining gap.
		rc.anchoredPosition = new Vector2 (xStart, Mathf.Lerp (rc.anchoredPosition.y, goal, 20 * Time.deltaTime));
		// rc2 lerps from rc's freshly updated y, so it runs one easing step ahead of rc.
		rc2.anchoredPosition = new Vector2 (xStart + 190, Mathf.Lerp (rc.anchoredPosition.y, goal, 20 * Time.deltaTime));

		// Within one unit of the top the panel snaps closed; btn_open only appears when no chooser
		// or worker card is showing, so those popups keep the open button hidden.
		if (rc.anchoredPosition.y > yStart - 1) {
			rc.anchoredPosition = new Vector2 (xStart, yStart);
			rc2.anchoredPosition = new Vector2 (xStart + 190, yStart);
			if (!chooseWorkshop.activeSelf && !chooseInsure.activeSelf && !chooseNewWorkshop.activeSelf && !workerPupup.activeSelf) {
				btn_open.SetActive (true);
			}
		}

		// Within one unit of the bottom the panel snaps open and swaps btn_open for btn_close;
		// btn_close being active is also what keeps refreshMental looping.
		if (rc.anchoredPosition.y < -yStart + 1) {
			rc.anchoredPosition = new Vector2 (xStart, -yStart);
			rc2.anchoredPosition = new Vector2 (xStart + 190, -yStart);
			btn_close.SetActive (true);
			btn_open.SetActive (false);
		}

		// Live refresh of the open production panel: the remaining time and the factory's worker
		// count out of five.
		if (uiMachin.activeSelf && currentMachin) {
			uiMachin_timeLeft.text = currentMachin.timeLeft;
			uiMachin_ui1.text = currentMachin.uiClass.WF.Count + "/5";	
		}

		if (uiStarGone) {
			uiStarPart.gameObject.SetActive (true);
			// The star moves 8% of the remaining distance each frame and is hidden once it is
			// within 5 units.
			if (Vector2.Distance (uiStarPart.position, uiStarTarget.position) > 5) {				
					uiStarPart.position = Vector2.Lerp (uiStarPart.position, uiStarTarget.position, 0.08f);						
			} else {
				uiStarGone = false;					
				uiStarPart.gameObject.SetActive (false);
			}

		}




		// Back key: on the overview view (id 0) it saves and opens the start menu, otherwise it
		// returns the camera to view 0; it is ignored while the start menu is already showing.
		if (Input.GetKeyDown (KeyCode.Escape) && !uiStart.activeSelf) {
			if (camCTRL.viewid == 0) {
				uiChange (24);
			} else {
				camCTRL.factoryChange (0);
			}
		}

	}

	/// <summary>
	/// Rebuilds the free task list for the factory in camCTRL.viewid; passing false only destroys
	/// the old rows.
	/// </summary>
	public void showFreeTask(bool act){
		
		if (freeSlots.Count > 0) {
			foreach (GameObject item in freeSlots) {
				Destroy (item.gameObject);
			}
			freeSlots = new List<GameObject> ();
		}
		if (!act) {
			return;
		}

		freeSlotsCTRL = new List<taskSlotManager> ();
		int slotsCount = gameCTRL._freeTasks [camCTRL.viewid].freeT.Length;

		// Content height is 60 per row, so the scroll view fits all rows.
		freeSlotContent.sizeDelta = new Vector2 (freeSlotContent.sizeDelta.x, slotsCount * 60);


		for (int i = 0; i < slotsCount; i++) {
			// Each row is created at the mover's position and parented to it, so its local y is
			// about zero before the offset; row i lands at -30 - 60*i, so row 2 sits at -150.
			GameObject slotObject = Instantiate (taskMiniSlot, freeSlotMover.position, Quaternion.identity);
			slotObject.SetActive (true);
			slotObject.transform.parent = freeSlotMover;
			int positionOffset = (int)slotObject.transform.localPosition.y - 30 - i * 60;
			slotObject.transform.localPosition =new Vector3 (190, positionOffset, 0);
			slotObject.transform.localScale = new Vector3 (1, 1f, 1f);

			// Even rows get a gray tint so that neighbouring rows alternate.
			if (i % 2 == 0) {
				slotObject.GetComponent<Image> ().color = new Color (0.8f, 0.8f, 0.8f, 1f);
			}
			// Free task rows are display only.
			slotObject.GetComponent<Button> ().interactable = false;


			taskSlotManager taskClass = slotObject.GetComponent<taskSlotManager> ();
			taskClass.txt_name.text = Fa.faConvert (gameCTRL._freeTasks [camCTRL.viewid].freeT [i]);
			// Swaps round brackets through a temporary @ after conversion: ( becomes @, ) becomes
			// (, then @ becomes ). Any @ already in the text also ends up as ).
			taskClass.txt_name.text = taskClass.txt_name.text.Replace ("(", "@");
			taskClass.txt_name.text = taskClass.txt_name.text.Replace (")", "(");
			taskClass.txt_name.text = taskClass.txt_name.text.Replace ("@", ")");
			taskClass.txt_reward.text = gameCTRL._freeTasks [camCTRL.viewid].RewardfreeT [i].ToString ();
			// The tick shows whether this free task is already done.
			taskClass.tik [0].SetActive (gameCTRL._freeTasks [camCTRL.viewid].isdone [i]);

			taskClass.id = i;
			freeSlots.Add (slotObject);
		}



	}

	/// <summary>
	/// Rebuilds the forced task list for the current view, followed by one extra red row that shows
	/// the reward for finishing all of them.
	/// </summary>
	public void showforceTask(bool act){


		if (forceSlots.Count > 0) {
			foreach (GameObject item in forceSlots) {
				Destroy (item.gameObject);
			}
			forceSlots = new List<GameObject> ();
		}
		if (!act) {
			return;
		}

		forceSlotsCTRL = new List<taskSlotManager> ();
		int slotsCount = gameCTRL._forceTasks [camCTRL.viewid].forceT.Length;

		// Two rows of height are reserved beyond the task count, and the reward row uses one of
		// them.
		forceSlotContent.sizeDelta = new Vector2 (forceSlotContent.sizeDelta.x, (slotsCount+2) * 60);

		for (int i = 0; i < slotsCount; i++) {
			GameObject slotObject = Instantiate (taskMiniSlot, forceSlotMover.position, Quaternion.identity);
			slotObject.SetActive (true);
			slotObject.transform.parent = forceSlotMover;
			int positionOffset = (int)slotObject.transform.localPosition.y - 30 - i * 60;
			slotObject.transform.localPosition =new Vector3 (190, positionOffset, 0);
			slotObject.transform.localScale = new Vector3 (1, 1f, 1f);

			if (i % 2 == 0) {
				slotObject.GetComponent<Image> ().color = new Color (0.8f, 0.8f, 0.8f, 1f);
			}


			taskSlotManager taskClass = slotObject.GetComponent<taskSlotManager> ();
			taskClass.isForce = true;
			taskClass.txt_name.text = Fa.faConvert (gameCTRL._forceTasks [camCTRL.viewid].forceT [i]);
			taskClass.txt_name.text = taskClass.txt_name.text.Replace ("(", "@");
			taskClass.txt_name.text = taskClass.txt_name.text.Replace (")", "(");
			taskClass.txt_name.text = taskClass.txt_name.text.Replace ("@", ")");
			// Forced rows show no per-task reward and no tick.
			taskClass.txt_reward.text ="";
			taskClass.tik [0].SetActive (false);

			taskClass.id = i;
			forceSlots.Add (slotObject);
		}

		// The reward row goes right after the last task: with 3 tasks it takes index 3 at y -210.
		int offset = forceSlots.Count;

		GameObject slotObjectGift = Instantiate (taskMiniSlot, forceSlotMover.position, Quaternion.identity);
		slotObjectGift.SetActive (true);
		slotObjectGift.transform.parent = forceSlotMover;
		int positionOffsetGift = (int)slotObjectGift.transform.localPosition.y - 30 - offset * 60;
		slotObjectGift.transform.localPosition =new Vector3 (190, positionOffsetGift, 0);
		slotObjectGift.transform.localScale = new Vector3 (1, 1f, 1f);
		slotObjectGift.GetComponent<Image> ().color = new Color (1,0,0,1f);

		taskSlotManager taskClassGift = slotObjectGift.GetComponent<taskSlotManager> ();
		taskClassGift.isForce = true;
		// The reward amount comes from the view's forced task entry and is placed between two
		// converted text fragments.
		taskClassGift.txt_name.text = Fa.faConvert (" سکه ") +gameCTRL._forceTasks [camCTRL.viewid].RewardfreeT+ Fa.faConvert ("جایزه انجام همه ماموریت ها :");
		taskClassGift.txt_reward.text ="";
		taskClassGift.tik [0].SetActive (false);

		taskClassGift.id = offset;
		forceSlots.Add (slotObjectGift);
	}



	/// <summary>
	/// Opens the large worker card for a list slot, then closes the sliding panel; a null slot does
	/// nothing.
	/// </summary>
	public void showPupupWorker(workerSlotManager ws){
		if (ws) {
			workerPupup.SetActive (true);
			workerSlotManager wsm = workerPupup.GetComponent<workerSlotManager> ();
			wsm.refreshBigSlot (ws.workerClass);
			uiChange (1);
		}
	}
	/// <summary>
	/// Opens the worker card for a worker clicked in the scene; workers in the fireman state, and
	/// any click while the fire alarm is on, are ignored.
	/// </summary>
	public void showPupupWorkerDirect(worker workerClass){
		if (workerClass.state == worker.stateEnum.fireman || alarmLight.activeSelf) {
			return;
		}

		workerPupup.SetActive (true);
		workerSlotManager wsm = workerPupup.GetComponent<workerSlotManager> ();
		wsm.refreshBigSlot (workerClass);
		uiChange (1);

		// uiChange(1) closes the panel; hiding btn_open here, with workerPupup active, keeps
		// Update from showing it again when the panel reaches the top.
		btn_open.SetActive (false);
	}

	/// <summary>
	/// Hides the worker card and restores the open button.
	/// </summary>
	public void hidePupupWorker(){
		workerSlotManager wsm = workerPupup.GetComponent<workerSlotManager> ();
		wsm.hideBigSlot ();
		btn_open.SetActive (true);
	}
		
	/// <summary>
	/// Stores the picked candidate and refreshes which workshop buttons are free, then opens the
	/// workshop chooser if the worker cap allows and at least 100 coins are held; at the cap
	/// nothing opens.
	/// </summary>
	public void showPupupOffer(bool isMan,bool isStar,int faceID, int nameID, int familyID, int proffID){
		selectedGenre = isMan;
		selectedOfferfaceID = faceID;
		selectednameID = nameID;
		selectedfamilyID = familyID;
		selectedproffID = proffID;
		selectedisStar = isStar;
		checkWorkRemine ();
		if (gameCTRL.lst_worker.Count < gameCTRL.maxWorker) {
			if (gameCTRL.resources [0] >= 100) {
				chooseWorkshop.SetActive (true);
				btn_open.SetActive (false);					
				uiChange (1);
			} else {
				uiNotEnoughCoin.SetActive (true);
			}
		} 


	}

	/// <summary>
	/// Rebuilds the worker list from workers; with false it only clears the rows. It also sets tut8
	/// once camCTRL.tut7 is set.
	/// </summary>
	public void show(bool act){
		if (camCTRL.tut7) {
			tut8 = true;

		}
		if (slots.Count > 0) {
			foreach (GameObject item in slots) {
				Destroy (item.gameObject);
			}
			slots = new List<GameObject> ();
		}
		if (!act) {
			return;
		}


		slotsCTRL = new List<workerSlotManager> ();
		int slotsCount = workers.Count;
		// Height allows 130 per row while rows are spaced 122 apart, leaving some space below the
		// last row.
		workerSlotContent.sizeDelta = new Vector2(workerSlotContent.sizeDelta.x,slotsCount*130);
		for (int i=0; i < slotsCount; i++) {
			GameObject slotObject = Instantiate(workerSlot,workerSlotMover.position, Quaternion.identity);
			slotObject.transform.parent = workerSlotMover;
			// Row i sits at -61 - 122*i, with the local x read right after parenting as the base,
			// which is about zero.
			int positionOffset = (int)slotObject.transform.localPosition.x - 61 - i*122;
			slotObject.transform.localPosition =new Vector3 (35, positionOffset, 0);
			slotObject.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);
			if (i % 2 == 0) {
				slotObject.GetComponent<Image> ().color = new Color (0.7f, 0.7f, 0.7f, 1f);
			}
			workerSlotManager wsm = slotObject.GetComponent<workerSlotManager> ();
			wsm.hamCTRL = this;
			wsm.id = i;
			wsm.workerClass = workers [i];
			wsm.insName.text="insure:"+workers [i].insure;
			slotsCTRL.Add (wsm);
			if (wsm.workerClass.isMan) {
				// The shown name is family name then first name, with first names and avatars
				// taken from the list for the worker's gender.
				wsm.Name.text = Fa.faConvert(gameCTRL.family [wsm.workerClass.familyID]) + " " + Fa.faConvert(gameCTRL.male_name [wsm.workerClass.nameID]);
				wsm.Avatar.sprite = gameCTRL.avatars_male [wsm.workerClass.avatarId];
			} else {
				wsm.Name.text = Fa.faConvert(gameCTRL.family [wsm.workerClass.familyID]) + " " + Fa.faConvert(gameCTRL.female_name [wsm.workerClass.nameID]);
				wsm.Avatar.sprite = gameCTRL.avatars_female [wsm.workerClass.avatarId];
			}
			wsm.jobName.text = Fa.faConvert(gameCTRL.factory_name [(int)wsm.workerClass.workshop]);
			wsm.star.SetActive (wsm.workerClass.isStar);

			slots.Add(slotObject);

			// During the first two seconds after start the rows are created hidden.
			if (Time.time < 2) {
				slotObject.SetActive (false);
			}

		}
		// Fills mental, job and health on the new rows and starts the once-a-second refresh.
		updateMental ();

	}
	/// <summary>
	/// Returns true only for six fixed combinations of family, name and gender; an offer with one
	/// of them is marked as a star.
	/// </summary>
	public bool checkIsStar(int name , int family, bool isMan){
		bool star = false;
		if (family == 25 && name == 36 && isMan == true) {
			star=true;
		}
		if (family == 17 && name == 26 && isMan == true) {
			star=true;
		}
		if (family == 34 && name == 32 && isMan == false) {
			star=true;
		}
		if (family == 69 && name == 62 && isMan == false) {
			star=true;
		}
		if (family == 23 && name == 89 && isMan == true) {
			star=true;
		}
		if (family == 1 && name == 12 && isMan == true) {
			star=true;
		}



		return star;
	}
	/// <summary>
	/// Clears the offers and shows the first-offer button again.
	/// </summary>
	public void finishOffer(){
		btn_offer.SetActive (true);
		btn_reOffer.SetActive (false);
		if (offerSlots.Count > 0) {
			foreach (GameObject item in offerSlots) {
				Destroy (item.gameObject);
			}
			offerSlots = new List<GameObject> ();
		}
	}
	/// <summary>
	/// Generates five random hiring offers after destroying the old rows; act true also swaps
	/// btn_offer for btn_reOffer.
	/// </summary>
	public void offer(bool act){
		if (act) {
			btn_offer.SetActive (false);
			btn_reOffer.SetActive (true);
		}
		if (offerSlots.Count > 0) {
			foreach (GameObject item in offerSlots) {
				Destroy (item.gameObject);
			}
			offerSlots = new List<GameObject> ();
		}
		offerCTRL = new List<offerSlotManager> ();
		int slotsCount = 5;
		// Height is 140 per row, while rows are spaced 122 apart.
		offerSlotContent.sizeDelta = new Vector2(offerSlotContent.sizeDelta.x,slotsCount*140);
		for (int i=0; i < slotsCount; i++) {
			GameObject slotObject = Instantiate(offerSlot,offerSlotMover.position, Quaternion.identity);
			slotObject.transform.parent = offerSlotMover;
			int positionOffset = (int)slotObject.transform.localPosition.y - 61 - i*122;
			slotObject.transform.localPosition =new Vector3 (35, positionOffset, 0);
			slotObject.transform.localScale = new Vector3 (1.5f, 1.5f, 1f);

			if (i % 2 == 0) {
				slotObject.GetComponent<Image> ().color = new Color (0.7f, 0.7f, 0.7f, 1f);
			}
			
			int maleOffset = 1;
			offerSlotManager osm = slotObject.GetComponent<offerSlotManager> ();
			osm.hamCTRL = this;

			// Random.Range with ints excludes the maximum, so name and family indices fall in 0 to
			// 69 and the name lists need at least 70 entries.
			int nameIndex = Random.Range (0, 70);
			int familyIndex = Random.Range (0, 70);
			int proffID = 1;
			// Each gender has even odds; a value above 0.5 gives a woman.
			bool isMan = Random.value > 0.5f ? false : true;
			// The avatar range leaves out the last male avatar, and the same index is used for the
			// female list, so that list must reach at least as far.
			int avatarIndex = Random.Range (0, gameCTRL.avatars_male.Count - maleOffset);
			osm.nameID = nameIndex;
			osm.familyID = familyIndex;
			osm.proffID = proffID;
			// id carries the avatar index for the offer slot.
			osm.id = avatarIndex;
			osm.isMan = isMan;
			osm.isStar = checkIsStar (nameIndex, familyIndex, isMan);
			osm.star.SetActive (osm.isStar);
			// proffID is fixed at 1 and the name list is zero based, hence the -1.
			osm.proff.text= Fa.faConvert(gameCTRL.proff_name [proffID - 1]);

			osm.Family.text= Fa.faConvert(gameCTRL.family [familyIndex]);
			if (isMan) {
				osm.Name.text=Fa.faConvert(gameCTRL.family [familyIndex]) + " " + Fa.faConvert(gameCTRL.male_name [nameIndex]);
				osm.face.sprite = gameCTRL.avatars_male [avatarIndex];
			} else {
				osm.Name.text = Fa.faConvert(gameCTRL.family [familyIndex]) + " " + Fa.faConvert(gameCTRL.female_name [nameIndex]);
				osm.face.sprite = gameCTRL.avatars_female [avatarIndex];
			}

			offerSlots.Add(slotObject);
		}
	}

	/// <summary>
	/// Opens the workshop chooser for an existing worker; not available in the tutorial.
	/// </summary>
	public void ChangeJobUI(worker workerClass){
		if (gameCTRL.isTut) {
			return;
		}
		uiChange (1);
		workerSelected = workerClass;
		btn_open.SetActive (false);
		show (false);
		chooseNewWorkshop.SetActive (true);
		chooseNewInsure.SetActive (false);
		// Refreshing after opening greys out full or locked workshops.
		checkWorkRemine ();
	}

	/// <summary>
	/// Asks for confirmation before firing; uiChange 86 then calls FireWorker with the stored
	/// worker.
	/// </summary>
	public void FireWorkerAlarm(worker workerClass){
		if (gameCTRL.isTut) {
			return;
		}
		workerClassToFire = workerClass;
		uiFireWorkerAlarm.SetActive (true);
	}
	/// <summary>
	/// Removes a worker from the game: frees their work point, drops them from both worker lists,
	/// rebuilds their factory's worker list, slows and possibly stops that factory, destroys the
	/// object and saves. Resting or hurt workers are refused, as is any call during the tutorial.
	/// </summary>
	public void FireWorker(worker workerClass){
		if (gameCTRL.isTut) {
			return;
		}


		if (workerClass.state == worker.stateEnum.rest || workerClass.state == worker.stateEnum.hurt) {
			return;
		}
		uiFireWorkerAlarm.SetActive (false);
		hidePupupWorker ();
		uiChange(1);

		// currentPoint -1 means the worker holds no work point, so there is nothing to release.
		if (workerClass.currentPoint!=-1) { 
			workerClass.workPoint.isAvailble = true;
		}


		workers.Remove (workerClass);
		gameCTRL.lst_worker.Remove (workerClass);
		int wsh = (int)workerClass.workshop;
		gameCTRL.factories [wsh].uiClass.WF.Clear ();
		// WF is rebuilt from the remaining workers of that workshop, so it no longer holds the
		// removed worker.
		gameCTRL.factories [wsh].uiClass.WF = gameCTRL.lst_worker.Where (x => (int)x.workshop == wsh).ToList();
		gameCTRL.factoryWorkerCount [wsh]--;
		Destroy (workerClass.gameObject);
		// Each removal adds 10 to the factory's remaining duration, and a factory with no workers
		// left is stopped.
		gameCTRL.factories [wsh].uiClass.durationToEnd += 10;
		if (gameCTRL.factories [wsh].uiClass.WF.Count == 0) {
			gameCTRL.factories [wsh].uiClass.stop = true;
		}



		// Saved after the removal, so a reload does not bring the worker back.
		gameCTRL.saveWorkerList ();



	}

	/// <summary>
	/// Enables each workshop's choose and change buttons only while that workshop has room and its
	/// factory is unlocked. Room compares gameCTRL.totalworkPoints grouped by machinID with workers
	/// per workshop; both kinds of id must be below 9.
	/// </summary>
	public void checkWorkRemine(){
		int[] totalPoints = new int[9];
		int[] machinPoitns = new int[9];
		foreach (var item in gameCTRL.totalworkPoints) {
			totalPoints [item.machinID]++;
		}
		foreach (var item in workers) {
			machinPoitns [((int)item.workshop)]++;
		}
		for (int i = 1; i < totalPoints.Length; i++) {

			// A workshop has room while workers + 1 < points - 6, that is workers + 7 < points:
			// with 12 points, 4 workers pass (5 < 6) but 5 workers do not (6 < 6).
			if (machinPoitns [i] + 1 < totalPoints [i] - 6) {
				chooseJobButtons [i].interactable = true;
				changeJobButtons [i].interactable = true;
				chooseJobButtons [i].transform.GetChild (0).GetComponent<Text> ().text =  Fa.faConvert(gameCTRL.factory_name [i]);
				changeJobButtons [i].transform.GetChild (0).GetComponent<Text> ().text = Fa.faConvert(gameCTRL.factory_name [i]);
			} else {
				chooseJobButtons [i].interactable = false;
				changeJobButtons [i].interactable = false;
				// Full workshops keep their label with a converted marker in front and cannot be
				// clicked.
				chooseJobButtons [i].transform.GetChild (0).GetComponent<Text> ().text =  Fa.faConvert (")پر(") +Fa.faConvert(gameCTRL.factory_name [i]);
				changeJobButtons [i].transform.GetChild (0).GetComponent<Text> ().text =  Fa.faConvert (")پر(") +Fa.faConvert(gameCTRL.factory_name [i]);
			}
		}

		// The n-th non-null factory is paired with button n, so buttons match workshop ids only if
		// the non-null factories fill the ids from 1 upward.
		int counter = 0;
		foreach (var fac in gameCTRL.factories) {
			if (fac != null) {
				counter++;
				// Locking can only disable a button; it never re-enables one that is full.
				if (chooseJobButtons [counter].interactable) {
					chooseJobButtons [counter].interactable = !fac.uiClass.isLocked;
				}
				if (changeJobButtons [counter].interactable) {
					changeJobButtons [counter].interactable = !fac.uiClass.isLocked;
				}
				if (chooseJobButtons [counter].interactable) {
					// Child 1 of each button is shown exactly when the button is disabled.
					chooseJobButtons [counter].transform.GetChild (1).gameObject.SetActive (false);
				} else {
					chooseJobButtons [counter].transform.GetChild (1).gameObject.SetActive (true);
				}
				if (changeJobButtons [counter].interactable) {
					changeJobButtons [counter].transform.GetChild (1).gameObject.SetActive (false);
				} else {
					changeJobButtons [counter].transform.GetChild (1).gameObject.SetActive (true);
				}

			}
		}

	}

	/// <summary>
	/// Opens the insurance chooser for an existing worker after closing the panel.
	/// </summary>
	public void ChangeInsureUI(worker workerClass){
		uiChange (1);
		workerSelected = workerClass;
		btn_open.SetActive (false);
		show (false);
		chooseNewInsure.SetActive (true);
		chooseNewWorkshop.SetActive (false);
		player.PlayOneShot (sfx[0]);
	}

	/// <summary>
	/// Starts the rest flow for a worker not already resting (RestId 0). A free rest point of type
	/// rstId is required; type 2 is only for hurt workers, who may use no other type. Mental must
	/// be below 100, otherwise a notice shows. The cost is 40 coins, or 5 when an insured worker
	/// goes to type 2.
	/// </summary>
	public void workerRest(worker workerClass, int rstId){
		if (workerClass.RestId == 0) {
			IEnumerable<restPoint> rstPoints = FindObjectsOfType<restPoint> ().Where (x => x.workerClass == null && x.restID == rstId);
			if (rstPoints.Count () == 0) {
				return;
			}
			if (!workerClass.isHurt && rstId == 2) {
				return;
			}
			if (workerClass.isHurt && rstId != 2) {
				return;
			}
			if (workerClass.mentalRate < 100) {
				// All question parts are hidden first, so only the insurance note and the part for
				// this rest type end up visible.
				foreach (GameObject item in uiConfirmRest_questions) {
					item.SetActive (false);
				}
				if (rstId == 2 && (int)workerClass.insure >0) {
					isWorkerInsured = 1;
					uiConfirmRest_questions [0].SetActive (true);
				} else {
					isWorkerInsured = 0;
					uiConfirmRest_questions [0].SetActive (false);
				}
				// An insured worker going to type 2 needs 40 - 35 = 5 coins; any other case needs
				// 40.
				if (gameCTRL.resources [0] >= 40-(35*isWorkerInsured)) {
					workerRstId = rstId;
					workerSelected = workerClass;
					uiConfirmRest.SetActive (true);
					// uiConfirmRest_questions must have an entry for every rest type in use; entry
					// 0 is the insurance note.
					uiConfirmRest_questions [rstId].SetActive (true);
				} else {
					uiNotEnoughCoin.SetActive (true);
				}
			} else {
				uiNotEnoughMental.SetActive (true);

			}
		}


	}
	/// <summary>
	/// Confirms the pending rest: charges the price checked in workerRest, grants 10 XP (11 for an
	/// insured worker at type 2), closes the panels and sends workerSelected to rest facing the
	/// look point for that type.
	/// </summary>
	public void sendTorest(){
		uiConfirmRest.SetActive (false);
		uiChange (1);
		// Both branches give -40 unless the worker was insured at type 2, which gives -40 + 35 =
		// -5.
		if (workerRstId == 2) {
			gameCTRL.refreshCoin (-40+(35*isWorkerInsured));
		}else  {
			gameCTRL.refreshCoin (-40 );
		}

		addXP (10+isWorkerInsured);

		gameCTRL.hamCTRL.playSFX (3);
		btn_open.SetActive (false);
		show (false);
		workerPupup.SetActive (false);
		// Passing false hides the production panel and clears currentMachin.
		if (currentMachin) {
			showProduction (currentMachin, false);
		}
		// Relies on workerRstId and workerSelected still holding the values stored by workerRest.
		workerSelected.OnRest(workerRstId);
		workerSelected.nextlookAtPoint = gameCTRL.lookAtPointsRest [workerRstId];

		Instantiate(part_Spawn,workerSelected.transform.position,part_Spawn.transform.rotation);
	}


	/// <summary>
	/// Moves workerSelected to another workshop. Some workshops only open after another factory has
	/// produced something: 2 needs factory 1, 3 needs 2, 7 needs 3 and 8 needs 7; otherwise the
	/// coming-soon notice shows.
	/// </summary>
	public void changeJob(int workIndex){

		player.PlayOneShot (sfx[0]);

		if (gameCTRL.factories [1].uiClass.totalProduct == 0 && workIndex == 2) {
			uiChange (84);
			return;
		}

		if (gameCTRL.factories [2].uiClass.totalProduct == 0 && workIndex == 3) {
			uiChange (84);
			return;
		}

		if (gameCTRL.factories [3].uiClass.totalProduct == 0 && workIndex ==7) {
			uiChange (84);
			return;
		}

		if (gameCTRL.factories [7].uiClass.totalProduct == 0 && workIndex ==8) {
			uiChange (84);
			return;
		}


		// Resting or hurt workers keep their job, and the chooser stays open.
		if (workerSelected.state == worker.stateEnum.rest || workerSelected.state == worker.stateEnum.hurt) {
			return;
		}
		// If the target factory is at its worker limit for its level, a warning shows its level-up
		// requirement instead.
		if (gameCTRL.factories [workIndex].uiClass.checkLevelWorkerLimit ()) {
			if (workerSelected) {
				workerSelected.SetWorkshop (workIndex);
			}
			gameCTRL.saveWorkerList ();
		} else {
			workerLimitWarning.SetActive (true);
			uiMaxWorkerInfo.text = gameCTRL.factories [workIndex].uiClass.levelUpReq ();
		}


		uiChange (7);
	}

	/// <summary>
	/// Sets workerSelected's insurance. Level 1 is free and each level above it costs 20, so level
	/// 3 costs 40; without enough coins nothing happens.
	/// </summary>
	public void changeInsure(int insureIndex){
		player.PlayOneShot (sfx[0]);
		if (gameCTRL.resources [0] >= 20 * (insureIndex - 1)) {
			if (workerSelected) {
				workerSelected.SetInsure(insureIndex);
			}

			gameCTRL.saveWorkerList ();

			gameCTRL.refreshCoin (-20 * (insureIndex - 1));
			// Closes both choosers.
			uiChange (7);
			uiChange (8);
		}

	}

	/// <summary>
	/// Recomputes each listed worker's mental state and copies the icon, job name and health (0 to
	/// 100 mapped to a 0..1 fill) into their row, then schedules another pass.
	/// </summary>
	public void updateMental(){
		for (int i = 0; i < slotsCTRL.Count; i++) {
			workers [i].calculateMental ();
			slotsCTRL [i].Mental.sprite = workers [i].mentalIcon.sprite;
			slotsCTRL [i].jobName.text = Fa.faConvert(gameCTRL.factory_name [(int)workers [i].workshop]);
			slotsCTRL [i].healthBar.fillAmount =	 workers [i].healthRate/100f;
		}
		StartCoroutine (refreshMental ());
	}

	/// <summary>
	/// Repeats updateMental after one second only while the panel is fully open, which is when
	/// btn_close shows; otherwise the loop ends.
	/// </summary>
	IEnumerator refreshMental(){
		yield return new WaitForSeconds (1);
		if (btn_close.activeSelf) {
			updateMental ();
		}
	}
	/// <summary>
	/// Central button dispatcher: each index opens, closes or confirms one piece of the interface,
	/// and cases that return early leave everything unchanged.
	/// </summary>
	public void uiChange(int index){
		switch (index) {
		// Opens the sliding panel. It is refused while the fire alarm is lit and, in the tutorial,
		// before step 3. It then shows the worker list or the offer buttons, depending on the
		// active tab.
		case 0:
			if (alarmLight.activeSelf) {
				return;
			}
			if (gameCTRL.isTut) {
				if (tutCTRL.tutState < 3) {
					return;
				}
			}
			goal = -yStart;
			btn_open.SetActive (false);
			uiOffer_Workers.SetActive(true);
			taskPupUp.gameObject.SetActive (false);
			hidePupupWorker();
			uiTaskPanel.SetActive (false);
			if (workerView.activeSelf) {
				show (true);
			} else {
				
				if (offerSlots.Count == 0) {
					btn_offer.SetActive (true);
				} else {
					btn_reOffer.SetActive (true);
				}
			}
			break;
		// Closes the sliding panel and clears the worker list.
		case 1:
			goal = yStart;
			taskPupUp.gameObject.SetActive (false);
			btn_close.SetActive (false);
			show (false);
			player.PlayOneShot (sfx[0]);
			break;
		// Worker tab; in the tutorial only from step 8.
		case 2:
			if (gameCTRL.isTut) {
				if (tutCTRL.tutState < 8) {
					return;
				}
			}
			topPanelState (1);
			show (true);
			player.PlayOneShot (sfx[0]);
			tut9 = true;
			break;
		// Offer tab; in the tutorial only up to step 5.
		case 3:
			if (gameCTRL.isTut) {
				if (tutCTRL.tutState > 5) {
					return;
				}
			}
			topPanelState (2); 
			show (false);
			if (offerSlots.Count == 0) {
				btn_offer.SetActive (true);
			} else {
				btn_reOffer.SetActive (true);
			}
			break;
		// Paid new offers for 40 coins, allowed in the tutorial only up to step 5.
		case 4:
			if (gameCTRL.isTut) {
				if (tutCTRL.tutState > 5) {
					return;
				}
			}

			if (gameCTRL.resources [0] >= 40) {
				offer (true);
				gameCTRL.refreshCoin (-40);
				player.PlayOneShot (sfx[3]);
			} else {
				uiNotEnoughCoin.SetActive (true);
			}
			break;
		// The same purchase outside the tutorial, also worth 1 XP.
		case 444:
			if (gameCTRL.isTut) {				
				return;
			}
			if (gameCTRL.resources [0] >= 40) {
				offer (true);
				gameCTRL.refreshCoin (-40);
				player.PlayOneShot (sfx[3]);
				addXP (1);
			} else {
				uiNotEnoughCoin.SetActive (true);
			}

			break;
		case 5:
			chooseWorkshop.SetActive (false);
			btn_open.SetActive (true);
			player.PlayOneShot (sfx[0]);
			break;
		// Hire check: 150 coins plus 20 per insurance level above 1, so level 3 needs 190 coins;
		// gameCTRL.AddWorker then adds the worker.
		case 6:
			if (gameCTRL.resources[0] >= 150+(20*(gameCTRL.offerSelectedInsure-1))) {
				chooseInsure.SetActive (false);
				btn_open.SetActive (true);
				gameCTRL.AddWorker ();
				tut6 = true;
				player.PlayOneShot (sfx[3]);
			} else {
				uiNotEnoughCoin.SetActive (true);
			}
			break;
		case 166:
			chooseInsure.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 7:
			chooseNewWorkshop.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 8:
			chooseNewInsure.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 299:
			DoRateUs ();
			player.PlayOneShot (sfx[1]);
			break;
		// Opens the task panel on the free task tab; 11 is refused in the tutorial and also hides
		// the popups, while 13 does neither.
		case 11:
			if (gameCTRL.isTut) {
				return;
			}
			goal = -yStart;
			uiTaskPanel.SetActive (true);
			uiOffer_Workers.SetActive(false);
			btn_open.SetActive (false);
			taskpanelState (2);
			showFreeTask (true);
			showforceTask (false);
			taskPupUp.gameObject.SetActive (false);
			hidePupupWorker();
			break;
		case 13:
			goal = -yStart;
			uiTaskPanel.SetActive (true);
			uiOffer_Workers.SetActive(false);
			btn_open.SetActive (false);
			taskpanelState (2);
			showFreeTask (true);
			showforceTask (false);
			break;
		case 15:
			goal = yStart;
			btn_open.SetActive (true);
			taskPupUp.gameObject.SetActive (false);
			break;
		case 16:
			goal = yStart;
			uiTaskPanel.SetActive (false);
			taskPupUp.gameObject.SetActive (true);
			break;
		// Picks the product of the viewed factory, for view ids above 0 other than 9.
		case 17:
			if (camCTRL.viewid > 0 && camCTRL.viewid != 9) {
				gameCTRL.factories [camCTRL.viewid].pickProduct ();
			}
			break;
		// Offers a rush. The current factory must have workers and be running, must not be
		// rushing, burning or waiting for pickup, and none of its workers may be resting (any
		// RestId above 0 blocks it). At least 20 coins are needed.
		case 18:
			if (gameCTRL.isTut) {
				return;
			}


			if (currentMachin && !currentMachin.uiClass.isRush && !currentMachin.factoryShower.ProductPicker.activeSelf && currentMachin.uiClass.WF.Count > 0 && !currentMachin.uiClass.stop && !rushPupup.activeSelf && !currentMachin.uiClass.isFire &&!currentMachin.uiClass.fireExtinguisher.busy) {
				int restWorkers = 0;
				foreach (var item in currentMachin.uiClass.WF) {
					restWorkers += item.RestId;
				}
				if (restWorkers >0) {
					return;
				}
				if (gameCTRL.resources [0] >= 20) {
					// Risk is a whole number from 25 to 74 and only drives the label and the icon
					// x: a risk of 40 puts the icon at x 30.
					int nextProdRisk = Random.Range(25,75);
					rushPupup.SetActive (true);
					txt_rushRisk.text ="%"+ nextProdRisk;
					rushRiskIcon.anchoredPosition = new Vector2 (nextProdRisk-10, 175);
					rushProductIcon.sprite = currentMachin.pickerIcon;
				} else {
					uiNotEnoughCoin.SetActive (true);
				}
			}
			break;
		case 19:
			clickRush ();
			break;
		case 20:
			rushPupup.SetActive (false);
			break;
		// Rushes with the factory's maximumRisk set to 0 for the call, then restores it, so the
		// stored value is unchanged afterward.
		case 21:
			if (currentMachin) {
				int RiskRate = currentMachin.uiClass.maximumRisk;
				currentMachin.uiClass.maximumRisk = 0;
				clickRush ();
				currentMachin.uiClass.maximumRisk = RiskRate;
			}
			break;
		case 22:
			firemanCome ();
			break;
		// Saves factories, products and workers before showing the start menu.
		case 24:
			gameCTRL.savefactoryList ();
			gameCTRL.saveProduct ();
			gameCTRL.saveWorkerList ();
			uiStart.SetActive (true);
			player.PlayOneShot (sfx[0]);
			break;
		case 25:
			uiStart.SetActive (false);
			if (gameCTRL.isTut) {
				tutCTRL.Activate ();
			}
			player.PlayOneShot (sfx[0]);
			break;
		case 26:
			uiFireOff.SetActive (true);
			player.PlayOneShot (sfx[5]);
			break;
		case 27:
			uiFireOff.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 28:
			uiNewgame.SetActive (true);
			player.PlayOneShot (sfx[0]);
			break;
		case 29:
			uiNewgame.SetActive (false);
			player.PlayOneShot (sfx[1]);
			break;
		// New game: wipes all saved prefs, writes the defaults (mute 1 means sound on, as read in
		// Start), resets tasks and reloads the scene.
		case 30:
			PlayerPrefs.DeleteAll ();
			PlayerPrefs.SetInt ("resetAll", 0);
			PlayerPrefs.SetInt ("showDemo", 0);
			PlayerPrefs.SetInt ("mute", 1);
			gameCTRL.saveTasks(true);
			SceneManager.LoadScene("newgame");
			break;
		// Opens the buy shop unless a shop pickup is pending; while buyDuration is above 0 a
		// transfer is running, and only its progress is shown.
		case 40:
			if (shopCTRL.ShopPicker.activeSelf) {
				return;
			}
			uiShopResource.SetActive (true);
			shopCTRL.GenerateBuy (0);
			shopCTRL.showUI = true;
			uiBuySlots.SetActive (shopCTRL.buyDuration > 0 ? false : true);
			uiBuyTransfer.SetActive (shopCTRL.buyDuration > 0 ? true : false);
			rushPupup.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		// Buy request: shows the confirmation only if the coins cover buyPrice.
		case 41:
				if (gameCTRL.resources [0] >= shopCTRL.buyPrice) {
					uiConfirmShop.SetActive (true);
				} else {
					uiNotEnoughCoin.SetActive (true);
				}
				player.PlayOneShot (sfx[0]);
			break;
		case 42:
			if (shopCTRL.ShopPicker.activeSelf) {
				return;
			}
			uiSellResource.SetActive (true);
			shopCTRL.GenerateSell (1);
			shopCTRL.showUI = true;
			uiSellSlots.SetActive (shopCTRL.sellDuration > 0 ? false : true);
			uiSellTransfer.SetActive (shopCTRL.sellDuration > 0 ? true : false);
			rushPupup.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 43:
			uiConfirmShop.SetActive (true);
			player.PlayOneShot (sfx[0]);
			break;
		case 44:
			uiConfirmShop.SetActive (false);
			shopCTRL.sellItem ();
			break;
		case 45:
			workerLimitWarning.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 46:
			uiLevelUp.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 47:
			uiNextxpInfo.SetActive (true);
			break;
		case 48:
			uiNextxpLevel.SetActive (false);
			uiNextxpInfo.SetActive (false);
			uiConfirmRest.SetActive (false);
			uiConfirmRest.SetActive (false);
			uiConfirmShop.SetActive (false);
			break;

		// Retires workerClassToFire with a short celebration and grants 50 XP.
		case 49:
			uiRetire.SetActive (false);
			StartCoroutine (doRetire ());
			addXP (50);
			break;
		case 50:
			uiShopResource.SetActive (false);
			shopCTRL.cancleBuy ();
			uiSellResource.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		
		// Offers factory insurance for 20 coins, only when the factory is uninsured, not burning
		// and outside the tutorial.
		case 51:
			if (currentMachin) {
				if (currentMachin.uiClass.insureIndex == 0) {
					if (gameCTRL.resources [0] >= 20) {
						if (!currentMachin.uiClass.isFire) {
							if (!gameCTRL.isTut) {
								uiShopInsure.SetActive (true);
								player.PlayOneShot (sfx[0]);
							}

						}
					}
				}
			}


			break;
		// Buys it: charges 20, sets insurance level 1 and rechecks the tasks for this view.
		case 52:
			if (currentMachin) {
				if (currentMachin.uiClass.insureIndex == 0) {
					gameCTRL.refreshCoin (-20);
					player.PlayOneShot (sfx[3]);
					currentMachin.uiClass.insureIndex = 1;
					StartCoroutine (gameCTRL.taskCTRL.checkTasks (camCTRL.viewid));
					uiMachin_insure.text = Fa.faConvert(gameCTRL.factory_Insure_name [1]);
					uiShopInsure.SetActive (false);
				}
			}

			break;
		case 53:
			uiShopInsure.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		// Closes the fire result, and the factory's insurance is used up: 20 coins are charged if
		// the insured result was shown, 100 otherwise. activeSelf reads the object's own flag, so
		// it still holds removeFire's choice even after a parent panel is hidden.
		case 54:
			uiFireResult.SetActive (false);
			player.PlayOneShot (sfx[0]);
			if (currentMachin) {
				
				StartCoroutine (gameCTRL.taskCTRL.checkTasks (camCTRL.viewid));
				currentMachin.uiClass.insureIndex = 0;
				uiMachin_insure.text =Fa.faConvert( gameCTRL.factory_Insure_name [0]);


				if (uiFireResult_insure.activeSelf) {
					gameCTRL.refreshCoin (-20);
				} else {
					gameCTRL.refreshCoin (-100);
				}


			}

			break;

		// End of day: pays wages, then advances the day.
		case 56:
			uiDayChange.SetActive (true);
			calcDayPayment ();

			gameCTRL.past1Day ();
			player.PlayOneShot (sfx[3]);

			break;
		case 57:
			uiDayChange.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		// Confirms the purchase; the price is deducted before shopCTRL.buyItem runs.
		case 58:
			uiConfirmShop.SetActive (false);
			gameCTRL.refreshCoin (-shopCTRL.buyPrice);
			shopCTRL.buyItem ();
			player.PlayOneShot (sfx[0]);
			gameCTRL.tut22 = true;
			if (gameCTRL.isTut) {
				uiShopResource.SetActive (false);
			}
			break;
		case 59:
			uiConfirmShop.SetActive (false);
			player.PlayOneShot (sfx[1]);
			break;
		case 60:			
			tutCTRL.hideTut ();
			break;		
		case 61:
			if (shopCTRL.ShopPicker.activeSelf) {
				return;
			}
			uiSHopCoin.SetActive (true);

			player.PlayOneShot (sfx[0]);
			break;
		case 62:
			uiSHopCoin.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 63:
			uiSHopCoin.SetActive (false);
			uiShopDone.SetActive (true);
			player.PlayOneShot (sfx[0]);
			break;
		case 64:
			uiShopDone.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 65:
			uiResource.SetActive (true);
			setResource ();
			player.PlayOneShot (sfx[0]);
			break;
		case 66:
			uiResource.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 67:
			tutCTRL.finishtut ();
			break;
		case 68:
			uiNotEnoughCoin.SetActive (true);
			break;
		case 69:
			uiNotEnoughCoin.SetActive (false);
			uiNotEnoughMental.SetActive (false);
			break;
		case 70:
			switchVolume ();
			break;
		case 71:
			uiLearnBimeh.SetActive (true);
			break;
		case 72:
			uiLearnBimeh.SetActive (false);
			break;

		case 73:
			uiTaskDone.SetActive (true);
			player.PlayOneShot (sfx[6]);
			break;
		// Closes the task-done dialog, saves the tasks and pays LastTaskReward.
		case 74:
			uiTaskDone.SetActive (false);
			gameCTRL.saveTasks (false);
			gameCTRL.refreshCoin (LastTaskReward);

			player.PlayOneShot (sfx[3]);
			break;
		case 75:
			uiLevelLock.SetActive (true);
			break;
		case 76:
			uiLevelLock.SetActive (false);
			Application.OpenURL ("https://cafebazaar.ir/app/com.GARNEFEN.dreamFactory/?l=fa");
			break;
		case 77:
			uiLevelLock.SetActive (false);
			break;

		case 78:
			uiBuySpecial.SetActive (false);
			break;
		// Opens the special items shop. Items unlock at levels 5, 10 and 25; an owned item is
		// disabled and shows its tick.
		case 780:

			uiBuySpecial.SetActive (true);

			if (gameCTRL.level >= 5 && !gameCTRL.haveAutoFireOff) {
				btnBuySpecials [0].interactable = true;
			} else {
				btnBuySpecials [0].interactable = false;
			}
			if (gameCTRL.level >= 10 && !gameCTRL.haveTransferExpress) {
				btnBuySpecials [1].interactable = true;
			} else {
				btnBuySpecials [1].interactable = false;
			}
			if (gameCTRL.level >= 25 && !gameCTRL.haveAutopicker) {
				btnBuySpecials [2].interactable = true;
			} else {
				btnBuySpecials [2].interactable = false;
			}

			if (gameCTRL.haveAutoFireOff) {
				btnBuySpecials [0].interactable = false;
				spacialTiks [0].SetActive (true);
			} else {
				spacialTiks [0].SetActive (false);
			}
			if (gameCTRL.haveTransferExpress) {
				btnBuySpecials [1].interactable = false;
				spacialTiks [1].SetActive (true);
			}else {
				spacialTiks [1].SetActive (false);
			}
			if (gameCTRL.haveAutopicker) {
				btnBuySpecials [2].interactable = false;
				spacialTiks [2].SetActive (true);
			}else {
				spacialTiks [2].SetActive (false);
			}


			break;
		case 781:
			uiBuySpecial.SetActive (false);
			uiBuySpecialConfirm.SetActive (true);
			choosenSpecial = 1;
			break;
		case 782:
			uiBuySpecial.SetActive (false);
			uiBuySpecialConfirm.SetActive (true);
			choosenSpecial = 2;
			break;
		case 783:
			uiBuySpecial.SetActive (false);
			uiBuySpecialConfirm.SetActive (true);
			choosenSpecial = 3;
			break;
		// Charges for and grants the chosen item: 5000, 5000 or 30000 coins. Each item is stored
		// in prefs; express shortens shop transfers to 5, and the auto picker is switched on in
		// every existing factory.
		case 791:
			uiBuySpecialConfirm.SetActive (false);



			if (choosenSpecial == 1) {
				if (gameCTRL.resources [0] >= 5000) {
					gameCTRL.haveAutoFireOff = true;
					gameCTRL.refreshCoin (-5000);
					PlayerPrefs.SetInt ("autofire", 1);
				} else {
					uiNotEnoughCoin.SetActive (true);
				}
			}
			if (choosenSpecial == 2) {
				if (gameCTRL.resources [0] >= 5000) {
					gameCTRL.haveTransferExpress = true;
					shopCTRL.defaultDuration = 5;
					gameCTRL.refreshCoin (-5000);
					PlayerPrefs.SetInt ("express", 1);
				} else {
					uiNotEnoughCoin.SetActive (true);
				}
			}
			if (choosenSpecial == 3) {
				if (gameCTRL.resources [0] >= 30000) {
					gameCTRL.haveAutopicker = true;
					foreach (var fac in gameCTRL.factories) {
						if (fac != null) {
							fac.uiClass.haveAutopicker = true;
						}
					}
					gameCTRL.refreshCoin (-30000);
					PlayerPrefs.SetInt ("autopicker", 1);
				} else {
					uiNotEnoughCoin.SetActive (true);
				}
			}



			break;
		case 79:
			uiBuySpecialConfirm.SetActive (false);
			break;
		case 80:
			uiHelp.SetActive (true);
			break;
		case 81:
			uiHelp.SetActive (false);
			break;
		case 82:
			changeHelp (1);
			break;
		case 83:
			changeHelp (-1);
			break;
		case 84:
			uiSoonHire.SetActive (true);
			break;
		case 85:
			uiSoonHire.SetActive (false);
			break;
		case 86:
			if (workerClassToFire) {
				FireWorker (workerClassToFire);				
			}
			break;
		case 87:
			uiFireWorkerAlarm.SetActive (false);
			break;

		case 90:
			gameCTRL.showIntro ();
			break;
		case 91:
			uiGame.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 92:
			uiGame.SetActive (true);
			player.PlayOneShot (sfx[0]);
			break;
		// Mini game buttons: 93 starts game 1, 94 game 3, 95 game 2, 96 game 4, 961 game 5 and 962
		// game 6.
		case 93:
			camCTRL.switchMiniGame (1);
			uiGame.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 94:
			camCTRL.switchMiniGame (3);
			uiGame.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 95:
			camCTRL.switchMiniGame (2);
			uiGame.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 96:
			camCTRL.switchMiniGame (4);
			uiGame.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 961:
			camCTRL.switchMiniGame (5);
			uiGame.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;
		case 962:
			camCTRL.switchMiniGame (6);
			uiGame.SetActive (false);
			player.PlayOneShot (sfx[0]);
			break;

		case 97:
			uiMain.SetActive (false);
			uiAbout.SetActive (true);
			aboutText.SetBool ("play", true);
			player.PlayOneShot (sfx[0]);
			break;
		case 98:
			uiMain.SetActive (true);
			uiAbout.SetActive (false);
			aboutText.SetBool ("play", false);
			player.PlayOneShot (sfx[0]);
			break;
		case 99:
			Application.Quit ();
			break;
		case 1001:
			Application.OpenURL ("https://telegram.me/sample_channel/");
			break;
		case 1002:

			Application.OpenURL ("https://www.instagram.com/sample_channel/");
			break;
		// Dismisses a notice and remembers that in prefs.
		case 100:
			whatsnew_buySpacial.SetActive (false);
			PlayerPrefs.SetInt ("whatsnew_spacial", 1);
			break;
		case 101:
			uiHurtAlarm.SetActive (false);
			PlayerPrefs.SetInt ("HurtAlarmL12", 1);
			break;
		case 102:
			whatsnew_club.SetActive (false);
			PlayerPrefs.SetInt ("whatsnew_club", 1);
			break;
		case 103:
			whatsnew_poductBicycle.SetActive (false);
			PlayerPrefs.SetInt ("whatsnew_poductBicycle", 1);
			break;
		case 104:
			whatsnew_egg.SetActive (false);
			PlayerPrefs.SetInt ("whatsnew_egg", 1);
			break;
		}
	}

	/// <summary>
	/// Steps through the help images, clamped to the first and last image.
	/// </summary>
	void changeHelp(int index){
		helpIndex += index;
		if (helpIndex >= sprHelps.Length) {
			helpIndex = sprHelps.Length - 1;
		}
		if (helpIndex <= 0) {
			helpIndex = 0;
		}
		uiHelpImg.sprite = sprHelps [helpIndex];
	}
	/// <summary>
	/// Toggles sound; the saved value is 1 when sound is on and 0 when muted.
	/// </summary>
	void switchVolume(){
		isMute = !isMute;
		if (!isMute) {
			AudioListener.volume = 1;
			PlayerPrefs.SetInt ("mute", 1);			
			volumeButtonIcon.sprite = volumeIcon [1];
		} else {
			AudioListener.volume = 0;
			PlayerPrefs.SetInt ("mute", 0);			
			volumeButtonIcon.sprite = volumeIcon [0];
		}
	}
	/// <summary>
	/// Adds experience and handles a level-up. Nothing changes unless secureLP and secureL equal
	/// five times levelprogress and level. The threshold is 300 + 300 × level: at level 1 with 590
	/// points, adding 11 gives 601 ≥ 600, so level becomes 2, progress 1 and the next threshold
	/// 900. At most one level is gained per call.
	/// </summary>
	public void addXP(int index){
		if (gameCTRL.secureLP != gameCTRL.levelprogress * 5 ||
		   gameCTRL.secureL != gameCTRL.level * 5) {
			return;
		}
		// Positive amounts send the star from the touch or mouse position toward its target.
		if (index > 0) {
			uiStarPart.position = Input.mousePosition;
			uiStarGone = true;
			txt_addxp.text = index.ToString ();
		}
		int nextlvl =  300 + gameCTRL.level*300;
		gameCTRL.levelprogress += index;
		gameCTRL.uiLevelProgress.fillAmount = (float)gameCTRL.levelprogress / nextlvl;
		gameCTRL.uiLevel.text = (gameCTRL.level).ToString ();
		if (gameCTRL.levelprogress >= nextlvl) {
			uiNextxpLevel.SetActive (true);

			gameCTRL.level++;
			if (!isMute) {
				playSFX (12);
			}

			gameCTRL.levelprogress -= nextlvl;
			nextlvl =  300 + gameCTRL.level*300;
			gameCTRL.uiLevelProgress.fillAmount = (float)gameCTRL.levelprogress / nextlvl;
			gameCTRL.uiLevel.text = (gameCTRL.level).ToString ();

			// A new level may unlock news and features, which these coroutines check.
			StartCoroutine (gameCTRL.checkWhatsnew ());
			StartCoroutine (gameCTRL.checkLocks ());

		}
		txt_xpInfoCount.text = gameCTRL.levelprogress.ToString()+" / "+nextlvl.ToString();
		// The bar is capped at 0.99 so it never shows as completely full.
		if (gameCTRL.uiLevelProgress.fillAmount > 0.99f) {
			gameCTRL.uiLevelProgress.fillAmount = 0.99f;
		}
		// Progress is saved after each change.
		shopCTRL.savexp ();
	}
	/// <summary>
	/// Shows the level-up panel with a text for levels 2 to 5 only, puts the level on the
	/// production panel and plays a sound unless muted.
	/// </summary>
	public void LevelUp(int level){
		uiLevelUp_text1.SetActive (false);
		uiLevelUp_text2.SetActive (false);
		uiLevelUp_text3.SetActive (false);
		uiLevelUp_text4.SetActive (false);
		uiLevelUp.SetActive (true);
		if (level == 2) {
			uiLevelUp_text1.SetActive (true);
		}
		if (level == 3) {
			uiLevelUp_text2.SetActive (true);
		}
		if (level == 4) {
			uiLevelUp_text3.SetActive (true);
		}
		if (level == 5) {
			uiLevelUp_text4.SetActive (true);
		}
		gameCTRL.hamCTRL.uiMachin_level.text = level.ToString();
		if (!isMute) {
			playSFX (12);
		}
	}
	/// <summary>
	/// Fills sixteen labels from fixed resource indices; the order is not sequential, so
	/// txtResources[3] shows resources[7], and so on.
	/// </summary>
	void setResource(){
		txtResources [0].text = gameCTRL.resources [1].ToString ();
		txtResources [1].text = gameCTRL.resources [2].ToString ();
		txtResources [2].text = gameCTRL.resources [3].ToString ();
		txtResources [3].text = gameCTRL.resources [7].ToString ();
		txtResources [4].text = gameCTRL.resources [8].ToString ();
		txtResources [5].text = gameCTRL.resources [21].ToString ();
		txtResources [6].text = gameCTRL.resources [22].ToString ();
		txtResources [7].text = gameCTRL.resources [23].ToString ();
		txtResources [8].text = gameCTRL.resources [27].ToString ();
		txtResources [9].text = gameCTRL.resources [28].ToString ();
		txtResources [10].text = gameCTRL.resources [24].ToString ();
		txtResources [11].text = gameCTRL.resources [4].ToString ();
		txtResources [12].text = gameCTRL.resources [25].ToString ();
		txtResources [13].text = gameCTRL.resources [26].ToString ();
		txtResources [14].text = gameCTRL.resources [5].ToString ();
		txtResources [15].text = gameCTRL.resources [6].ToString ();
	}
	/// <summary>
	/// Daily wage: 30 per worker plus their insurance level plus 10 per grade. Two workers, one
	/// with insurance 1 and grade 0 and one with insurance 2 and grade 1, cost 60 + 1 + 12 = 73,
	/// which is shown as -73 and deducted.
	/// </summary>
	void calcDayPayment(){
		float sumSpend = gameCTRL.lst_worker.Count *30;
		dayChangeWorkers.text ="x"+ gameCTRL.lst_worker.Count.ToString ();
		foreach (var item in gameCTRL.lst_worker) {
			float w_insure = (int)item.insure;
			float w_grade = item.grade;
			sumSpend += w_insure * 1 + w_grade * 10;
		}
		
		dayChangePayment.text ="-"+ sumSpend.ToString("f0");
		sumSpend *= -1;
		gameCTRL.refreshCoin ((int)sumSpend);
	}
	/// <summary>
	/// Hidden counters: index 0 finishes the current factory's run and index 1 adds 1000 coins,
	/// each on the eleventh call, after which that counter starts over.
	/// </summary>
	public void cheat(int ind){
		if (ind == 0) {
			if (finishCount < 10) {
				finishCount++;
			} else {
				finishCount = 0;
				currentMachin.uiClass.durationToEnd = 0;

			}
		}
		if (ind == 1) {
			if (needCoinCount < 10) {
				needCoinCount++;
			} else {
				needCoinCount = 0;				
				gameCTRL.refreshCoin (1000);
			}
		}
	}
	public void fireAlarm () {
		StartCoroutine (fireAlarmShow ());
	}
	/// <summary>
	/// Two seconds after a fire the alarm light turns on; two seconds later either the fireman
	/// button appears or, if the auto fire off item is owned, the factory puts the fire out itself.
	/// </summary>
	public IEnumerator fireAlarmShow (){
		yield return new WaitForSeconds (2);
		alarmLight.SetActive (true);
		yield return new WaitForSeconds (2);
		if (!gameCTRL.haveAutoFireOff) {
			alarmLightButton.SetActive (true);
		} else {
			StartCoroutine(gameCTRL.factories[gameCTRL.viewid].autofireOff());
		}
	}
	/// <summary>
	/// Sends the fireman; without an open production panel it falls back to the factory at
	/// gameCTRL.viewid, and the camera follows the fireman.
	/// </summary>
	public void firemanCome () {
		alarmLightButton.SetActive (false);
		if (!currentMachin && gameCTRL.viewid > 0) {
			currentMachin = gameCTRL.factories [gameCTRL.viewid];
		}
		currentMachin.uiClass.comFireMan ();

		camCTRL.folowTarget = currentMachin.uiClass.fireExtinguisher.myFireman.transform;
	}

	/// <summary>
	/// Ends a fire in currentMachin and frees the camera. Without the auto item a result panel
	/// shows, in its insured form if the viewed factory has insurance, and uiChange 54 charges
	/// based on that.
	/// </summary>
	public void removeFire () {
		alarmLight.SetActive (false);
		alarmLightButton.SetActive (false);
		currentMachin.uiClass.isFire = false;
		currentMachin.uiClass.fireOffCount++;

		camCTRL.folowTarget = null;

		if (!gameCTRL.haveAutoFireOff) {
			uiFireResult.SetActive (true);

			if (gameCTRL.factories[camCTRL.viewid].uiClass.insureIndex == 0) {
				uiFireResult_insure.SetActive (false);
			} else {
				uiFireResult_insure.SetActive (true);
			}
		}
	}


	/// <summary>
	/// Shows why a locked item is unavailable: the level needed when the player is below lockIndex,
	/// otherwise a download notice when the level is above CreatedLevel; if neither holds, nothing
	/// opens.
	/// </summary>
	public void clickLock(int lockIndex , string name){
		uiLevelUnlockName.text = Fa.faConvert(name);
		if (gameCTRL.level < lockIndex) {
			uiLevelLock_needinfo.SetActive (true);
			uiLevelLock_downloadinfo.SetActive (false);
			uiLevelUnlockNeed.text = lockIndex.ToString ();
			uiChange (75);
		} else {
			if (gameCTRL.level > gameCTRL.CreatedLevel) {
				uiLevelLock_needinfo.SetActive (false);
				uiLevelLock_downloadinfo.SetActive (true);
				uiChange (75);
			}
		}
	}

	/// <summary>
	/// Shows exactly one of the worker and offer views and records which one is open.
	/// </summary>
	void topPanelState(int st){
		switch (st) {
		case 1:
			workerView.SetActive (true);
			offerView.SetActive (false);
			topstate = 1;
			break;
		case 2:
			workerView.SetActive (false);
			offerView.SetActive (true);
			topstate = 2;
			break;
		}
	}
	/// <summary>
	/// Shows exactly one of the forced and free task views and records which one is open.
	/// </summary>
	void taskpanelState (int st) {
		switch (st) {
		case 1:
			forceTasksView.SetActive (true);
			freeTasksView.SetActive (false);
			taskstate = 1;
			break;
		case 2:
			forceTasksView.SetActive (false);
			freeTasksView.SetActive (true);
			taskstate = 2;
			break;
		}
	}

	/// <summary>
	/// Opens the production panel for a factory, or with false hides it and clears currentMachin; a
	/// true call with null only shows the panel. Counts and level are read for the camera's current
	/// view.
	/// </summary>
	public void showProduction(machinManager machin, bool flag){
		uiMachin.SetActive (flag);

		if (flag) {
			if (machin) {
				currentMachin = machin;
				int wsh = (int)machin.thisworkshop;

				refreshProductionResource(camCTRL.viewid);
				uiMachinName.text =Fa.faConvert(gameCTRL.factory_name[wsh]);

				uiMachin_insure.text = Fa.faConvert(gameCTRL.factory_Insure_name [machin.uiClass.insureIndex]);
				uiMachin_level.text = gameCTRL.factories [camCTRL.viewid].uiClass.level.ToString ();

				uiMachinResIcon.sprite = machin.resourceIcon;
				uiMachinRes2Icon.sprite = machin.resource2Icon;
				uiMachinProductIcon.sprite = machin.pickerIcon;
				uiMachinGoMini.interactable = machin.haveMini;
				// The safety fill follows products modulo 100, so 250 products fill half of it.
				safetyFactory.fillAmount = (machin.uiClass.totalProduct % 100) / 100f;
			
			}
		}
		else {
			currentMachin = null;
		}
	}

	/// <summary>
	/// Shows the resource and product counts for a factory id and saves the whole resources array.
	/// The first resource index is the id plus a correction: id 4 uses 1, 5 uses 4, 6 uses 5, and
	/// other ids use their own value. Id 0 only saves.
	/// </summary>
	public void refreshProductionResource(int machinID) {
		ironResFixer = 0;
		if (machinID == 4) {
			ironResFixer = -3;
		}
		if (machinID == 5 || machinID == 6) {
			ironResFixer = -1;
		}
		if (machinID > 0) {
			gameCTRL.factories [machinID].uiClass.calcResource ();
			uiMachinResource.text = gameCTRL.resources [(machinID+ironResFixer)].ToString();
			uiMachinResource2.text = gameCTRL.resources [gameCTRL.factories [machinID].uiClass.secondResID].ToString();
			uiMachinProduct.text = gameCTRL.factories [machinID].uiClass.totalProduct.ToString();
			safetyFactory.fillAmount = (gameCTRL.factories [machinID].uiClass.totalProduct % 100) / 100f;
		}
		PlayerPrefsX.SetIntArray ("res", gameCTRL.resources);
	}

	/// <summary>
	/// Charges 20 coins and starts the rush on the current factory.
	/// </summary>
	public void clickRush(){
		if (currentMachin) {
			gameCTRL.refreshCoin (-20);
			currentMachin.uiClass.rushCalc ();
			rushPupup.SetActive (false);

		}
	}

	/// <summary>
	/// Stops the current sound even when muted, before playing the new one.
	/// </summary>
	public void playSFX(int index){
		player.Stop ();
		if (!isMute) {
			player.PlayOneShot (sfx[index]);
		}
	}

	/// <summary>
	/// Opens the mini game for views 1, 2, 3 and 8, but not during the tutorial, a fire or a
	/// pending pickup.
	/// </summary>
	public void clicMini(){
		uiNotEnoughRes.SetActive (false);
		if (gameCTRL.isTut) {
			return;
		}
		if (currentMachin && !currentMachin.uiClass.isFire && !currentMachin.factoryShower.ProductPicker.activeSelf) {
			if (camCTRL.viewid == 1) {
				camCTRL.switchMiniGame (1);
			}
			if (camCTRL.viewid == 2) {
				camCTRL.switchMiniGame (2);
			}
			if (camCTRL.viewid == 3) {
				camCTRL.switchMiniGame (3);
			}
			if (camCTRL.viewid == 8) {
				camCTRL.switchMiniGame (4);
			}
		}
	}

	/// <summary>
	/// Retirement: the camera follows the worker, fireworks appear 2 units above them, and after
	/// 5.5 seconds the worker is fired and the camera freed. FireWorker still refuses a resting or
	/// hurt worker.
	/// </summary>
	IEnumerator doRetire () {
		camCTRL.folowTarget = workerClassToFire.transform;
		workerClassToFire.changeState ("happyRetire");
		GameObject cloneFireWorkes = Instantiate (fireworksObj, workerClassToFire.transform.position + new Vector3 (0, 2, 0), Quaternion.identity);

		Instantiate (gameCTRL.hamCTRL.part_Spawn, workerClassToFire.transform.position, gameCTRL.hamCTRL.part_Spawn.transform.rotation);
		yield return new WaitForSeconds (0.5f);
		// The retire state is set again after half a second.
		workerClassToFire.changeState ("happyRetire");
		yield return new WaitForSeconds (5f);
		Destroy (cloneFireWorkes);
		FireWorker (workerClassToFire);
		camCTRL.folowTarget = null;
	}

	/// <summary>
	/// Opens the store's rating page on Android by building an edit intent with the app's details
	/// address, limited to the store's package, and starting it from the current activity.
	/// </summary>
	public void DoRateUs()
	{
		using (AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"))
		using (AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", intentClass.GetStatic<string>("ACTION_EDIT")))
		{
			using (AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri"))
			{
				intentObject.Call<AndroidJavaObject>("setData", uriClass.CallStatic<AndroidJavaObject>("parse", "bazaar://details?id=com.GARNEFEN.dreamFactory"));
				intentObject.Call<AndroidJavaObject>("setPackage", "com.farsitel.bazaar");
				using(AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					using(AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity"))
					{
						currentActivity.Call("startActivity", intentObject);
					}
				}
			}
		}
	}

}
