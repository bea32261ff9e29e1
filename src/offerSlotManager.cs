/*
 * Holds one hire offer's display widgets and the ids that describe it; a click passes those ids to
 * hamCTRL to open the offer popup, then sets hamCTRL's tut4 flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class offerSlotManager : MonoBehaviour
{
    public hamburgerManager hamCTRL;
    public gameManager gameCTRL;

    public Image face;
    public GameObject star;
    public Text Name;
    public Text Family;
    public Text payment;
    public Text proff;

    public bool isMan;
    public bool isStar;
    public int id;
    public int nameID;
    public int familyID;
    public int proffID;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnClick()
    {
        hamCTRL.showPupupOffer(isMan, isStar, id, nameID, familyID, proffID);
        hamCTRL.tut4 = true;
    }


}
