/*
 * Fills one leaderboard row with rank, XP, a faConvert-ed name and an avatar, then colours it:
 * even ranks grey, and ranks 1 to 3 red, orange and yellow, overriding the grey for rank 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class leaderSlot : MonoBehaviour
{
    public Image bg;
    public Text profileRank;
    public Text profileXp;
    public Text profileName;
    public Image Icon;

    void Start ()
    {

    }	

    public void setSlotConfig(int rank,int xp,string name,Sprite ico)
    {
        profileRank.text = rank.ToString();
        profileXp.text = xp.ToString();

        // A null name leaves the row's existing text unchanged.
        if (name!=null)
        {
            profileName.text= Fa.faConvert(name);
        }

        Icon.sprite = ico;

        if (rank % 2 == 0)
        {
            bg.color = new Color (0.8f,0.8f,0.8f,1);
        }

        if (rank == 1)
        {
            bg.color =Color.red;
        }
        if (rank == 2)
        {
            bg.color = new Color(1, 0.3f, 0, 1);
        }
        if (rank == 3)
        {

            bg.color = Color.yellow;
        }


    }



}
