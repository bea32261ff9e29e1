/*
 * Replaces the attached Text's content once, at start, with what Fa.faConvert returns for it; text
 * set later is left as is.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class faconverter : MonoBehaviour
{
    // Start is called before the first frame update
    public Text txt;

    void Start()
    {
        txt.text = Fa.faConvert(txt.text);

    }

}
