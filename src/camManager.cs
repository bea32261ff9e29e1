/*
 * Drives one camera rig between a city view (viewid 0) and numbered workshop views. Mouse drags
 * and single-touch drags pan it, pinch and the scroll wheel feed a smoothed zoom, and double taps
 * glide it toward the tapped point. factoryChange checks level locks and then calls
 * changeViewMode. That call swaps the zoom range and the camLimitMin/camLimitMax rectangle, which
 * Update clamps the rig root to on every frame. A tap raycast is dispatched by collider tag to
 * hamburgerManager panels, extinguishers, workers, machines and units. Update also crossfades the
 * city and factory ambient sources, and skips all camera input while inMini is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Backtory.Core;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using UnityEngine.SocialPlatforms;
using Backtory.Models.Realtime;
using System;
using Random = UnityEngine.Random;
public class camManager : MonoBehaviour {

	public  gameManager gameCTRL;

	public hamburgerManager hamCTRL;

	public minigames MiniCTRL;
	public GameObject cityObj;
	public Camera[] miniCams;

	public GameObject[] minigames;

	public GameObject uiRightTop;
	public GameObject uiTopPanel;
	public GameObject picker;

	/// <summary>
	/// Set on the first frame of a press and cleared on the first frame without one. The first
	/// frame does tap and double-tap handling, and the frames after it pan.
	/// </summary>
	private bool bInTouch; //is in fakTouch

	private float ClickAfter = 0f;


	public GameObject goCamera;
	public GameObject waterGame;
	public GameObject eggGame;
	public GameObject goCameraRoot;
	public GameObject cityMainOBJ;
	public AudioSource audioPlayerCity;
	public AudioSource audioPlayerFactory;
	public AudioClip[] internalAmbiance;



	public static Machin MachinSelected = null;
	public Camera cam;
	//for drag camera
	bool Dragged = false;

	public Plane xyPlane;

	/// <summary>
	/// Flipped by every machine tap in clickMachin, so taps alternate between opening and closing
	/// the production panel whichever machine is hit.
	/// </summary>
	bool showMachine = false;


	float FadeAge = 0f;

	Machin MouseClickedMachin = null;

	Text HouseInfo; //HouseInfo text



	/// <summary>
	/// Time of the previous press start. A new press within doubleTabDuration of it counts as a
	/// double tap.
	/// </summary>
	private float lastclickTime = 0;
	/// <summary>
	/// Point the rig root lerps toward while MoveToTarget is set. Double taps, folowTarget and
	/// workshop entry write it.
	/// </summary>
	public Transform camTarget;
	/// <summary>
	/// Rig root position at press start. Pans add the whole drag offset since then to it, so the
	/// offset never accumulates frame by frame.
	/// </summary>
	private Vector3 vCamRootPosOld = Vector3.zero;
	private Vector3 mousePosOld = Vector3.zero;
	private Vector3 mousePosLast = Vector3.zero;
	private bool MoveToTarget = false;


	/// <summary>
	/// Active x/y rectangle for the rig root, copied from the Factory arrays at the current view
	/// index.
	/// </summary>
	public Vector2 camLimitMin;
	public Vector2 camLimitMax;
	/// <summary>
	/// Indexed by view id, with index 0 holding the city rectangle. These arrays need an entry for
	/// every index passed to changeViewMode or gotoWorkshop.
	/// </summary>
	public Vector2[] camLimitMinFactory;
	public Vector2[] camLimitMaxFactory;



	private bool doubleTap = false;
	private float doubleTabDuration = 0.2f;


	public bool enablePanning = true;

	/// <summary>
	/// Active zoom range. Every view change overwrites it with the factory pair or the city pair.
	/// </summary>
	private float zoomMax = 2.5f;
	private float zoomMin = -12f;

	private float zoomMaxFactory = 2.0f;
	private float zoomMinFactory = -10f;

	private float zoomMaxCity = 13.0f;
	private float zoomMinCity = -3f;

	/// <summary>
	/// Smoothed zoom. In workshops it is the camera's local z; in the city the camera's local y is
	/// zoomCurrent - 15.
	/// </summary>
	public float zoomCurrent = 6.0f;
	private float zoomSpeed = 3f;
	private float zoomTarget = 4f;


	/// <summary>
	/// Depth used for the rig root and camTarget in workshop views.
	/// </summary>
	public float zDefault = -3;


	public float perspectiveZoomSpeed = 0.0001f;        // The rate of change of the field of view in perspective mode.
	public float orthoZoomSpeed = 0.3f;       // The rate of change of the orthographic size in orthographic mode.

	public bool viewFactoryMode = true;


	public Renderer fireswitch_rnd;
	public Transform spawn_in;
	public Transform spawn_out;
	public bool FireExting = false;
	/// <summary>
	/// 0 is the city and any other value is a workshop. It is mirrored into gameCTRL.viewid.
	/// </summary>
	public int viewid = 0;
	machinManager currentMachin;
	/// <summary>
	/// While true, Update neither reads the scroll wheel nor eases zoomCurrent. Start clears it.
	/// </summary>
	private bool InFade = true;
	/// <summary>
	/// Zoom goal written by scroll, pinch, double taps and follow mode. Update clamps it to the
	/// active range before easing toward it.
	/// </summary>
	private float targetZoom;

	public  bool  inMini =   false;
	/// <summary>
	/// While set, Update recentres on this transform every frame and ignores pans, double-tap moves
	/// and pinch.
	/// </summary>
	public Transform folowTarget;

	/// <summary>
	/// Selects the ambient crossfade in Update: 0 for the city, 1 for workshops, 2 for views 9 and
	/// 10.
	/// </summary>
	public  int soundSource = 0;
	public bool startFreez = false;
	/// <summary>
	/// Whole seconds at the last workshop entry, truncated. Pans wait 1.1 s after it and limit
	/// clamping waits 0.1 s.
	/// </summary>
	public int changeViewTime;
	/// <summary>
	/// Counters and flags raised by gestures here; this class never reads them back.
	/// </summary>
	public int tut1 = 0;
	public bool tut2 = false;
	public int tut3 = 0;
	public bool tut7 = false;
	public bool tut14 = false;
	public bool mouseButtonUp = true;
	// Use this for initialization
	void Start () {

		InFade = false;
		Debug.developerConsoleVisible = true;
		// With these values the city opens at zoomCurrent -12. The first Update clamps targetZoom
		// -10 up to the city minimum -3, so the camera eases in over the opening frames.
		zoomCurrent = zoomMin;
		targetZoom = -10;
		changeViewMode(0);


		cam.transparencySortMode = TransparencySortMode.Perspective;
		cam.opaqueSortMode = UnityEngine.Rendering.OpaqueSortMode.FrontToBack;


	}

	/// <summary>
	/// Places the rig in a workshop at once, with no glide, sound, fire check or lock check. It
	/// centres the root between the workshop's x limits; for example, limits of -10 and 30 put it
	/// at x 10. It then starts the zoom at -3.
	/// </summary>
	public void  gotoWorkshop(int workshop){


		goCamera.transform.eulerAngles = new Vector3(0f,0f,0f);
		goCameraRoot.transform.position = new Vector3(0f,3f,zDefault);

		zoomMax = zoomMaxFactory;
		zoomMin = zoomMinFactory;



		viewid = workshop;
		gameCTRL.viewid = viewid;
		camLimitMin = camLimitMinFactory[viewid];
		camLimitMax = camLimitMaxFactory[viewid];


		hamCTRL.showProduction(currentMachin, false);
		goCameraRoot.transform.localPosition = new Vector3((camLimitMin.x+camLimitMax.x)/2,3f,zDefault);
		goCamera.transform.localPosition = new Vector3(0f, 0f, -2);
		zoomCurrent = -3;


	}
	//for go factory
	public void changeViewMode(int factoryClicked){

		// Refuses while the selected machine is burning, and for views 1 to 8 whose factory UI is
		// locked. Views 0, 9 and higher skip the lock check.
		if(hamCTRL.currentMachin && hamCTRL.currentMachin.uiClass.isFire){return;}
		if(factoryClicked<9 && factoryClicked>0 && gameCTRL.factories[factoryClicked].uiClass.isLocked){return;}
		zoomMax = zoomMaxFactory;
		zoomMin = zoomMinFactory;
		MoveToTarget = false;
		viewid = factoryClicked;
		gameCTRL.viewid = viewid;

		// Keeps the call made from Start from playing the click sound.
		if(Time.time>2f){
			hamCTRL.player.PlayOneShot (hamCTRL.sfx [0]);		
		}

		// City pose: the camera tilts 35 degrees down, the root moves to a fixed spot, the city
		// zoom range applies and follow mode ends.
		if (factoryClicked == 0) {
			viewid = 0;
			gameCTRL.viewid = 0;
			hamCTRL.uiNotEnoughRes.SetActive(false);
			goCamera.transform.eulerAngles = new Vector3 (35f,0f,0f);
			goCameraRoot.transform.localPosition = new Vector3 (-140, 25, 6);
			picker.SetActive(false);
			vCamRootPosOld = new Vector3 (-140, 20, 6);
			zoomMax = zoomMaxCity;
			zoomMin = zoomMinCity;

			folowTarget = null;
			cityObj.SetActive(true);
			hamCTRL.hidePupupWorker();
			hamCTRL.showProduction(currentMachin, false);

		}
		// Runs for every view, including the city.
		camLimitMin = camLimitMinFactory[factoryClicked];
		camLimitMax = camLimitMaxFactory[factoryClicked];
		soundSource = 0;
		// Workshop entry sets the root and camTarget to the same centred point, so the glide ends
		// on the next frame. The zoom starts just above the minimum; with range -10 to 2 that is
		// zoomCurrent -9.9 and targetZoom -9.8.
		if (factoryClicked != 0) {
			MoveToTarget = true;
			goCamera.transform.eulerAngles = new Vector3(0f,0f,0f);
			camTarget.position = new Vector3((camLimitMin.x+camLimitMax.x)/2,3f,-6);
			goCameraRoot.transform.position = new Vector3((camLimitMin.x+camLimitMax.x)/2,3f,-6);
			goCamera.transform.localPosition = new Vector3(0f, 0f, zoomMin);
			zoomCurrent = zoomMin+0.1f;
			targetZoom = zoomMin+0.2f;
			soundSource = 1;
			audioPlayerFactory.clip = internalAmbiance[soundSource];
			audioPlayerFactory.Play ();

			startFreez = false;
			changeViewTime = (int)Time.time;
			// Views 9 and 10 hide the picker and use the third ambient clip.
			if(factoryClicked==9 || factoryClicked==10){
				picker.SetActive(false);
				gameCTRL.hamCTRL.uiNotEnoughRes.SetActive(false);
				soundSource = 2;
				audioPlayerFactory.clip = internalAmbiance[soundSource];
				audioPlayerFactory.Play ();
			}
		}

		// Runs after both branches above, so this fixed root position replaces the one they set.
		if( gameCTRL.isTut &&  hamCTRL.tutCTRL.tutState == 21 ){


			hamCTRL.tutCTRL.feleshui4.SetActive(false);
			goCameraRoot.transform.position = new Vector3(-153f,30f,-5);
			Debug.Log("goto transform");
		}

	}


	// Update is called once per frame
	void Update () {
		// Each frame the city source moves 2% of the way toward 1, and the factory source is tied
		// to it as 0.25 - city/4; a city volume of 0.6 gives a factory volume of 0.1. In modes 1
		// and 2 the factory source eases toward 0.25 and the city source becomes 1 - 4×factory,
		// which reaches 0. The two modes differ only in the clip changeViewMode picks.
		if (soundSource == 0) {
			audioPlayerCity.volume = Mathf.Lerp (audioPlayerCity.volume, 1, 0.02f);			
			audioPlayerFactory.volume = 0.25f - (audioPlayerCity.volume / 4);
		} else if (soundSource == 1) {
			audioPlayerFactory.volume = Mathf.Lerp (audioPlayerFactory.volume, 0.25f, 0.02f);
			audioPlayerCity.volume = 1f - (audioPlayerFactory.volume * 4);
		} else if (soundSource == 2) {
			audioPlayerFactory.volume = Mathf.Lerp (audioPlayerFactory.volume, 0.25f, 0.02f);
			audioPlayerCity.volume = 1f - (audioPlayerFactory.volume * 4);
		}

		// Recentres one unit above the followed transform, keeps gliding and aims the zoom 3 above
		// the minimum. The target is clamped to the limits so the rig never chases past an edge.
		if(folowTarget){
			camTarget.position = new Vector3(folowTarget.position.x,folowTarget.position.y+1,zDefault);
			MoveToTarget= true;
			targetZoom = zoomMin + 3f;
			if (camTarget.position.x > camLimitMax.x)
			{
				camTarget.position = new Vector3(camLimitMax.x, camTarget.position.y, zDefault);
			}
			if (camTarget.position.x < camLimitMin.x)
			{
				camTarget.position = new Vector3(camLimitMin.x, camTarget.position.y, zDefault);
			}
			if (camTarget.position.y > camLimitMax.y)
			{
				camTarget.position = new Vector3(camTarget.position.x, camLimitMax.y, zDefault);
			}
			if (camTarget.position.y < camLimitMin.y)
			{
				camTarget.position = new Vector3(camTarget.position.x, camLimitMin.y, zDefault);
			}
		}


		if(inMini == false){




			// Input counts only while hamCTRL.btn_open is active and a button or touch is held. A
			// press over UI returns at once, which also skips zoom, gliding and clamping for that
			// frame.
			if(hamCTRL.btn_open.activeSelf == true && Input.GetMouseButton(0)){

				if (EventSystem.current.IsPointerOverGameObject()){
					return;
				}

				if (!bInTouch)
				{
					bInTouch = true;
					ClickAfter = 0;
					Dragged = false;

					mousePosOld = Input.mousePosition;
					mousePosLast = Input.mousePosition;

					vCamRootPosOld = goCameraRoot.transform.position;


					doubleTap = false;
					// Example: presses starting at 5.00 s and 5.15 s are 0.15 s apart, under 0.2,
					// so the second one is a double tap.
					if (Time.time - lastclickTime < doubleTabDuration)
					{
						doubleTap = true;
						tut3++;

					}
					lastclickTime = Time.time;

					// In a workshop, when not following, a double tap glides to the tapped point
					// and toggles the zoom. Within 1 unit of the minimum it goes to the maximum,
					// otherwise back to the minimum; with range -10 to 2, zoomCurrent -9.5 gives
					// targetZoom 2. In the city it returns, which also skips the tap raycast.
					if (doubleTap&&!folowTarget)
					{
						if (viewid == 0)
						{
							return;
						}

						// Projects the tap 7.1 units in front of Camera.main, then forces z to
						// zDefault.
						camTarget.position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 7.1f));
						camTarget.position = new Vector3(camTarget.position.x, camTarget.position.y, zDefault);
						if (Mathf.Abs(zoomCurrent - zoomMin) < 1f)
						{
							targetZoom = zoomMax;
						}
						else
						{
							targetZoom = zoomMin;
						}


						if (camTarget.position.x > camLimitMax.x)
						{
							camTarget.position = new Vector3(camLimitMax.x, camTarget.position.y, zDefault);
						}
						if (camTarget.position.x < camLimitMin.x)
						{
							camTarget.position = new Vector3(camLimitMin.x, camTarget.position.y, zDefault);
						}
						if (camTarget.position.y > camLimitMax.y)
						{
							camTarget.position = new Vector3(camTarget.position.x, camLimitMax.y, zDefault);
						}
						if (camTarget.position.y < camLimitMin.y)
						{
							camTarget.position = new Vector3(camTarget.position.x, camLimitMin.y, zDefault);
						}

						MoveToTarget = true;
						doubleTap = false;
					}

					//check Houses
					Ray ray = Camera.main.ScreenPointToRay(mousePosOld);
					RaycastHit hit;
					if (Physics.Raycast(ray, out hit))
					{
						bool touchAccepted = true;
						// Outside the Windows player and editor, a tap selects something only with
						// exactly one touch that is not moving, so pinches and drags don't pick
						// objects.
						if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
						{
							if (Input.touchCount != 1) { touchAccepted = false; }
							else
							{
								Touch touch = Input.GetTouch(0);
								if (touch.phase == TouchPhase.Moved) { touchAccepted = false; }
							}
						}

						if (touchAccepted)
						{
							GameObject hitObject = hit.collider.gameObject;
							string tag = hitObject.tag;
							// Unknown tags are ignored. tBuy and tSell open their panels only
							// while factories[8] is not burning; they also end follow mode and
							// close the worker and production popups.
							switch (tag)
							{   
								case "tBuy":
									if(!gameCTRL.factories[8].uiClass.isFire){
										hamCTRL.uiChange(40);
										folowTarget = null;
										hamCTRL.hidePupupWorker();
										hamCTRL.showProduction(null, false);
									}
									break;
								case "tSell":
									if(!gameCTRL.factories[8].uiClass.isFire){
										hamCTRL.uiChange(42);
										folowTarget = null;
										hamCTRL.hidePupupWorker();
										hamCTRL.showProduction(null, false);
									}
									break;
								case "tExtinguisher":
									clickFireExting(hitObject);
									break;
								case "tWorker":
									clickWorker(hit.collider.gameObject);
									break;
								case "tMachin":
									clickMachin(hitObject);
									break;
								case "tRes":
									hamCTRL.uiChange(65);
									break;
								case "tSpecial":
									hamCTRL.uiChange(780);
									break;
								case "tUnit":
									hitObject.GetComponent<Machin>().activation();
									break;
							}
						}
					}


				}
				else
				{
					// Later frames of a press pan, except within 1.1 s of a view change or while
					// two fingers are down.
					if(Time.time>(changeViewTime+1.1f) && Input.touchCount != 2	)
					{		//add for new version
						if (Vector3.Distance(Input.mousePosition, mousePosLast) > 0.01f||Input.touchCount == 1)
						{
							{
								// The first movement of a press drops the selected machine.
								if (Dragged == false)
								{
									Dragged = true;
									currentMachin = null;
								}
								mousePosLast = Input.mousePosition;

								if (enablePanning&&!folowTarget)
								{
									// Drag offset since press start at 0.008 world units per
									// pixel, six times that in the city. A 100-pixel horizontal
									// drag moves a workshop rig 0.8 units.
									Vector3 scrdisp = ((Input.mousePosition - mousePosOld)) * 0.008f;
									Vector3 cmtVec = Vector3.zero;
									// Workshops pan along the root's up and right axes projected
									// onto the xy plane; the city uses forward flattened onto y =
									// 0.
									if(viewid>0){
										cmtVec = goCameraRoot.transform.up;
										cmtVec.z = 0f;
									}
									else{
										cmtVec = goCameraRoot.transform.forward;
										cmtVec.y = 0f;
										scrdisp *=6f;
									}
									cmtVec.Normalize();
									Vector3 cmrVec = goCameraRoot.transform.right;
									cmrVec.z = 0f;
									cmrVec.Normalize();

									// Negated so the scene follows the finger: dragging right
									// moves the rig left.
									Vector3 n_dir = (-cmtVec*scrdisp.y + -cmrVec*scrdisp.x);
									goCameraRoot.transform.position = vCamRootPosOld + n_dir;
									tut1++;
								}
							}
						}
					}
				}
			}
			else if (bInTouch) { bInTouch = false; }

			// Pinch changes targetZoom by the frame's change in finger distance divided by 8, and
			// is skipped while gliding or following. In a workshop, fingers spreading by 16 pixels
			// raise targetZoom by 2; the city uses the opposite sign.
			if (Input.touchCount == 2 && !MoveToTarget&&!folowTarget)
			{
				Touch touchZero = Input.GetTouch(0);
				Touch touchOne = Input.GetTouch(1);

				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

				float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

				float difference = prevMagnitude - currentMagnitude;
				if(viewid == 0)
				{					
					targetZoom +=  difference/8f;
				}
				else {
					targetZoom -=  difference/8f;
				}


			}
			//translate from Vector3

			if (MoveToTarget)
			{
				// Covers 10×deltaTime of the remaining gap each frame and stops once within 0.1
				// units.
				goCameraRoot.transform.position = Vector3.Lerp(goCameraRoot.transform.position,camTarget.position,10 * Time.deltaTime);
				if (Vector3.Distance(camTarget.position,goCameraRoot.transform.position) < 0.1f)
				{
					MoveToTarget = false;
				}
			}

			if(!InFade){
				if(!folowTarget){
					// Each scroll-wheel unit adds zoomSpeed (3).
					targetZoom += Input.GetAxis("Mouse ScrollWheel") * zoomSpeed;
				}
				targetZoom = Mathf.Clamp(targetZoom, zoomMin, zoomMax);

				// Eases 6×deltaTime of the gap per frame, so a jump in targetZoom is approached
				// smoothly rather than at once.
				zoomCurrent = Mathf.Lerp (zoomCurrent,targetZoom,6 * Time.deltaTime);

			}

			// Depth written back by the clamps below: zDefault in workshops and the clamped root z
			// in the city.
			float z = zDefault;

			// A workshop zooms by moving the camera along its local z. The city moves it along its
			// local y instead, with z fixed at 6.
			if(viewid != 0){
				goCamera.transform.localPosition = new Vector3(0f,0f,zoomCurrent);
			}
			else{
				z = Mathf.Clamp(goCameraRoot.transform.position.z, -20f, 20f);
				goCamera.transform.localPosition = new Vector3(0f,zoomCurrent-15f,6f);
				goCameraRoot.transform.position = new Vector3(goCameraRoot.transform.position.x, goCameraRoot.transform.position.y, z);
			}

			// Held back for 0.1 s after a view change, after which the root's x and y are clamped
			// to the active rectangle.
			if(Time.time > changeViewTime+0.1f){
				if (goCameraRoot.transform.position.x > camLimitMax.x)
				{
					goCameraRoot.transform.position = new Vector3(camLimitMax.x, goCameraRoot.transform.position.y, z);
				}
				if (goCameraRoot.transform.position.x < camLimitMin.x)
				{
					goCameraRoot.transform.position = new Vector3(camLimitMin.x, goCameraRoot.transform.position.y, z);
				}
				if (goCameraRoot.transform.position.y > camLimitMax.y)
				{
					goCameraRoot.transform.position = new Vector3(goCameraRoot.transform.position.x, camLimitMax.y, z);
				}
				if (goCameraRoot.transform.position.y < camLimitMin.y)
				{
					goCameraRoot.transform.position = new Vector3(goCameraRoot.transform.position.x, camLimitMin.y, z);
				}
			}
		}
	}





	public void clickFireExting(GameObject hitObject){
		fireManager fManager = hitObject.GetComponent<fireManager>();
		fManager.activate();
	}

	/// <summary>
	/// Opens the worker popup only while the picker is hidden.
	/// </summary>
	public void clickWorker(GameObject hitObject){


		if(!picker.activeSelf){
			tut7 =true;
			worker wManager = hitObject.GetComponent<worker>();
			hamCTRL.showPupupWorkerDirect(wManager);
		}


	}

	/// <summary>
	/// Uses the same fire guard as changeViewMode. During the tutorial, machine taps count only
	/// once hamCTRL.tut9 is set. A tap on another machine while the panel is open closes it rather
	/// than switching to that machine.
	/// </summary>
	public void clickMachin(GameObject hitObject){
		if(hamCTRL.currentMachin && hamCTRL.currentMachin.uiClass.isFire){return;}
		if(gameCTRL.isTut && hamCTRL.tut9){
			tut14 = true;
		}
		if(gameCTRL.isTut && !hamCTRL.tut9){
			return;
		}
		showMachine = !showMachine;
		if(showMachine){
			machinManager machManager = hitObject.GetComponent<machinManager>();
			currentMachin = machManager;
			hamCTRL.showProduction(currentMachin, true);

		}
		else{
			currentMachin = null;
			hamCTRL.showProduction(currentMachin, false);
			hamCTRL.rushPupup.SetActive(false);
		}
	}




	/// <summary>
	/// Every call toggles inMini, so the same index must be passed to open and to close. Indexes 1
	/// to 4 show minigames[index - 1] after hiding them all, 5 shows the water game and 6 the egg
	/// game. The last two also set the global 2D gravity each time they are toggled.
	/// </summary>
	public void switchMiniGame(int gameIndex){
		if(gameIndex<5){
			inMini = !inMini;
			for (int i = 0; i < minigames.Length; i++) {
				minigames [i].SetActive (false);
			}

			minigames[gameIndex-1].SetActive(inMini);
			if(gameIndex == 3){
				MiniCTRL.resetMiniColor();
			}
			if(gameIndex ==4){
				MiniCTRL.m4rset();
			}
			if(gameIndex == 2){
				MiniCTRL.resetWorkers();
			}
			goCamera.SetActive(!inMini);
			MiniCTRL.reset();
			MiniCTRL.Active = inMini;
			MiniCTRL.minigameIndex = gameIndex;
			hamCTRL.showProduction(currentMachin, false);
			uiRightTop.SetActive(!inMini);
			uiTopPanel.SetActive(!inMini);
		}
		if(gameIndex == 5){
			inMini = !inMini;
			goCamera.SetActive(!inMini);
			uiTopPanel.SetActive(!inMini);
			uiRightTop.SetActive(!inMini);
			waterGame.SetActive(inMini);
			Physics2D.gravity = new Vector2(0f,-9.8f);
		}
		if(gameIndex == 6){
			inMini = !inMini;
			goCamera.SetActive(!inMini);
			uiTopPanel.SetActive(!inMini);
			uiRightTop.SetActive(!inMini);
			eggGame.SetActive(inMini);
			Physics2D.gravity = new Vector2(0f,-20f);
			PlayerPrefs.SetInt("whatsnew_poductBicycle", 1);
		}
	}

	/// <summary>
	/// UI entry point for changing view. It always calls uiChange(15) first, then returns during
	/// early tutorial steps when the city is chosen, or while the shop picker is open. A view below
	/// its level requirement shows clickLock with a level and a display name and stops. Otherwise
	/// it shows or hides the city and calls changeViewMode, which can still refuse.
	/// </summary>
	public void factoryChange(int index){
		hamCTRL.uiChange(15);
		if(gameCTRL.isTut && index == 0 && hamCTRL.tutCTRL.tutState<21) {
			return;
		}
		tut2 = true;
		if(hamCTRL.shopCTRL.ShopPicker.activeSelf ==true){	return;	}
		if(index == 4 && gameCTRL.level < 25){
			hamCTRL.clickLock(25,"ذوب آهن");
			hamCTRL.uiNotEnoughRes.SetActive(false);
			return;

		}
		if(index == 5 && gameCTRL.level < 25){
			hamCTRL.clickLock(25,"دوچرخه سازی");
			hamCTRL.uiNotEnoughRes.SetActive(false);
			return;
		}
		if(index == 6 && gameCTRL.level < 25){
			hamCTRL.clickLock(25,"رنگرزی");
			hamCTRL.uiNotEnoughRes.SetActive(false);
			return;
		}
		if(index == 9 && gameCTRL.level < 10){
			hamCTRL.clickLock(10,"رستوران");
			hamCTRL.uiNotEnoughRes.SetActive(false);
			return;
		}
		if(index == 10 && gameCTRL.level < 12){
			hamCTRL.clickLock(12,"درمانگاه");
			hamCTRL.uiNotEnoughRes.SetActive(false);
			return;
		}
		if(index == 11 && gameCTRL.level < 15){
			hamCTRL.clickLock(15,"باشگاه");
			hamCTRL.uiNotEnoughRes.SetActive(false);
			return;
		}
		if(index == 12 && gameCTRL.level < 35){
			hamCTRL.clickLock(35,"سلمونی");
			hamCTRL.uiNotEnoughRes.SetActive(false);
			return;
		}
		if(index == 13 && gameCTRL.level < 40){
			hamCTRL.clickLock(40,"'گلخانه");
			hamCTRL.uiNotEnoughRes.SetActive(false);
			return;
		}
		if(index == 0 )
		{
			cityObj.SetActive(true);
			// Returning to the city also starts gameCTRL.checkLocks as a coroutine on this
			// component.
			StartCoroutine(gameCTRL.checkLocks());

		}
		else{
			cityObj.SetActive(false);

		}
		changeViewMode(index);
	}



	//////////////////////////////////////////////////////////////////////////////////////////////////////////////



	// Pick things
	public void Pick()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit))
		{
			//for Ground
			if(hit.collider.gameObject.tag=="Ground")
			{
				return;
			}
			if(hit.collider.gameObject.tag=="Machin")
			{
				return;
			}
		}

	}



}
