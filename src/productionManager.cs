/*
 * An empty component: its constructor, Start and Update do nothing.
 */
using UnityEngine;

public class productionManager : MonoBehaviour
{
    // Use this for initialization
    public productionManager()
    {

    }
    public void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
