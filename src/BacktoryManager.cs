/*
 * Connects the game to the Backtory backend. It logs in a shared account on start, registers or
 * logs in the player's own account, sends score events, reads leaderboards, and reads and writes a
 * shared "gift" object. Each coroutine waits briefly and then fires a background request, and the
 * callbacks pass results to giftCTRL and leaderCTRL. leaderCTRL.scoreIndex (0–3) picks both the
 * event field and the leaderboard, and a successful score event always triggers a leaderboard
 * reload. Registration leaves the generated password under "pw" and a "regMainUser" flag in
 * PlayerPrefs, which LoginMain and regOrLogin later read.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Backtory.Core.Public;
using UnityEngine.UI;

public class BacktoryManager : MonoBehaviour {

    public gameManager mainCTRL;
    public giftManager giftCTRL;
    public leaderManager leaderCTRL;
    /// <summary>
    /// Set true by a successful Login or LoginMain, and never set back to false here.
    /// </summary>
    public static bool loggedIn;

    /// <summary>
    /// Credentials of the shared account that Login() uses at startup.
    /// </summary>
    string FirstName = "gifter";
    string LastName = "gifter";
    string Username = "gifter";
    string Email = "gifter@example.com";
    string Password = "YOUR_PASSWORD";
    string PhoneNumber = "09120000000";

    /// <summary>
    /// LoginMain overwrites Main_Username and Main_Password from PlayerPrefs, and Register uses
    /// Main_PhoneNumber.
    /// </summary>
    public string Main_FirstName = "name";
    public string Main_LastName = "last";
    public string Main_Username = "user";
    public string Main_Email = "mail@example.com";
    public string Main_Password = "mail@example.com";
    public string Main_PhoneNumber = "09120000000";

    /// <summary>
    /// Rank text filled by the rank callback just before leaderCTRL.creatMyRank() runs.
    /// </summary>
    public string yourRank = "0";
    /// <summary>
    /// Replaced by the top-20 list just before leaderCTRL.createBoard() runs.
    /// </summary>
    public List<BacktoryLeaderBoard.UserProfile> leaderResult = new List<Backtory.Core.Public.BacktoryLeaderBoard.UserProfile>();

    /// <summary>
    /// The board in use, overwritten in loadLeaderBoard from the four per-score IDs below; a
    /// scoreIndex outside 0–3 keeps the previous board.
    /// </summary>
    string leaderBoardID = "5a4e9d93e4b0463d1a70c7db";
    string leaderBoardID_coin = "5a4e8febe4b050a851c7a679";
    string leaderBoardID_xp = "5a4e9d93e4b0463d1a70c7db";
    string leaderBoardID_water = "5a548be4e4b0463d1a70c82a";
    string leaderBoardID_egg = "5aa39262e4b0463d1a70ccac";
    /// <summary>
    /// These keep their values between calls, so a scoreIndex outside 0–3 resends the last field
    /// and event.
    /// </summary>
    public int fieldValue = 1;
    public string fieldName = "xp";
    public string eventName = "refresh_xp";
    static Action<IBacktoryResponse> co;

    void Start()
    {
        // Logs in the shared account as soon as the component starts.
        StartCoroutine(Login());
    }

    /// <summary>
    /// Maps scoreIndex to one field and event, e.g. scoreIndex 1 with money 250 sends
    /// "refresh_coin" with coin=250; water and egg ignore both arguments and send the stored
    /// bestRec instead.
    /// </summary>
    public IEnumerator sendUpdateEvent(int money, int xp)
    {
        if(leaderCTRL.scoreIndex == 0)
        {
            fieldName = "xp";
            fieldValue = xp;
            eventName = "refresh_xp";
        }
        else if (leaderCTRL.scoreIndex == 1)
        {
            fieldName = "coin";
            fieldValue = money;
            eventName = "refresh_coin";
        }
        else if (leaderCTRL.scoreIndex == 2)
        {
            fieldName = "water";
            fieldValue = leaderCTRL.waterCTRL.bestRec;
            eventName = "refresh_water";
        }
        else if (leaderCTRL.scoreIndex == 3)
        {
            fieldName = "egg";
            fieldValue = leaderCTRL.eggCTRL.bestRec;
            eventName = "refresh_egg";
        }

        yield return new WaitForSeconds(0.5f);
        List<BacktoryGameEvent.FieldValue> fieldValues = new List<Backtory.Core.Public.BacktoryGameEvent.FieldValue>()
           { new Backtory.Core.Public.BacktoryGameEvent.FieldValue(fieldName, fieldValue) };
        var gameEvent = new Backtory.Core.Public.BacktoryGameEvent()
        {
            Name = eventName,
            FieldsAndValues = fieldValues,
        };
        // Only success is handled, and a failed send is silently dropped.
        gameEvent.SendInBackground((IBacktoryResponse backtoryResponse) =>
        {
            if (backtoryResponse.Successful)
            {
                // Reloads the board so it shows the value just sent.
                StartCoroutine(loadLeaderBoard());
            }
        });
    }

    /// <summary>
    /// Picks the board for scoreIndex and fires two separate requests, whose callbacks may arrive
    /// in either order.
    /// </summary>
    public IEnumerator loadLeaderBoard()
    {
        yield return new WaitForSeconds(0.5f);
        if (leaderCTRL.scoreIndex == 0)
        {
            leaderBoardID = leaderBoardID_xp;
        }
        else if (leaderCTRL.scoreIndex == 1)
        {
            leaderBoardID = leaderBoardID_coin;
        }
        else if (leaderCTRL.scoreIndex == 2)
        {
            leaderBoardID = leaderBoardID_water;
        }
        else if (leaderCTRL.scoreIndex == 3)
        {
            leaderBoardID = leaderBoardID_egg;
        }

        BacktoryLeaderBoard topPlayers = new BacktoryLeaderBoard(leaderBoardID);
        // Requests the top 20 players and fills leaderResult before building the board UI.
        topPlayers.GetTopPlayersInBackground(20, (IBacktoryResponse<Backtory.Core.Public.BacktoryLeaderBoard.LeaderBoardResponse> leaderboardResponse) =>
        {
            if (leaderboardResponse.Successful)
            {
                leaderResult = leaderboardResponse.Body.UsersProfile;
                leaderCTRL.createBoard();
            }
        });
        // The player's own rank on the same board, independent of the top-20 request.
        topPlayers.GetPlayerRankInBackground((IBacktoryResponse<Backtory.Core.Public.BacktoryLeaderBoard.LeaderBoardRank> rankResponse) =>
        {
            if (rankResponse.Successful)
            {
                yourRank = rankResponse.Body.Rank.ToString();
                leaderCTRL.creatMyRank();
            }
        });
    }

    /// <summary>
    /// Logs in the shared account only when the registration flag exists; with no flag, nothing
    /// happens.
    /// </summary>
    public void regOrLogin()
    {
        if (!PlayerPrefs.HasKey("regMainUser"))
        {
        }
        else
        {
            StartCoroutine(Login());
        }
    }

    /// <summary>
    /// The password is a random GUID in "N" format (32 hex digits), the avatar index goes into
    /// LastName, and name serves as both first name and username.
    /// </summary>
    public IEnumerator Register(string name, string mail, int avatar) {
        yield return new WaitForSeconds(0.1f);
        string password = Guid.NewGuid().ToString("N");
        var newUser = new BacktoryUser
        {
            FirstName = name,
            LastName = avatar.ToString(),
            Username = name,
            Email = mail,
            Password = password,
            PhoneNumber = Main_PhoneNumber
        };

        newUser.RegisterInBackground((IBacktoryResponse<BacktoryUser> response) =>
        {
            if (response.Successful)
            {
                Debug.Log("Register Success; new username is " + response.Body.Username);
                // Stored only after success, so LoginMain can later read it under "pw".
                PlayerPrefs.SetString("pw", password);
                SaveUserData();
                leaderCTRL.startLeader();
            }
            else if (response.Code == 409)
            {
                // A 409 code means the username is taken: hide the wait panel, show the error
                // filter, then reset the errors.
                leaderCTRL.wait_Add.SetActive(false);
                leaderCTRL.error_profile_filter.SetActive(true);
                StartCoroutine(leaderCTRL.resetErrors());
                Debug.Log("Bad username; a user with this username already exists.");
            }
            else
            {
                // Any other failure also shows the no-connection panel.
                Debug.Log("Registration failed; for network or some other reasons.");
                leaderCTRL.wait_Add.SetActive(false);
                leaderCTRL.noConnect_profile.SetActive(true);
                leaderCTRL.error_profile_filter.SetActive(true);
                StartCoroutine(leaderCTRL.resetErrors());
            }
        });
    }

    void SaveUserData() {
        // Flag checked by regOrLogin to decide whether to log in.
        PlayerPrefs.SetInt("regMainUser", 1);
    }

    /// <summary>
    /// Logs in the player's own account with "pn" and "pw" from PlayerPrefs, falling back to "pm"
    /// when "pw" is missing; on success it passes money and xp to sendUpdateEvent.
    /// </summary>
    public IEnumerator LoginMain(int money, int xp)
    {
        yield return new WaitForSeconds(0.5f);
        Main_Username = PlayerPrefs.GetString("pn");
        Main_Password = PlayerPrefs.GetString("pw", PlayerPrefs.GetString("pm"));

        BacktoryUser.LoginInBackground(Main_Username, Main_Password, (IBacktoryResponse loginResponse) =>
        {
            if (loginResponse.Successful)
            {
                loggedIn = true;
                StartCoroutine(sendUpdateEvent(money, xp));
            }
            else
            {
                // Whether the code is 401 or anything else, the wait panel is hidden and noConnect
                // is shown.
                if (loginResponse.Code == 401)
                {
                    leaderCTRL.wait.SetActive(false);
                    leaderCTRL.noConnect.SetActive(true);
                }
                else
                {
                    leaderCTRL.wait.SetActive(false);
                    leaderCTRL.noConnect.SetActive(true);
                }
            }
        });
    }

    /// <summary>
    /// The login result, true or false, is reported to giftCTRL.afterBacktoryLogin.
    /// </summary>
    public IEnumerator Login() {
        yield return new WaitForSeconds(0.1f);
        BacktoryUser.LoginInBackground(Username, Password, (IBacktoryResponse loginResponse) =>
        {
            if (loginResponse.Successful)
            {
                loggedIn = true;
                giftCTRL.afterBacktoryLogin(true);
            }
            else
            {
                if (loginResponse.Code == 401)
                {
                    giftCTRL.afterBacktoryLogin(false);
                }
                else
                {
                    giftCTRL.afterBacktoryLogin(false);
                }
            }
        });
    }

    // get back list of gifters
    public IEnumerator getGiftList() {
        yield return new WaitForSeconds(0.1f);
        // The callback always overwrites this, passing either the object's "data" string or
        // "error" to compareGiftToServer.
        string serverData = "-1";
        var giftQuery = new BacktoryQuery("gift");
        // Reads one fixed object by id from the "gift" collection.
        giftQuery.GetInBackground("59a13025e31ebb0001ff38fb", (IBacktoryResponse<Backtory.Core.Public.BacktoryObject> response) =>
        {
            if (response.Successful)
            {
                serverData = response.Body["data"].ToString();
                StartCoroutine(giftCTRL.compareGiftToServer(serverData));
            }
            else
            {
                serverData = "error";
                StartCoroutine(giftCTRL.compareGiftToServer(serverData));
                Debug.Log("failed; " + response.Message);
            }
        });
    }

    public void setGiftList(string st) {
        // Saves a new "gift" object rather than updating the fixed one; the result is only logged.
        var giftObject = new BacktoryObject("gift");
        giftObject["data"] = st;
        giftObject.SaveInBackground(
            (IBacktoryResponse response) => {
                if (response.Successful)
                    Debug.Log(" successful save. good place for Debug.Log function.");
                else
                    Debug.Log(" see response.Message to know the cause of error ");
            });
    }

    /// <summary>
    /// Fetches the fixed gift object, replaces its "data", and saves it; chargeGift reports the
    /// save result, but a failed fetch never calls chargeGift.
    /// </summary>
    public IEnumerator updateGiftList(string st) {
        yield return new WaitForSeconds(0.3f);
        var giftQuery = new BacktoryQuery("gift");
        giftQuery.GetInBackground("59a13025e31ebb0001ff38fb", (IBacktoryResponse<Backtory.Core.Public.BacktoryObject> response) =>
        {
            if (response.Successful)
            {
                var giftObject = response.Body;
                giftObject["data"] = st;
                giftObject.SaveInBackground((IBacktoryResponse saveResponse) =>
                {
                    if (saveResponse.Successful)
                    {
                        giftCTRL.chargeGift(true);
                    }
                    else
                    {
                        giftCTRL.chargeGift(false);
                        Debug.Log(" see response.Message to know the cause of error ");
                    }
                });
            }
            else
            {
                Debug.Log("failed; " + response.Message);
            }
        });
    }

}
