/*
 * On start, hides one Spine attachment by setting the colour of the skeleton slot named in
 * slots[0] to black with zero alpha. The list needs at least one entry naming an existing slot.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;

public class ctrl : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation sk;
    public List<string> slots = new List<string>();
    public Color color = new Color(0,0,0,1);
    // Start is called before the first frame update
    void Start()
    {
        sk.skeleton.FindSlot(slots[0]).SetColor(new Color(0f, 0f, 0f, 0f));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
