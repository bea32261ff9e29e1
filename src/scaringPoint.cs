/*
 * Holds a machine id, a delay and an availability flag, with no behavior.
 */
using UnityEngine;

public class scaringPoint : MonoBehaviour
{
    // Use this for initialization
    public float DelayTime = 4;
    public int machinID;
    public bool isAvailble = true;
    void Start()
    {


    }
}
