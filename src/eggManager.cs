/*
 * Runs the egg-toss mini-game. A tap pushes the egg upward. Basket triggers report each landing to
 * count, which scores it, places award eggs and cycles the day colours. Update handles a fall
 * below the floor, which costs one of three lives or ends the round, and it also scrolls the
 * scene. Start must run first, because it records the egg and basket positions that startGame
 * restores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Color=UnityEngine.Color;
using Animation=UnityEngine.Animation;
using Random=System.Random;
using UnityEngine.EventSystems;

public class eggManager : MonoBehaviour {
	
	
	
	/// <summary>
	/// Lives left. The eggs array shows one icon per remaining life.
	/// </summary>
	public int remine=3;
	public Transform cam,scn;
	public camManager camCTRL;
	public Transform fg;
	public Transform bg1;
	public Transform bg2;
	public Rigidbody2D egg;
	/// <summary>
	/// Starts as true, so Update does nothing until startGame runs.
	/// </summary>
	bool finished=true;
	/// <summary>
	/// moving drives the scroll in Update. recivemoving blocks shooting and a second reciveMove
	/// until the scroll ends. shooting blocks another push until count runs on a landing.
	/// </summary>
	public bool moving,recivemoving; bool shooting;
	Vector3 target;
	Vector3 target2;
	public float basketSpeed=1;
	public Vector2 force;
	public Transform[] baskets;
	public Transform[] basketsAnim;
	List<Vector3> basketBasePos= new List<Vector3>();
	public Transform[] backs;
	public Transform[] forgs;
	public Color[] dayNightColor;
	int dayIndex=0;
	
	public SpriteRenderer awardEgg;
	public int eggIndex=0;
	public Sprite[] spr_newEggs;
	public int inBasket;
	
	public GameObject[] eggs;
	public GameObject finishScreen;
	public int bestRec,errorCount;
	public AudioClip eggMusic,finishMusic;
	public AudioSource player;
	public Text txt_count,txt_countFinish,txt_best;
	Vector3 eggPos;
	Transform shootParent;
	public Transform eggParent;
	public GameObject poofParticle,newRec;
    public AudioClip eggJump; 
	public bool returnToGame;
	// Use this for initialization
	void Start () {
		// The best score defaults to 5 when none has been saved.
		bestRec=PlayerPrefs.GetInt("eggRec",5);
		txt_best.text = bestRec.ToString();
		if(egg){
			egg.centerOfMass =egg.centerOfMass + new Vector2(0,-0.1f);
			eggPos=egg.transform.position;
			eggParent = egg.transform.parent;
			
		}
		
		basketBasePos = new List<Vector3>();
		foreach(Transform t in baskets){
			basketBasePos.Add(t.position);
			Debug.Log(t.position.ToString());
		}
		
		target=scn.position;
		target2=fg.position;
	}
	/// <summary>
	/// Does nothing unless camCTRL.inMini is set. Resets the score, lives, egg, basket positions
	/// and animation speeds.
	/// </summary>
	public void startGame(){
		if(camCTRL.inMini)
		{

		egg.gameObject.SetActive(true);
		// Starts at -1, so the first count call brings it to 0.
		inBasket=-1;
		
		txt_count.text = "0";
		
		egg.transform.SetParent(eggParent);
		egg.transform.position= eggPos;
			dayIndex = 0;
			eggIndex=0;
		basketSpeed = 1;
		finished=false;
			returnToGame = false;
			newRec.SetActive(false);
		int i= 0;
		foreach(Transform t in baskets){
			t.position = basketBasePos[i];
			i++;
		}
			i= 0;
		foreach(Transform basketAnim in basketsAnim){
			Animation anim = basketAnim.GetComponent<Animation>();
				string clipName = "anim_basket"+(i+1).ToString();
				anim[clipName].speed = 1;
				i++;
		}
		remine=3;
			
		foreach(GameObject g in eggs){
			g.SetActive(true);
		}
			StartCoroutine(changeDay());
		awardEgg.sprite = spr_newEggs[eggIndex];
		
		camCTRL.soundSource = 2;
		camCTRL.audioPlayerFactory.clip =eggMusic;
		camCTRL.audioPlayerFactory.Play();
		}
	}
	public void changeEgg(Sprite spr){
		
		egg.gameObject.GetComponent<SpriteRenderer>().sprite =spr;
		Instantiate(poofParticle,egg.transform.position,poofParticle.transform.rotation);
	}
	// Update is called once per frame
	void Update () {
		
		if(finished)
			return;
		
		if(Input.GetMouseButton(0)){
			if(EventSystem.current.IsPointerOverGameObject())
				return;
			shoot();
		}
		Vector3 eggpos=egg.transform.position;
		
		// Falling below y -0.1 costs a life. The egg is put back 1.5 above the basket it was shot
		// from, and returnToGame makes count skip that landing. With no lives left, the finish
		// screen opens and the round stops.
		if(eggpos.y<-.1f){
			if(remine>0){
				remine--;
				egg.velocity = new Vector2(0,0);
				egg.transform.position = shootParent.position + new Vector3(0,1.5f,0);
				returnToGame = true;
				for(int i=0;i<eggs.Length;++i){
					eggs[i].SetActive(false);
				}
				for(int i=0;i<remine;++i){
					eggs[i].SetActive(true);
				}
			}
			else
			{
				finishScreen.SetActive(true);
				finished= true;
				egg.transform.position = shootParent.position + new Vector3(0,1.5f,0);
			}
		}
		// Each frame, scn and fg move 5% of the remaining distance toward their targets.
		// Backgrounds, foregrounds and baskets that pass their x limits are moved ahead by a fixed
		// step, so the scenery repeats.
		if(moving){
			
			scn.position = Vector3.Lerp(scn.position,target,.05f);
			fg.position = Vector3.Lerp(fg.position,target2,.05f);
			foreach(Transform back in backs){
				if(back.position.x<855f)
					back.localPosition =new Vector3(back.localPosition.x+81.92f,back.localPosition.y,0);
			}
			foreach(Transform forg in forgs){
				if(forg.position.x<870f)
					forg.localPosition =new Vector3(forg.localPosition.x+61.4f,forg.localPosition.y,0);
			}
			foreach(Transform basket in baskets){
				if(basket.position.x<889f)
					basket.localPosition =new Vector3(basket.localPosition.x+30,basket.localPosition.y,0);
			}
			// Within 0.01 of the target the scroll snaps into place and ends, which allows
			// shooting again.
			if(Vector3.Distance(scn.position,target)<.01f)
			{
				scn.position = target;
				fg.position = target2;
				moving = false;
				recivemoving=false;
			}
		}
	}
	public void shoot(){
		// A push is refused while the egg still moves, when it is past x 906, during a scroll, or
		// before the previous shot has landed.
		if(Mathf.Abs(egg.velocity.magnitude)>.2f )
			return;
		if(egg.transform.position.x>906)
			return;
		if(recivemoving)
			return;
		if(shooting)
			return;
		shooting = true;
		egg.AddForce(force);
		egg.AddTorque(-2f);
		shootParent = egg.transform.parent;
		player.PlayOneShot(eggJump);
	}
	public void reciveMove(){
		recivemoving=true;
		StartCoroutine(move());
	}
	public void closeFinish(){
		finishScreen.SetActive(false);
		startGame();
	}
	public void silnet(){
		camCTRL.soundSource=0;
		camCTRL.audioPlayerFactory.clip = camCTRL.internalAmbiance[1];
	}
	 public void count(){
		shooting = false;
		if(returnToGame){
			returnToGame = false;
			return;
		}
		if(finished){
			return;
		}
			
			
		// Every 10th egg shows the next award egg in the basket beyond x 914, wrapping the sprite
		// index. Every 20th egg moves to the next day colour, so an egg count of 40 triggers both.
		inBasket++;
		if(inBasket>0 && inBasket%10==0)
		{
				eggIndex ++;
				if(eggIndex > spr_newEggs.Length-1)
					eggIndex =0 ;
				foreach(Transform t in baskets){
					if(t.position.x >914){
						awardEgg.transform.SetParent(t.FindChild("basket"));
						awardEgg.transform.localPosition=new Vector3(0,0.35f,0);
						
					}
					
				}
				awardEgg.sprite = spr_newEggs[eggIndex];
				awardEgg.gameObject.SetActive(true);
			
		}
		if(inBasket>0 && inBasket%20==0)
		{
			dayIndex ++;
			if(dayIndex > dayNightColor.Length-1)
				dayIndex =0 ;
			StartCoroutine(changeDay());
		}
			
		txt_count.text = inBasket.ToString();
		txt_countFinish.text = inBasket.ToString();
		
		// A new best score is saved to PlayerPrefs at once, not at the end of the round.
		if(inBasket>bestRec){
      bestRec=inBasket;
      PlayerPrefs.SetInt("eggRec",bestRec);
      txt_best.text = bestRec.ToString();
			newRec.SetActive(true);
		}
	}
	/// <summary>
	/// After one second, applies dayNightColor[dayIndex] to all backgrounds and foregrounds.
	/// </summary>
	public IEnumerator changeDay(){
		yield return new WaitForSeconds(1);
		foreach(Transform t in backs){
			t.GetComponent<SpriteRenderer>().color = dayNightColor[dayIndex];
		}
		foreach(Transform t in forgs){
			t.GetComponent<SpriteRenderer>().color = dayNightColor[dayIndex];
		}
	}
	/// <summary>
	/// The scroll starts only when the egg is beyond x 900, and fg moves twice as far as scn.
	/// Basket speed rises by 0.2 on each call, giving 1, 1.2, 1.4 and so on.
	/// </summary>
	public IEnumerator move(){
		yield return new WaitForSeconds(1);

		if(egg.position.x>900){
		
			moving=true;
			target =scn.position + new Vector3(-6,0,0);
			target2 =fg.position + new Vector3(-12,0,0);
		}


		
		int i=0;
		basketSpeed = basketSpeed+.2f;
		foreach(Transform basketAnim in basketsAnim){
			
			Animation anim = basketAnim.GetComponent<Animation>();
			string clipName = "anim_basket"+(i+1).ToString();
			anim[clipName].speed = basketSpeed;
			i++;
		}
	}

}
