/*
 * On Start, copies the three configured sorting orders onto the left arm, body and right arm
 * renderers, logging the body's order before and after.
 */
using UnityEngine;

public class renque : MonoBehaviour
{

    public Renderer lArm;
    public Renderer rArm;
    public Renderer body;

    public int order1;
    public int order2;
    public int order3;
    // Use this for initialization
    void Start()
    {
        if (body)
            Debug.Log(body.sortingOrder);


        lArm.sortingOrder = order1;
        if (body)
            body.sortingOrder = order2;
        rArm.sortingOrder = order3;

        if (body)
            Debug.Log(body.sortingOrder);
    }


}
