/*
 * On click, finds the hamburgerManager in the scene and passes it this lock's startLevel and
 * nameFa.
 */
using UnityEngine;

public class lockManager : MonoBehaviour
{   
    public int startLevel=1;
    public string nameFa = string.Empty;
    public string nameEn = string.Empty; 

    void Start()
    {

    }

    public void OnLcick()
    {
        FindObjectOfType<hamburgerManager>().clickLock(startLevel, nameFa);
    }
}
