/*
 * Runs the game's leaderboard and profile screens. uiChange is the entry point for buttons: it
 * first compares the game's shadow values with the live level, progress and coin count and ignores
 * the press on any mismatch. It then opens the profile form, validates and registers a profile
 * through BacktoryManager.Register, or computes total XP and starts BacktoryManager.LoginMain.
 * createBoard fills a scrolling list with leaderSlot rows from backMan.leaderResult. Name, mail
 * and avatar persist in PlayerPrefs under pn, pm and pi; avatar indices below 100 pick from the
 * male sprite array, and 100 and above pick from the female one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Backtory;
using Backtory.Core.Public;
using UnityEngine.Networking;
using System.Text;

public class leaderManager : MonoBehaviour
{

    public string mainURL = "http://203.0.113.10:81/api/leaderboard/";
    public string xpURL = "http://203.0.113.10:81/api/leaderboard/";
    public string richURL = "http://203.0.113.10:82/api/leaderboard/";
    public string URL_addplayer = "addplayer";
    public string URL_refresh = "refreshscore?playerName=";
    public string URL_getplayer = "getplayer?playerName=";
    public string URL_getaround = "getaroundme?playerName=";
    public string URL_getpage = "getpage?page=";

    private string _encryptionSalt = "YOUR_ENCRYPTION_SALT";

    public gameManager gameCTRL;
    public BacktoryManager backMan;
    public waterManager waterCTRL;
    public eggManager eggCTRL;

    public string rawDataString;
    public string rawDataStringNew;
    public string devID;

    public string profile_name;
    public string profile_mail;
    public string profile_name_temp;
    public string profile_mail_temp;
    public int profile_icon;
    public int profile_icon_temp;
    public int profile_xp;
    public string text;
    public string textTable;
    public InputField input;
    public InputField mailInput;

    public JFile _tableInfo;
    public subRoot _playerScore;
    

    /// <summary>
    /// Serializable shapes for JSON leaderboard rows: JFile holds the array, and each subRoot is
    /// one ranked member with its score, rank and Data payload.
    /// </summary>
    [System.Serializable]
    public class JFile
    {
        public subRoot[] root;
    }
    [System.Serializable]
    public class subRoot
    {
        public string Member;
        public double Score;
        public long Rank;
        public Data Data;
    }
    [System.Serializable]
    public class Data
    {
        public string name;
        public string  email;
        public int avatar;
    }

    /// <summary>
    /// Same fields as subRoot and Data, but as properties and with int Score and Rank.
    /// </summary>
    public class profile
    {
        public string Member { get; set; }
        public int Score { get; set; }
        public int Rank { get; set; }
        public Data2 Data { get; set; }

        [System.Serializable]
        public class Data2
        {
            public string name { get; set; }
            public string email { get; set; }
            public int avatar { get; set; }
        }
    }

    public Image Icon;
    public Sprite[] sprProfile_iconM;
    public Sprite[] sprProfile_iconF;


    /// <summary>
    /// Hashes the UTF-8 bytes of data with SHA-1 and returns the 20-byte digest as 40 lowercase hex
    /// characters, two per byte via the x2 format; a byte 0x0A becomes "0a".
    /// </summary>
    string GetSHA1HashData(string data)
    {
        System.Security.Cryptography.SHA1 sha1 = System.Security.Cryptography.SHA1.Create();
        byte[] hashData = sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(data));

        System.Text.StringBuilder returnValue = new System.Text.StringBuilder();
        for (int i = 0; i < hashData.Length; i++)
        {
            string tstr = hashData[i].ToString("x2");
            returnValue.Append(tstr);
        }
        return returnValue.ToString();
    }

    public GameObject uiLeader;
    public GameObject uiProfile;

    public Text txtEjbari;
    public Text txtSooratak;
    public Text txtTableTest;

    public GameObject wait;
    public GameObject noConnect;
    public GameObject noConnect_profile;
    public GameObject error_profile_filter;
    public GameObject error_profile_alphabet;
    public GameObject table;
    public GameObject wait_Add;
    public GameObject profile_buttons;

    public GameObject profileSlot;

    /// <summary>
    /// Parent for new rows; createBoard sets it from SlotContent at the start of each call.
    /// </summary>
    Transform SlotMover;

    public List<leaderSlot> freeSlotsCTRL;

    public RectTransform SlotContent;
    /// <summary>
    /// Rows built by the last createBoard; the next call destroys them and replaces the list.
    /// </summary>
    public List<GameObject> listSlots;

    public Text board_profile_name;
    public Text board_profile_rank;
    public Button board_profile_icon;

    /// <summary>
    /// Digits collected from avatar button indices in picAvatar, then checked and cleared by
    /// checkCheat.
    /// </summary>
    public string cheatCod;

    public class nameFilterMessage
    {
        public string Message { get; set; }
    }


    public nameFilterMessage nameFilter = new nameFilterMessage();

    /// <summary>
    /// Rebuilds the leaderboard rows from backMan.leaderResult, then hides the wait indicator.
    /// </summary>
    public void createBoard()
    {
        table.SetActive(true);
        SlotMover = SlotContent.transform;
        int tableSize = backMan.leaderResult.Count;

        // Content height is 50 per result, counting entries later skipped, so 10 results make it
        // 500 tall even if fewer rows appear.
        SlotContent.sizeDelta =
            new Vector2(SlotContent.sizeDelta.x,
            (float)tableSize * 50);
        // The null check skips rows already destroyed elsewhere, since Unity objects that have
        // been destroyed test as false.
        if (listSlots.Count > 0)
        {
            foreach (GameObject slotObject in listSlots)
            {
                if (slotObject)
                {
                    Destroy(slotObject);
                }
            }
        }
        listSlots = new List<GameObject>();

        // index counts only rows actually created, so ranks and vertical positions stay contiguous
        // when entries are skipped.
        int index = 0;
        foreach (BacktoryLeaderBoard.UserProfile profile in backMan.leaderResult)
        {
            Sprite avatarSprite;
            // An entry is skipped when UserName is missing or shorter than 2 characters, or when
            // LastName, which is parsed as the avatar number, is missing or doesn't map to a
            // sprite.
            if (profile.UserBriefProfile.UserName == null || profile.UserBriefProfile.UserName.Length < 2 || profile.UserBriefProfile.LastName == null || profile.UserBriefProfile.LastName.Length < 1
                || !TryGetAvatarSprite(profile.UserBriefProfile.LastName, out avatarSprite))
            {
                //ignore
            }
            else
            {
                GameObject slotObject = Instantiate(
                    profileSlot,
                    SlotMover.transform.position,
                    Quaternion.identity);

                slotObject.SetActive(true);

                // Assigning parent keeps the world position, so the local position is now the
                // spawn point relative to SlotMover.
                slotObject.transform.parent = SlotMover;

                // Each row sits 50 units below the previous one, starting 30 below its spawn
                // point: with a local y of 0, index 0 lands at -30 and index 2 at -130.
                int positionOffset = (int)slotObject.transform.localPosition.y - 30 - (index * 50);
                slotObject.transform.localPosition = new Vector3(400, positionOffset, 0);
                // Scale is reset because reparenting keeps world scale, which can change local
                // scale under a scaled parent.
                slotObject.transform.localScale = new Vector3(1, 1, 1);

                leaderSlot leader = slotObject.GetComponent<leaderSlot>();
                
                
                // Rank is index + 1, so the first row shown is rank 1; only the first entry of
                // Scores is displayed.
                leader.setSlotConfig(index + 1, profile.Scores[0], profile.UserBriefProfile.UserName, avatarSprite);

                index += 1;
                listSlots.Add(slotObject);
            }
        }
        wait.SetActive(false);
    }

    /// <summary>
    /// Maps an avatar number to a sprite: 0 to 99 index the male array, and 100 and up index the
    /// female array at value minus 100, so "103" yields sprProfile_iconF[3]. Returns false for
    /// non-numeric, negative or out-of-range text.
    /// </summary>
    private bool TryGetAvatarSprite(string value, out Sprite sprite)
    {
        sprite = null;
        int avatarID;
        if (!int.TryParse(value, out avatarID) || avatarID < 0)
        {
            return false;
        }
        if (avatarID < 100)
        {
            if (avatarID >= sprProfile_iconM.Length) return false;
            sprite = sprProfile_iconM[avatarID];
        }
        else
        {
            if (avatarID - 100 >= sprProfile_iconF.Length) return false;
            sprite = sprProfile_iconF[avatarID - 100];
        }
        return true;
    }

    /// <summary>
    /// Fills the player's own row with the saved name, backMan.yourRank and avatar, only when a
    /// positive avatar index is stored under pi.
    /// </summary>
    public void creatMyRank()
    {
        if (PlayerPrefs.GetInt("pi") > 0)
        {
            board_profile_name.text = PlayerPrefs.GetString("pn");
            // The label goes through Fa.faConvert before display, as names do in leaderSlot.
            board_profile_rank.text = backMan.yourRank + " : " + Fa.faConvert("رتبه");         

            if (PlayerPrefs.GetInt("pi") < 100)
            {
                board_profile_icon.GetComponent<Image>().sprite = sprProfile_iconM[PlayerPrefs.GetInt("pi")];
            }
            else
            {
                board_profile_icon.GetComponent<Image>().sprite = sprProfile_iconF[PlayerPrefs.GetInt("pi") - 100];
            }
        }

    }

    /// <summary>
    /// Set to 0 to 3 by uiChange cases 5 to 8, together with the matching title object.
    /// </summary>
    public int scoreIndex;

    /// <summary>
    /// Only on Android is the device identifier cached in devID. A saved name under pn restores the
    /// profile fields, and a stored cheat flag shows the cheat notice again.
    /// </summary>
    private void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            devID = SystemInfo.deviceUniqueIdentifier;
        }

        if (PlayerPrefs.HasKey("pn"))
        {
            input.text = PlayerPrefs.GetString("pn");
            profile_name = input.text;
            profile_mail = PlayerPrefs.GetString("pm");
            profile_icon = PlayerPrefs.GetInt("pi");

            if (PlayerPrefs.HasKey("cheat"))
            {
                uiTextCheat.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Input callbacks only fill the temp fields; checkProfile commits them when validation passes.
    /// </summary>
    public void ChangeName()
    {
        
        profile_name_temp = input.text;
    }
    public void ChangeMail()
    {
        profile_mail_temp = mailInput.text;
    }

    public Text uiTextCheat;

    /// <summary>
    /// Avatar button handler that also gathers cheat input: indices other than 106 are appended as
    /// text to cheatCod, 106 runs checkCheat, and 101 clears the buffer after its digits are
    /// appended. Pressing 3 then 12 builds "312".
    /// </summary>
    public void picAvatar(int index)
    {
        if (index==106)
        {
            checkCheat();
        }
        else
        {
            cheatCod += index.ToString(); 
            
        }
        if (index == 101)
        {
            cheatCod = string.Empty;
        }
        // Every index, including 106 and 101, becomes the pending avatar, and its sprite is shown
        // using the same split at 100.
        profile_icon_temp = index;

        if (index<100)
        {
            Icon.sprite = sprProfile_iconM[profile_icon_temp];
        }
        else {
            Icon.sprite = sprProfile_iconF[profile_icon_temp-100];
        }
    }

    /// <summary>
    /// Compares the collected digits against fixed codes. Each match applies its effect, plays
    /// sound effect 4, stores the cheat flag in PlayerPrefs and shows uiTextCheat. The buffer is
    /// cleared afterwards whether or not anything matched.
    /// </summary>
    public void checkCheat()
    {
        if (cheatCod == "112233")
        {
            gameCTRL.refreshCoin(5000);
            gameCTRL.hamCTRL.playSFX(4);
            PlayerPrefs.SetInt("cheat", 1);

            uiTextCheat.gameObject.SetActive(true);
            
        }

        if (cheatCod == "656565")
        {
            gameCTRL.hamCTRL.addXP(3000);
            gameCTRL.hamCTRL.playSFX(4);
            PlayerPrefs.SetInt("cheat", 1);

            uiTextCheat.gameObject.SetActive(true);
        }        

            // Applies only when gameCTRL.viewid is above 0, adding 50 to that factory's
            // totalProduct.
            if (cheatCod == "654321" && gameCTRL.viewid>0)
            {
                gameCTRL.factories[gameCTRL.viewid].uiClass.totalProduct += 50;
                gameCTRL.hamCTRL.playSFX(4);
                PlayerPrefs.SetInt("cheat", 1);

                uiTextCheat.gameObject.SetActive(true);
            }

        if (cheatCod == "123123")
        {
            // Null entries in factories are skipped; the sound, flag and notice repeat once per
            // factory.
            foreach (machinManager M in gameCTRL.factories)
            {
                if (M)
                {
                    M.uiClass.cheatLevel = 50;
                    gameCTRL.hamCTRL.playSFX(4);
                    PlayerPrefs.SetInt("cheat", 1);

                    uiTextCheat.gameObject.SetActive(true);
                }
            }
        }
            if (cheatCod == "121212")
        {
            gameCTRL.hamCTRL.shopCTRL.defaultDuration = 5;
            gameCTRL.hamCTRL.playSFX(4);
            PlayerPrefs.SetInt("cheat", 1);

            uiTextCheat.gameObject.SetActive(true);
        }

        if (cheatCod == "654456")
        {
            // Every worker gains 20 levels; with an empty worker list nothing happens, and the
            // flag is not stored either.
            foreach (worker W in gameCTRL.lst_worker)
            {
                W.level += 20;
                gameCTRL.hamCTRL.playSFX(4);
                PlayerPrefs.SetInt("cheat", 1);

                uiTextCheat.gameObject.SetActive(true);
            }
           
        }
        
        cheatCod = string.Empty;
    }
    
    /// <summary>
    /// Resets the form to its editable state, shows the committed avatar and mail, and seeds the
    /// temp icon and name from the committed values.
    /// </summary>
    public void openProfile()
    {
        


        profile_buttons.SetActive(true);
        error_profile_filter.SetActive(false);
        error_profile_alphabet.SetActive(false);
        noConnect_profile.SetActive(false);
        wait_Add.SetActive(false);

        if (profile_icon <100)
        {
            Icon.sprite = sprProfile_iconM[profile_icon];
        }
        else
        {
            Icon.sprite = sprProfile_iconF[profile_icon-100];
        }

        mailInput.text = profile_mail;
        profile_icon_temp = profile_icon;
        profile_name_temp = profile_name;


    }

    /// <summary>
    /// Without the regMainUser key, the profile form is shown for registration. Otherwise the board
    /// is hidden behind the wait indicator while total XP is computed, and LoginMain is started
    /// with the first resource and that XP.
    /// </summary>
    public void startLeader()
    {
        if (!PlayerPrefs.HasKey("regMainUser"))
        {
            openProfile();
            error_profile_filter.SetActive(false);
            error_profile_alphabet.SetActive(false);
            noConnect_profile.SetActive(false);
            wait_Add.SetActive(false);

            uiProfile.SetActive(true);
        }
        else
        {            
            
            table.SetActive(false);
            uiProfile.SetActive(false);
            wait.SetActive(true);
            noConnect.SetActive(false);
             
            // levelSum is 0+1+...+(level-2), which equals (level-2)(level-1)/2; the loop doesn't
            // run when level is below 2, so the sum stays 0.
            int levelSum = 0;
            for (int i = 0; i <= gameCTRL.level - 2; i++)
            {
                levelSum += i;
            }
            if (levelSum < 0)
            {
                levelSum = 0;
            }
            // For level 4 with progress 150, levelSum is 0+1+2 = 3, so XP = 3*600 + 3*300 + 150 =
            // 2850.
            profile_xp= ((gameCTRL.level-1) * 600) + (levelSum * 300)+ gameCTRL.levelprogress;
            
            uiLeader.SetActive(true);
            StartCoroutine(backMan.LoginMain(gameCTRL.resources[0], profile_xp));
        }
    }
    
    /// <summary>
    /// Name needs at least 2 characters and the pending avatar must be above 0; each failure turns
    /// its label red. Only when both pass are name, mail and avatar saved to PlayerPrefs and
    /// Register started behind the wait indicator.
    /// </summary>
    public void checkProfile()
    {


        bool ok_name = false;
        bool ok_ico = false;

        if (input.text.Length > 1)
        {
            ok_name = true;
        }
        else
        {
            txtEjbari.color = Color.red;
            // Only the name failure schedules resetErrors, which restores both label colours after
            // 3 seconds.
            StartCoroutine(resetErrors());
        }

        if (profile_icon_temp > 0)
        {
            ok_ico = true;
        }
        else
        {
            txtSooratak.color = Color.red;
        }

        if (ok_name)
        {
            if (ok_ico)
            {
                profile_icon = profile_icon_temp;
                profile_name = profile_name_temp;
                // A mail of 2 characters or fewer is stored as the literal text "null".
                if (profile_mail_temp.Length > 2)
                {
                    profile_mail = profile_mail_temp;
                }
                else
                {
                    profile_mail = "null";
                }

                // The name saved and registered is taken from input.text directly, while
                // profile_name comes from the temp field.
                PlayerPrefs.SetString("pn", input.text);
                PlayerPrefs.SetString("pm", profile_mail);
                PlayerPrefs.SetInt("pi", profile_icon);

                profile_buttons.SetActive(false);
                error_profile_filter.SetActive(false);
                error_profile_alphabet.SetActive(false);
                noConnect_profile.SetActive(false);
                wait_Add.SetActive(true);

                StartCoroutine(backMan.Register(input.text, profile_mail, profile_icon));
            }
        }
    }

    /// <summary>
    /// Also shows the profile buttons again and hides the wait and error objects.
    /// </summary>
    public IEnumerator resetErrors()
    {
        yield return new WaitForSeconds(3);
        profile_buttons.SetActive(true);
        error_profile_filter.SetActive(false);
        error_profile_alphabet.SetActive(false);
        noConnect_profile.SetActive(false);
        wait_Add.SetActive(false);

        txtEjbari.color = Color.white;
        txtSooratak.color = Color.white;
    }

    public GameObject Tittle1;
    public GameObject Tittle2;
    public GameObject Tittle3;
    public GameObject Tittle4;

    public string _concat;

    /// <summary>
    /// Dispatches UI button indices; indices with no case, such as 9, do nothing.
    /// </summary>
    public void uiChange(int index)
    {
        // Each shadow value must equal its live value transformed: progress times 5, level times
        // 5, and coins times 3 plus 27. Level 4 needs secureL 20, and 100 coins need secureC 327.
        // Any mismatch ignores the press.
        if (gameCTRL.secureLP != gameCTRL.levelprogress * 5 || gameCTRL.secureL != gameCTRL.level * 5 || gameCTRL.secureC != ((gameCTRL.resources[0] * 3) + 27))
        {
            return;
        }
        switch (index)
        {
            case 0:

                break;

            case 1: //Leaderborad

                startLeader();

                break;

            case 2: //profileSubmit

                checkProfile();

            break;

            case 3: //profileBack

                uiProfile.SetActive(false);

            break;

            // Opening the avatar form clears cheatCod, so cheat digits must be entered within one
            // visit.
            case 4: //avatar btn
                openProfile();
                uiLeader.SetActive(false);
                uiProfile.SetActive(true);
                cheatCod = string.Empty;
                break;
            // Cases 5 to 8 each pick a scoreIndex and show only its title, then reload the board
            // through startLeader.
            case 5: //btn_xp

                scoreIndex = 0;

                Tittle1.SetActive(true);
                Tittle2.SetActive(false);
                Tittle3.SetActive(false);
                Tittle4.SetActive(false);

                startLeader();

                break;

            case 6: //btn_rob

                scoreIndex = 1;

                Tittle1.SetActive(false);
                Tittle2.SetActive(true);
                Tittle3.SetActive(false);
                Tittle4.SetActive(false);

                startLeader();

                break;
            case 7: //btn_botal

                scoreIndex = 2;

                Tittle1.SetActive(false);
                Tittle2.SetActive(false);
                Tittle3.SetActive(true);
                Tittle4.SetActive(false);

                startLeader();

                break;
            case 8: //btn_weth

                scoreIndex = 3;
                Tittle1.SetActive(false);
                Tittle2.SetActive(false);
                Tittle3.SetActive(false);
                Tittle4.SetActive(true);

                startLeader();

                break;
            
            case 10:
                uiLeader.SetActive(false);

                break;
        }
    }
}
