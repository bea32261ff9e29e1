/*
 * Sets the animator's "walk" bool: walk() turns it on, while ashpazi() and clean() both turn it
 * off.
 */
using UnityEngine;

public class ashpaz_ctrl : MonoBehaviour {
    public Animator anim;
	// Use this for initialization
	void Start () 
    {
	
	}
    public void ashpazi()
    {
        anim.SetBool("walk", false);
    }
    public void walk()
    {
        anim.SetBool("walk", true);
    }
    public void clean()
    {
        anim.SetBool("walk", false);
    }
	
}
