/*
 * Handles egg contact with a basket or an award pickup. Pickups tagged tg_newegg swap the egg
 * sprite and then hide. A basket holds the egg and scores it once per stay. It also starts the
 * scroll when the egg is far enough right.
 */
using UnityEngine;

public class eggTrigger : MonoBehaviour {

	public eggManager mainCTRL;
	private bool eggin;
	SpriteRenderer sprRenderer;
	// Use this for initialization
	void Start () {
		if(tag=="tg_newegg"){
			sprRenderer =GetComponent<SpriteRenderer>();
			gameObject.SetActive(false);
		}
	}
	void OnTriggerStay2D(Collider2D collision) {
		if(tag=="tg_newegg"){
			mainCTRL.changeEgg(sprRenderer.sprite);
			eggin=true;
			gameObject.SetActive(false);
			return;
		}
		// eggin allows only one score until the egg leaves the trigger.
		if(eggin == false){
			eggin = true;
			collision.transform.SetParent(gameObject.transform);
			collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(.01f,.01f);
			collision.gameObject.transform.position = gameObject.transform.position;
			mainCTRL.count();	
		}
		if(collision.transform.position.x>906 && !mainCTRL.recivemoving)
			mainCTRL.reciveMove();
	}
	void OnTriggerExit2D(Collider2D collision) {
		eggin = false;
	}
}
