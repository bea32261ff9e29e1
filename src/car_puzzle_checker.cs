/*
 * Supports a sliding-car puzzle. It checks small spheres at a car's front and back marker points
 * for colliders on carLayer, and checks whether the front has reached an object named m4finisher.
 */
using UnityEngine;

public class car_puzzle_checker : MonoBehaviour
{
    // Start is called before the first frame update
    public Transform front;
    public Transform back;
    public LayerMask carLayer;

    private Collider[] hitColliders;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns true when no carLayer collider overlaps a 0.5-unit sphere at the front ("f") or back
    /// ("b") marker.
    /// </summary>
    public bool checkfree(string side){
        hitColliders = null;
        if(side == "f"){
            hitColliders = Physics.OverlapSphere(front.position, 0.5f, carLayer);
        }
        if(side == "b"){
            hitColliders = Physics.OverlapSphere(back.position, 0.5f, carLayer);
        }
        
        if(hitColliders.Length == 0){
            return true;
        }else{
            return false;
        }
        
    }

    /// <summary>
    /// Moves the markers 0.75 local units further apart along y and zeroes their x and z. The
    /// offset adds up on each call, so two calls spread them by 1.5.
    /// </summary>
    public void fixPoints(){
        front.localPosition = new Vector3(0, front.localPosition.y + 0.75f, 0);
        back.localPosition = new Vector3(0, back.localPosition.y - 0.75f, 0);
    }

    public void makeFirst(){

    }

    /// <summary>
    /// Uses a smaller 0.4-unit sphere at the front. It logs every overlapping name and is true only
    /// when one of them is m4finisher.
    /// </summary>
    public bool checkFinish(){
        hitColliders = null;
        hitColliders = Physics.OverlapSphere(front.position, 0.4f, carLayer);
        if(hitColliders.Length > 0 ){
            foreach (Collider collider in hitColliders)
            {
                Debug.Log(collider.gameObject.name);
                if(collider.gameObject.name == "m4finisher"){
                    return true;
                }
            }
            return false;
        }else{
            return false;
        }

    }
}
