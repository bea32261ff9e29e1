/*
 * Sets Animator integer parameters for gym scenes. animState 0 to 5 picks an activity and state 0,
 * 2 or 3 picks an athlete pose, so the controller's transitions must use these parameter names and
 * values.
 */
using UnityEngine;

public class club_ctrl : MonoBehaviour
{
    public Animator anim;

    public void walk(){
        anim.SetInteger("animState", 0);
    }
    public void idle(){
        anim.SetInteger("animState", 1);
    }

    public void damble(){
        anim.SetInteger("animState", 2);
    }

    public void tredmill(){
        anim.SetInteger("animState", 3);
    }

    public void barfix(){
        anim.SetInteger("animState", 4);
    }

    public void boxing(){
        anim.SetInteger("animState", 5);
    }

    public void athletIdle() {
        anim.SetInteger("state", 0);
    }

    public void athletBeshin() {
        anim.SetInteger("state", 2);
    }

    public void athletDamble() {
        anim.SetInteger("state", 3);
    }
}
