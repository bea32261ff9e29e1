/*
 * Sets Animator bool parameters from public methods: shemordan, serom and moayene each turn one
 * flag on, walk clears those three, and the Dr methods switch between moayeneh, walk and neither.
 */
using UnityEngine;


public class hospital_ctrl : MonoBehaviour
{

    public Animator anim;

    void Start()
    {

    }

  
    public void walk()
    {
        anim.SetBool("serom", false);
        anim.SetBool("pick", false);
        anim.SetBool("moayeneh", false);

    }

    public void shemordan()
    {
        anim.SetBool("pick", true);



    }

    public void serom()
    {

        anim.SetBool("serom", true);
    }

    public void moayene()
    {

        anim.SetBool("moayeneh", true);
    }

    public void walkDr()
    {

        anim.SetBool("moayeneh", false);
        anim.SetBool("walk", true);

    }


    /// <summary>
    /// Clearing both flags leaves neither the moayeneh nor the walk state requested.
    /// </summary>
    public void seatDr()
    {

        anim.SetBool("moayeneh", false);
        anim.SetBool("walk", false);

    }

    public void moayenehDr()
    {
        anim.SetBool("moayeneh", true);

    }



}
