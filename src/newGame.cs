/*
 * Waits one second after the object starts, then loads the scene named sn1 from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class newGame : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        StartCoroutine(loadMain());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator loadMain()
    {
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("sn1");

    }
}
