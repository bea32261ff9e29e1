using UnityEngine;

public class uiBillboard : MonoBehaviour {
	
	public bool UsePosition;
	private Camera cam;
	
	// Use this for initialization
	void Start () {
		cam = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
		if (cam) {
			if(UsePosition) {
				Vector3 v = cam.transform.position - transform.position;
				v.Normalize();
				transform.rotation = Quaternion.LookRotation(-v);
			} else {
				transform.rotation = cam.transform.rotation;
			}
		}
	}
}
