/*
 * Marks a rest spot with ids, an axis, a worker reference and a delay; showPlate toggles the plate
 * object and does nothing when none is assigned.
 */
using UnityEngine;

public class restPoint : MonoBehaviour
{
    public int restID;
    public int index;
    public int axis = 1;
    public worker workerClass;
    public GameObject plate;
    public bool isMan;
    public float DelayTime = 4;

    // Use this for initialization
    void Start()
    {


    }
    public void showPlate(bool show)
    {
        if (plate)
        {
            plate.SetActive(show);
        }
    }
}
