/*
 * Exposes a body transform; Start and Update do nothing.
 */
using UnityEngine;

public class shopManager : MonoBehaviour
{

    public Transform body;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
