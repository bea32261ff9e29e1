/*
 * Runs a gift-code redemption flow: a code typed into the UI is checked locally, compared against
 * a shared list of used codes fetched through the Backtory manager, and, once that list is
 * updated, turned into coins. A valid code is 13 characters in which every two-digit index into a
 * fixed character table must match the character stored at its paired position, and the third
 * index sets the coin value. Calls run in order: uiChange(1) resets and logs in,
 * afterBacktoryLogin shows the entry window, uiChange(3) validates, compareGiftToServer checks for
 * reuse, and chargeGift credits coins. currentGift and giftCoin carry the code and its value
 * between these steps.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class giftManager : MonoBehaviour
{
    public BacktoryManager backCTRL;
    public gameManager gameCTRL;

    public GameObject giftWindow;
    public GameObject getGiftWindow;
    public string[] giftMessages;
    public Text txt_giftMessage;
    public Text txt_giftcount;
    public InputField input_giftCode;

    /// <summary>
    /// Rebuilt as the newline-joined contents of GiftStringList each time a new code is appended.
    /// </summary>
    public string GiftString;
    public string currentGift;
    public List<string> GiftStringList;

    /// <summary>
    /// Coin value returned by checkGift for the code being redeemed; chargeGift credits it only
    /// when positive.
    /// </summary>
    public int giftCoin;

    // Use this for initialization
    void Start()
    {
        GiftStringList = new List<string>();
    }

    /// <summary>
    /// Index 0 closes both windows, 1 resets state and starts a login, 2 reopens the gift window,
    /// and 3 validates the entered code.
    /// </summary>
    public void uiChange(int index)
    {
        switch (index)
        {
            case 0:
                giftWindow.SetActive(false);
                getGiftWindow.SetActive(false);
                break;
            case 1:
                giftWindow.SetActive(true);
                getGiftWindow.SetActive(false);
                txt_giftMessage.text = giftMessages[0];
                currentGift = string.Empty;
                input_giftCode.text = string.Empty;
                txt_giftcount.text = string.Empty;
                giftCoin = 999999999;
                StartCoroutine(backCTRL.Login());
                break;
            case 2:
                giftWindow.SetActive(true);
                break;
            case 3:
                checkCode();
                txt_giftcount.text = string.Empty;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Receives the login result; the code-entry window appears only after a successful login.
    /// </summary>
    public void afterBacktoryLogin(bool isLogin)
    {
        if (isLogin)
        {
            txt_giftMessage.text = string.Empty;
            getGiftWindow.SetActive(true);
        }
        else
            txt_giftMessage.text = giftMessages[2];
    }

    void checkCode()
    {
        // Inputs of four characters or fewer are ignored without any message; longer ones still
        // fail checkGift unless they are exactly 13 characters.
        if (input_giftCode.text.Length > 4)
        {
            txt_giftMessage.text = giftMessages[0];
            currentGift = input_giftCode.text;
            input_giftCode.text = string.Empty;
            // checkGift returns 0 or -1 for rejected codes, so the used-list fetch only starts for
            // a positive value.
            giftCoin = checkGift(currentGift);
            if (giftCoin > 0)
                StartCoroutine(backCTRL.getGiftList());
        }
    }
    void generateGift(int giftType)
    {
        string gift = string.Empty;
        GiftStringList = GiftString.Split(',').ToList();
        Debug.Log(GiftStringList.Count);
        // Indices 0-11 are '0', 12-20 are digits 1-9, and 21-45 are letters without 'O';
        // Random.Range(11, 46) yields 11..45, so every chosen index has exactly two digits.
        string id = "000000000000123456789ABCDEFGHIJKLMNPQRSTUVWXYZ";
        int idFirstColIndex = Random.Range(11, id.Length);
        char idFirstCol = id[idFirstColIndex];
        int idSecondColIndex = Random.Range(11, id.Length);
        char idSecondCol = id[idSecondColIndex];
        int IdThirdColIndex = Random.Range(11, id.Length);
        // The third index selects the value band that checkGift later decodes, for example 11..20
        // for 3000.
        if (giftType == 3000)
            IdThirdColIndex = Random.Range(11, 21);
        if (giftType == 5000)
            IdThirdColIndex = Random.Range(21, 31);
        if (giftType == 8000)
            IdThirdColIndex = Random.Range(31, id.Length);
        Debug.Log(IdThirdColIndex);
        char IdThirdCol = id[IdThirdColIndex];
        int idFourhColIndex = Random.Range(11, id.Length);
        char idFourhCol = id[idFourhColIndex];
        // The first and third indices are stored with their digits swapped, so 23 becomes "32".
        string id0 = idFirstColIndex.ToString();
        id0 = id0[1].ToString() + id0[0].ToString();
        string id2 = IdThirdColIndex.ToString();
        id2 = id2[1].ToString() + id2[0].ToString();
        // Layout: 'D', fourth char, reversed first index, third char, second index, first char,
        // second char, reversed third index, fourth index, which makes 13 characters.
        gift = "D" + idFourhCol + id0 + IdThirdCol.ToString() + idSecondColIndex + idFirstCol + idSecondCol + id2 + idFourhColIndex;
        bool exists = false;
        foreach (var item in GiftStringList)
        {
            if (item == gift)
            {
                exists = true;
                break;
            }
        }
        if (!exists)
        {
            GiftStringList.Add(gift);
            Debug.Log(gift);
            GiftString = string.Empty;
            foreach (var item in GiftStringList)
            {
                GiftString += item + "\n";
            }
            GiftString = GiftString.TrimEnd('\n');
        }
        else
            Debug.Log("exists");
        Debug.Log(checkGift(gift));
    }
    public int checkGift(string gift)
    {
        string id = "000000000000123456789ABCDEFGHIJKLMNPQRSTUVWXYZ";
        // Wrong length returns 0, which checkCode treats like any other rejection.
        if (gift.Length != 13)
        {
            txt_giftMessage.text = giftMessages[1];
            return 0;
        }
        else
        {
            // Each index is read back from its positions, un-reversing the first and third, and
            // paired with the character position that generateGift wrote for it.
            string col0 = gift[3] + gift[2].ToString();
            string col1 = gift[7].ToString();
            string col2 = gift[5] + gift[6].ToString();
            string col3 = gift[8].ToString();
            string col4 = gift[10] + gift[9].ToString();
            string col5 = gift[4].ToString();
            string col6 = gift[11] + gift[12].ToString();
            string col7 = gift[1].ToString();
            int idx0, idx2, idx4, idx6;
            // Non-numeric pairs or indices outside the table would break the lookups below, so
            // they are rejected first.
            if (!int.TryParse(col0, out idx0) || !int.TryParse(col2, out idx2) || !int.TryParse(col4, out idx4) || !int.TryParse(col6, out idx6)
                || idx0 < 0 || idx0 >= id.Length || idx2 < 0 || idx2 >= id.Length
                || idx4 < 0 || idx4 >= id.Length || idx6 < 0 || idx6 >= id.Length)
            {
                txt_giftMessage.text = giftMessages[1];
                return -1;
            }
            string col0c = id[idx0].ToString();
            string col2c = id[idx2].ToString();
            string col4c = id[idx4].ToString();
            string col6c = id[idx6].ToString();
            // Every index must point to the character stored at its paired position, otherwise the
            // code is rejected.
            if (col0c != col1 || col2c != col3 || col4c != col5 || col6c != col7)
            {
                txt_giftMessage.text = giftMessages[1];
                return -1;
            }
            else
            {
                int giftType = 0;
                // Example: a third index of 23 is stored as "32" at positions 9-10, col4 reads
                // "23", id[23] is 'C' at position 4, and 23 falls in 20..29, so the value is 5000.
                giftType = int.Parse(col4.ToString());
                if (giftType >= 11 && giftType < 20)
                    return 3000;
                else if (giftType >= 20 && giftType < 30)
                    return 5000;
                else if (giftType >= 30)
                    return 8000;
                else
                    return 0;
            }
        }
    }
    public IEnumerator compareGiftToServer(string serverGifts)
    {
        // Waits briefly before reading the fetched list; the strings "error" and "-1" are treated
        // as a failed fetch.
        yield return new WaitForSeconds(0.2f);
        if (serverGifts == "error" || serverGifts == "-1")
        {
            txt_giftMessage.text = giftMessages[2];
            Debug.Log("fail to connect to server");
            yield break;
        }
        bool exists = false;
        // The server list is newline-separated; a code already present is refused as used.
        GiftStringList = serverGifts.Split('\n').ToList();
        foreach (var item in GiftStringList)
        {
            if (item == currentGift)
            {
                exists = true;
                break;
            }
        }
        if (!exists)
        {
            Debug.Log("new gift");
            GiftStringList.Add(currentGift);
            GiftString = string.Empty;
            foreach (var item in GiftStringList)
            {
                GiftString += item + "\n";
            }
            GiftString = GiftString.TrimEnd('\n');
            // The new code is appended and the whole list written back; chargeGift then receives
            // whether that write succeeded.
            StartCoroutine(backCTRL.updateGiftList(GiftString));
        }
        else
        {
            txt_giftMessage.text = giftMessages[3];
            Debug.Log("exists");
        }
    }

    public void chargeGift(bool isServerUpdated)
    {
        if (isServerUpdated)
        {
            // Coins are credited only after a successful write, and currentGift is cleared so the
            // same code is not charged twice.
            if (giftCoin > 0)
            {
                gameCTRL.refreshCoin(giftCoin);
                currentGift = string.Empty;
                txt_giftcount.text = giftMessages[5]+"  "+giftCoin.ToString();
                txt_giftMessage.text = giftMessages[4];
            }
        }
        else
        {
            txt_giftMessage.text = giftMessages[2];
        }
    }
}
