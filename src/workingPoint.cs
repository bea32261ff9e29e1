/*
 * Marks a work spot of a workshop: the machine id, its index among that workshop's spots, the side a
 * worker faces there, a delay and an availability flag. pos is its position, set when it starts.
 */
using UnityEngine;

public class workingPoint : MonoBehaviour
{
    public int machinID;
    public int index;
    public int axis = 1;
    public float DelayTime = 4;
    public bool isAvailble = true;
    public Vector3 pos;

    // Use this for initialization
    void Start()
    {
        pos = transform.position;
    }
}
