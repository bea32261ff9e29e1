/*
 * Puts the worker's animator into a still pose when the worker starts.
 */
using UnityEngine;

public class miniWorker : MonoBehaviour {
    public Animator anim;
    // Use this for initialization
    void Start () {
        anim.SetFloat("speed", 0);
        anim.SetInteger("workState", 0);
    }

}
