/*
 * Runs four minigames from one MonoBehaviour, and minigameIndex picks which block of Update runs
 * each frame: rail tracing (1), a two-sided tapping workshop (2), colour mixing (3) and a
 * sliding-truck puzzle (4). UI buttons call the public methods to start, reset or feed input to a
 * game. Update advances the active game's timer, reads mouse or touch input, and pays out coins,
 * XP and resources through gameCTRL and camCTRL when a round ends. Several fields are shared
 * between games, above all timer_time and the press-tracking fields, so each start routine resets
 * timer_time before its game runs. Best results persist in PlayerPrefs under one key per game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;

public class minigames : MonoBehaviour {
    public camManager camCTRL;
    public gameManager gameCTRL;
    /// <summary>
    /// Selects the Update block that runs: 1 rail, 2 workshop, 3 colour, 4 puzzle. Any other value
    /// runs none of them, and value 3 also refreshes colorBar every frame.
    /// </summary>
    public int minigameIndex;
    /// <summary>
    /// Set on the first frame the primary button is held and cleared on release, so the press-start
    /// code runs once per press. Shared by the rail game and the puzzle.
    /// </summary>
    public bool bInTouch;
    /// <summary>
    /// Becomes true once a held press has moved more than 0.01 from the press point, or at once
    /// while exactly one touch is down. Only dragged frames move the cursor or a truck.
    /// </summary>
    public bool Dragged;
    /// <summary>
    /// In the rail game this holds the screen point at press start. In the puzzle it is reused for
    /// the previous frame's ray origin, packed as (x, z).
    /// </summary>
    public Vector2 mousePosOld;
    /// <summary>
    /// Written only at press start, so the drag test compares against where the press began, not
    /// against the last frame.
    /// </summary>
    public Vector2 mousePosLast;
    public Transform miniCam;
    public Camera Cam, Cam3;
    /// <summary>
    /// Added to the pointer position before the rail game's raycast, scaled by 4.1 for touch and
    /// 1.5 for mouse. With touch this shifts the point by (0, 205, 41).
    /// </summary>
    public Vector3 Offset = new Vector3(0f, 50f, 10f);
    public Transform cursor;
    public ParticleSystem particle;
    public Image FaultBar;
    public Text txt_time, txt_record;
    public Image colorBar;
    public GameObject notEnoughColor;
    /// <summary>
    /// Ranges 0 to 1. It grows by 0.5 per second while the cursor is off the track, so about two
    /// seconds off track end the round at 0.99.
    /// </summary>
    public float FaultBarValue;
    /// <summary>
    /// minigameStart is true while a rail run is timed. minigameEnd blocks the finisher and the
    /// failure check from firing twice.
    /// </summary>
    public bool minigameStart, minigameEnd;
    /// <summary>
    /// One timer shared by all four games. Games 2 and 3 count it toward 60 seconds, game 4 counts
    /// it up as the score, and game 1 counts it only while dragging.
    /// </summary>
    public float timer_time, bestTime;
    public Color colorActive, colorDefault;
    public bool Active;
    /// <summary>
    /// A rail still needs tracing while its tag is "miniGameRail". Passing over it clears the tag,
    /// and the finisher checks for any tagged rail left.
    /// </summary>
    public List<minigame1Rail> rails;
    public Transform tiq;
    //-----------------------
    public SpriteRenderer ColorShow;
    public Image color_red, color_green, color_blue;
    public Color mixedColor;
    public Color targetColor;
    public Image targetChair;
    public Sprite[] furnitures;
    /// <summary>
    /// r, g and b are the current mix channels, stepped by 0.25 and wrapped to 0 after 1. ur, ug
    /// and ub fill a paint-use meter in 0.1 steps.
    /// </summary>
    private float r, g, b, ur, ug, ub;
    /// <summary>
    /// Counts how many times each paint meter has filled. It starts at 1 on reset and rises by one
    /// each time its meter reaches 1.
    /// </summary>
    private int palletUseR, palletUseG, palletUseB;
    private int ActionCount;
    public RectTransform aqrabe_r, aqrabe_g, aqrabe_b;
    public Transform rail;
    public Text txt_ActionTime, txt_Best_color;
    public Text txt_palletUseR, txt_palletUseG, txt_palletUseB;
    public Text txt_HintR, txt_HintG, txt_HintB;
    public Text txt_HintCount;
    public float targetChairfillAmount;
    public Text txt_colorScore;
    /// <summary>
    /// hintCount starts at 3 per round. colorScore counts matched targets. colorRecord is loaded
    /// from "mini2_rec" in resetMiniColor and compared at the end of the round.
    /// </summary>
    private int hintCount, colorScore, colorRecord;
    /// <summary>
    /// Drives the target animation in Update: 1 slides the target in, 2 leaves it idle, and 3
    /// slides it out and then picks a new target.
    /// </summary>
    private int showTarget;
    public GameObject colorHintObj;
    public GameObject hintActivator;
    public GameObject btn_go;
    public bool coloring;
    public Image pallet_r, pallet_g, pallet_b;
    //--------------مینی گیم پازل
    public float rightTouch, leftTouch;
    /// <summary>
    /// Each entry is a list of trucks separated by '#'. Each truck is "x*y*orientation*length",
    /// where orientation "H" means horizontal and anything else means vertical.
    /// </summary>
    public string[] levels;
    public Transform parentPanel;
    public Sprite[] cars;
    public GameObject carsSlot;
    public List<GameObject> carsSlotList;
    /// <summary>
    /// False while a truck is held, so a drag never switches to another truck before release.
    /// </summary>
    private bool selectCarAble = true;
    public bool mini2Active, mini3Active, mini4Active;
    Transform selectedCar;
    /// <summary>
    /// selectedLong is the held truck's collider y size cast to int: 3 for a length-2 truck and 4
    /// for a length-3 truck (4.5 truncated). selectedVer 0 moves along x and 1 moves along z.
    /// </summary>
    int selectedLong, selectedVer;
    public float deltax, deltay;
    public Text m4LevelIndex;
    /// <summary>
    /// Allowed local centre range for the held truck, taken from selectedLong and the 6-unit board:
    /// 1 to 5 for selectedLong 3, and about 1.33 to 4.67 for 4.
    /// </summary>
    Vector2 carlimitMin, carlimitMax;
    public Transform preSelectedCar;
    car_puzzle_checker selectedCarChecker;
    public Transform mainCarCTRL;
    private Vector3 inputPoss;
    private Vector2 deltaTouch;
    //--------------------
    public AudioSource sawPlayer;
    public AudioClip[] sawSFX;
    public AudioClip preclip;
    public Animator Anim_leftHand, Anim_rightHand;
    public Animator[] Anim_wokers;
    public Image[] workerGages;
    /// <summary>
    /// For workers 0 to 3: workProgress runs 0 to 100 and each tap adds workerXp. productCount tops
    /// out at 10, and the worker then waits for a harvest.
    /// </summary>
    public int[] workProgress, workerXp, productCount;
    public RectTransform[] product;
    public GameObject face_happy, face_angry, face_sad;
    public GameObject btn_M2Start;
    /// <summary>
    /// Holds 10 slots per worker, with worker i using slots i*10 to i*10+9, so four workers need at
    /// least 40 entries.
    /// </summary>
    public GameObject[] product_list;
    public GameObject[] btn_harvest;
    public Image M2TimeGage, M2IconGage;
    public GameObject uiM2Done;
    public Text txt_M2coinReward, txt_M2chairReward, txt_M2Time, txt_M2rec, txt_M2count, txt_M4Time, txt_M4rec;
    public Button btn_m4Start;
    /// <summary>
    /// Each harvest adds 0.25, so four harvests make one M2_product and the value returns to 0.
    /// </summary>
    public float M2_productPercent;
    public int M2_product;
    float mini2_touchSpeed;
    private int M2_product_record;
    public GameObject tvDim;
    public AudioClip factoryMusic, M2Music;

    /// <summary>
    /// Paints every rail with colorDefault and shows the stored rail record. When no record exists,
    /// the record is seeded with 199.
    /// </summary>
    void Start()
    {
        // Assign each minigame rail to default color
        foreach (minigame1Rail rl in rails)
        {
            rl.GetComponent<Renderer>().material.SetColor("_Color", colorDefault);
        }

        // Seeding 199 means the first finished run under 199 seconds counts as a new record in the
        // finisher branch of Update.
        if (PlayerPrefs.HasKey("mini1_rec"))
        {
            txt_record.text = Fa.faConvert("ثانیه ") + " " + PlayerPrefs.GetFloat("mini1_rec").ToString("F1");
        }
        else
        {
            PlayerPrefs.SetFloat("mini1_rec", 199);
            txt_record.text = Fa.faConvert("ثانیه ") + " " + "199";
        }


        // Check if record exists
        if (PlayerPrefs.HasKey("mini1_rec"))
        {
            //Check if rec is for minigame 1(rails)
            txt_record.text = Fa.faConvert("ثانیه ") + " " + PlayerPrefs.GetFloat("mini1_rec").ToString("F1");
        }
        else
        {
            PlayerPrefs.SetFloat("mini1_rec", 199);
            txt_record.text = Fa.faConvert("ثانیه ") + " " + "199";
        }
    }


    /// <summary>
    /// Starts a 60-second workshop round for 20 coins. resetWorkers must run first: it sets
    /// mini2Active false, shows btn_M2Start and tvDim and plays factory music, and the lines after
    /// it undo exactly those.
    /// </summary>
    public void M2Start()
    {
        // The coin balance is read from resources[0] and charged through refreshCoin. A short
        // balance only plays sound effect 1.
        if(gameCTRL.resources[0] >= 20)
        {
            gameCTRL.refreshCoin(-20);
            resetWorkers();
            M2_product = 0;
            M2_productPercent = 0;
            mini2Active = true;
            timer_time = 0f;
            M2TimeGage.fillAmount = 0f;
            btn_M2Start.SetActive(false);
            txt_M2Time.text = "0";
            txt_M2rec.text = "0";
            txt_M2count.text = "0";
            M2IconGage.fillAmount = 0f;
            txt_M2coinReward.text = "0";
            txt_M2chairReward.text = "0";
            tvDim.SetActive(false);

            // Loads the stored best product count for the record check at the end of the round, or
            // seeds 0 when none exists.
            if (PlayerPrefs.HasKey("mini3_rec"))
            {
                M2_product_record = PlayerPrefs.GetInt("mini3_rec");
                txt_M2rec.text = M2_product_record.ToString();
            }
            else
            {
                PlayerPrefs.SetInt("mini3_rec", 0);
                txt_M2rec.text = "0";
            }
            // Switches the shared factory audio source to round music. resetWorkers and goneUI
            // switch it back.
            camCTRL.audioPlayerFactory.clip = M2Music;
            camCTRL.audioPlayerFactory.Play();
        }
        else
        {
            gameCTRL.hamCTRL.playSFX(1);
        }
        
    }

    /// <summary>
    /// Returns the puzzle UI to idle: shows the stored best time, or "60" when none exists, clears
    /// the timer and re-enables the start button. Trucks already on the board are left in place.
    /// </summary>
    public void m4rset()
    {
        if (PlayerPrefs.HasKey("mini8_rec"))
            txt_M4rec.text = PlayerPrefs.GetFloat("mini8_rec").ToString("F1");
        else
            txt_M4rec.text = "60";

        txt_M4Time.text = "0";
        txt_M4rec.color = Color.white;
        timer_time = 0;
        mini4Active = false;
        btn_m4Start.interactable = true;
    }
    //************************************************************Mini4***
    public void CompileLevels(int level)
    {
        if (gameCTRL.resources[0] >= 20)
        {
            gameCTRL.hamCTRL.uiCoinTime.SetActive(true);
            gameCTRL.refreshCoin(-20);
            gameCTRL.hamCTRL.playSFX(3);
            txt_M4rec.color = Color.white;
            timer_time = 0;

            level = Random.Range(1, levels.Length);
            m4LevelIndex.text = level.ToString();
            string[] carLevels = levels[level].Split('#');

            int carIndex = 0;
            // Destroys the trucks of the previous board before new ones are spawned into
            // carsSlotList.
            foreach (GameObject g in carsSlotList)
            {
                Destroy(g);
            }

            // Truck order matters: the first entry becomes the main truck whose x position decides
            // the win in Update.
            foreach (string carLevel in carLevels)
            {
                GameObject car = Instantiate(carsSlot, new Vector3(0, 0, 0), Quaternion.identity);
                carsSlotList.Add(car);
                car.transform.SetParent(parentPanel);

                Transform carPos = car.transform;
                string[] carAttr = carLevel.Split('*');
                carPos.localScale = new Vector3(.55f, .55f, .55f);
                car.name = "truck_" + carAttr[2] + carAttr[3] + Random.Range(0,100).ToString();
                // Centres a truck on its cells. A horizontal truck gets x = length/2 + column and
                // z = row + 0.5. For "2*2*H*2" that gives x = 3 and z = 2.5. A vertical truck
                // swaps the roles, so "1*0*V*3" gives x = 1.5 and z = 1.5.
                if (carAttr[2] == "H")
                {
                    carPos.eulerAngles = new Vector3(90f, 0f, -90f);
                    carPos.localPosition = new Vector3((int.Parse(carAttr[3])/2f) + int.Parse(carAttr[0]), .55f, .5f+int.Parse(carAttr[1]));
                }
                else
                {
                    carPos.eulerAngles = new Vector3(90f, 0, 00);
                    carPos.localPosition = new Vector3(.5f + int.Parse(carAttr[0]), .55f, (int.Parse(carAttr[3])/2f) + int.Parse(carAttr[1]));
                }
                // Length-2 trucks get a sprite from cars[1..3] and length-3 trucks one from
                // cars[4..6], since the int Random.Range excludes 4 and 7. Only length-3 trucks
                // call fixPoints.
                if (int.Parse(carAttr[3]) == 2)
                {
                    car.GetComponent<SpriteRenderer>().sprite = cars[Random.Range(1, 4)];
                }
                if (int.Parse(carAttr[3]) == 3)
                {
                    car.GetComponent<SpriteRenderer>().sprite = cars[Random.Range(4, 7)];
                    car.GetComponent<car_puzzle_checker>().fixPoints();

                }

                // The first truck always gets sprite cars[0], overriding any length-based sprite
                // set just above.
                if (carIndex == 0)
                {
                    car.GetComponent<SpriteRenderer>().sprite = cars[0];
                    mainCarCTRL = car.transform;
                }


                // The collider's y size is 1.5 times the length, and the drag code reads it back
                // as selectedLong, so length 2 becomes 3 and length 3 becomes 4.
                car.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f * int.Parse(carAttr[3]), .2f);

                carIndex++;
            }
            // Starts the puzzle clock and locks the start button until the puzzle is solved or 60
            // seconds pass.
            mini4Active = true;
            btn_m4Start.interactable = false;
            txt_M4Time.text = "60";

        }
    }

    //************************************************************Mini2***
    void generateNewColorTarget()
    {
        int r = 0;
        int g = 0;
        int b = 0;
        // Levels start at 0, so the loop always draws at least once.
        while (r + g + b < 4)
        {
            r = Random.Range(0, 4);
            g = Random.Range(0, 4);
            b = Random.Range(0, 4);
        }
        int zeroChannel = Random.Range(0, 3);
        switch (zeroChannel)
        {
            case 0:
                r = 0;
                break;
            case 1:
                g = 0;
                break;
            case 2:
                b = 0;
                break;
        }
        if (r + g + b == 0)
            r = 2;
        txt_HintR.text = r.ToString();
        txt_HintG.text = g.ToString();
        txt_HintB.text = b.ToString();
        targetColor = new Color(r * .25f, g * .25f, b * .25f, 1);
        targetChair.color = targetColor;
    }

    /// <summary>
    /// Restores a fresh colour round: empty mix, white preview, a new target, full pallets and
    /// three hints. The dials go back to 240 degrees, the zero-channel angle used by AddColor.
    /// </summary>
    public void resetMiniColor()
    {
        r = 0;
        g = 0;
        b = 0;
        ActionCount = 0;
        ColorShow.color = new Color(1, 1, 1, 1);
        generateNewColorTarget();
        pallet_r.fillAmount = 1;
        pallet_g.fillAmount = 1;
        pallet_b.fillAmount = 1;
        aqrabe_r.localEulerAngles = new Vector3(0, 0, 240);
        aqrabe_g.localEulerAngles = new Vector3(0, 0, 240);
        aqrabe_b.localEulerAngles = new Vector3(0, 0, 240);
        timer_time = 0;
        txt_ActionTime.text = Fa.faConvert("شروع کنید");
        ur = 0;
        ug = 0;
        ub = 0;

        // Keeps the stored best score in colorRecord so the end-of-round check in Update can
        // compare against it. Seeds 0 when no record exists.
        if (PlayerPrefs.HasKey("mini2_rec"))
        {
            colorRecord = PlayerPrefs.GetInt("mini2_rec");
            txt_Best_color.text = (colorRecord.ToString() + ":" + Fa.faConvert("رکورد"));
        }
        else
        {
            PlayerPrefs.SetInt("mini2_rec", 0);
            txt_Best_color.text = (0 + ":" + Fa.faConvert("رکورد"));
        }

        txt_palletUseR.text = "1";
        txt_palletUseG.text = "1";
        txt_palletUseB.text = "1";


        txt_colorScore.text = "0" + Fa.faConvert("امتیاز:");
        colorScore = 0;
        palletUseR = 1;
        palletUseG = 1;
        palletUseB = 1;
        hintCount = 3;
        txt_HintCount.text = "3";
        colorHintObj.SetActive(false);
        // Clearing the button lock here also covers the case where hideHintColor has not yet
        // re-enabled it.
        hintActivator.GetComponent<Button>().interactable = true;

        notEnoughColor.gameObject.SetActive(false);

    }

    /// <summary>
    /// Starts a colour round. It needs factories[3].uiClass.minigameTime above 25 and 30 coins, and
    /// it uses 25 of that meter. For example, a meter of 60 drops to 35, and colorBar shows 0.35.
    /// </summary>
    public void activateGoButton()
    {
        if (gameCTRL.factories[3].uiClass.minigameTime > 25f)
        {
            if (gameCTRL.resources[0] >= 30)
            {
                gameCTRL.refreshCoin(-30);
                btn_go.GetComponent<Button>().interactable = false;
                coloring = true;
                resetMiniColor();
                showTarget = 1;
                gameCTRL.factories[3].uiClass.minigameTime -= 25f;
                notEnoughColor.gameObject.SetActive(false);
                colorBar.fillAmount = gameCTRL.factories[3].uiClass.minigameTime / 100f;
            }
            else
            {
                gameCTRL.hamCTRL.playSFX(1);
            }
        }
        else
        {
            // A meter of 25 or less shows the not-enough warning. The coin check is never reached
            // in that case.
            notEnoughColor.gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Handles every colour-game button by a string code: "back", "r", "g", "b", "h" and "reset".
    /// Only "back" works while no round is running.
    /// </summary>
    public void AddColor(string cl)
    {
        // "back" resets the round, stops colouring and switches the camera to minigame 2. It then
        // falls through to the coloring check below, which returns.
        if (cl == "back")
        {
            resetMiniColor();
            coloring = false;
            showTarget = 1;
            targetChair.fillAmount = 0f;
            btn_go.GetComponent<Button>().interactable  = true;
            camCTRL.switchMiniGame(2);
        }
        if (!coloring)
            return;

        if (cl == "r" || cl == "g" || cl == "b")
        {

            if (cl == "r")
            {
                // The channel cycles 0, 0.25, 0.5, 0.75, 1 and then back to 0 on the fifth press.
                // A channel can overshoot and wrap but never decrease.
                r = r + .25f;
                r = r > 1 ? 0 : r;

                // Each press adds 0.1 to the paint-use meter. When the meter reaches 1 it restarts
                // and palletUseR goes up. The pallet image shows what remains, 1 - ur.
                ur = ur + 0.1f;
                if (ur >= 1)
                {
                    ur = 0;
                    palletUseR++;
                    txt_palletUseR.text = palletUseR.ToString();
                    Debug.Log(palletUseR);
                }
                // Dial angle is 240 - 290*r: 240 degrees at 0, 95 at 0.5 and -50 at 1.
                aqrabe_r.localEulerAngles = new Vector3(0, 0, 240 + (r * -290));
                pallet_r.fillAmount = 1 - ur;
            }
            if (cl == "g")
            {
                g = g + .25f;
                g = g > 1 ? 0 : g;
                ug = ug + 0.1f;
                if (ug >= 1)
                {
                    ug = 0;
                    palletUseG++;
                    txt_palletUseG.text = palletUseG.ToString();

                }
                aqrabe_g.localEulerAngles = new Vector3(0, 0, 240 + (g * -290));
                pallet_g.fillAmount = 1 - ug;
            }
            if (cl == "b")
            {
                b = b + .25f;
                b = b > 1 ? 0 : b;
                ub = ub + 0.1f;
                if (ub >= 1)
                {
                    ub = 0;
                    palletUseB++;
                    txt_palletUseB.text = palletUseB.ToString();
                }
                aqrabe_b.localEulerAngles = new Vector3(0, 0, 240 + (b * -290));
                pallet_b.fillAmount = 1 - ub;
            }
            // ActionCount counts every channel press and is cleared only by resetMiniColor.
            ActionCount++;
            mixedColor = new Color(r, g, b, 1);
            ColorShow.color = mixedColor;
            // The mix and the target are both built from multiples of 0.25, so a matching press
            // sequence compares equal. A match scores one point and sets showTarget to 3, and
            // Update then slides the target out and picks a new one.
            if (mixedColor == targetColor && coloring)
            {
                Debug.Log("Done");
                colorScore++;
                txt_colorScore.text = colorScore.ToString() + Fa.faConvert("امتیاز:");
                showTarget = 3;
            }
        }
        // A hint can be used only while none is showing and some remain. The coroutine hides it
        // and later re-enables the button.
        if (cl == "h" && !colorHintObj.activeSelf && hintCount>0)
        {
            hintCount--;
            colorHintObj.SetActive(true);
            txt_HintCount.text = hintCount.ToString();
            StartCoroutine(hideHintColor());

        }
        // "reset" clears only the mix and the dials. Pallet use, ActionCount and the score stay as
        // they are.
        if (cl == "reset")
        {
            aqrabe_r.localEulerAngles = new Vector3(0, 0, 240);
            aqrabe_g.localEulerAngles = new Vector3(0, 0, 240);
            aqrabe_b.localEulerAngles = new Vector3(0, 0, 240);
            r = 0;
            g = 0;
            b = 0;
            mixedColor = new Color(1, 1, 1, 1);
            ColorShow.color = mixedColor;
        }
    }

    /// <summary>
    /// Locks the hint button for 15 seconds in total. The hint stays visible for the first 5.
    /// </summary>
    IEnumerator hideHintColor()
    {
        hintActivator.GetComponent<Button>().interactable = false;
        yield return new WaitForSeconds(5);
        colorHintObj.SetActive(false);
        yield return new WaitForSeconds(10);
        hintActivator.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Puts the workshop in its idle state for a fresh round: clears timers, gauges and counters
    /// for workers 0 to 3, destroys spawned products and hides harvest buttons. M2Start calls it
    /// first.
    /// </summary>
    public void resetWorkers()
    {
        btn_M2Start.SetActive(true);
        timer_time = 0;
        mini2Active = false;
        txt_M2Time.text = Fa.faConvert("پایان");
        txt_M2Time.text = "0";
        txt_M2rec.text = "0";
        txt_M2count.text = "0";
        tvDim.SetActive(true);
        M2TimeGage.fillAmount = 0;
        M2IconGage.fillAmount = 0;
        M2_product = 0;
        M2_productPercent = 0;
            
            
        // The null check skips empty slots and products already destroyed by a harvest.
        foreach (GameObject pr in product_list)
        {
            if (pr)
            {
                Destroy(pr);
            }
        }

        workProgress[0] = 0;
        workProgress[1] = 0;
        workProgress[2] = 0;
        workProgress[3] = 0;

        productCount[0] = 0;
        productCount[1] = 0;
        productCount[2] = 0;
        productCount[3] = 0;

        foreach (Animator anm in Anim_wokers)
        {
            anm.SetInteger("workState",0);
            anm.speed = 1;
        }

        foreach (Image gage in workerGages)
        {
            gage.fillAmount = 0;
        }
        foreach(GameObject hrv in btn_harvest)
        {
            hrv.SetActive(false);
        }
        // Reloads the stored record so a round started later compares against the latest saved
        // value.
        if (PlayerPrefs.HasKey("mini3_rec"))
        {
            M2_product_record = PlayerPrefs.GetInt("mini3_rec");
            txt_M2rec.text = M2_product_record.ToString();
        }
        else
        {
            PlayerPrefs.SetInt("mini3_rec", 0);
            txt_M2rec.text = "0";
        }

        camCTRL.audioPlayerFactory.clip = factoryMusic;
        camCTRL.audioPlayerFactory.Play();
    }

    /// <summary>
    /// Applies one tap to a side. "right" drives workers 2 and 3, and any other value drives
    /// workers 0 and 1. Taps are ignored while timer_time is 0, which holds until Update's first
    /// tick of a round and again after the round ends.
    /// </summary>
    public void Mini2Buttons(string side)
    {
        if (timer_time > 0f)
        {
            if (side == "right")
            {
                // Setting workState to 0 before 3 lets the animator receive a change for every
                // tap.
                Anim_wokers[2].SetInteger("workState", 0);
                Anim_wokers[3].SetInteger("workState", 0);
                Anim_rightHand.SetBool("punch", true);
                // A worker with 10 products takes no progress until harvested. Its gauge stays red
                // and full.
                if (productCount[2] < 10)
                {
                    // Progress above 100 is dropped, not carried over. With workerXp 30 the taps
                    // give 30, 60, 90 and then 120, which resets to 0 and spawns a product on the
                    // fourth tap.
                    workProgress[2] += workerXp[2];
                    if (workProgress[2] >= 100)
                    {
                        workProgress[2] = 0;
                        productCount[2]++;
                        M2creatProduct(2);
                    }
                    workerGages[2].fillAmount = workProgress[2] / 100f;
                    workerGages[2].color = Color.white;
                    Anim_wokers[2].SetInteger("workState", 3);
                    if (productCount[2] == 10)
                    {
                        workerGages[2].color = Color.red;
                        workerGages[2].fillAmount = 1;
                    }
                }
                if (productCount[3] < 10)
                {
                    workProgress[3] += workerXp[3];
                    if (workProgress[3] >= 100)
                    {
                        workProgress[3] = 0;
                        productCount[3]++;
                        M2creatProduct(3);
                    }
                    workerGages[3].fillAmount = workProgress[3] / 100f;
                    workerGages[3].color = Color.white;
                    Anim_wokers[3].SetInteger("workState", 3);
                    if (productCount[3] == 10)
                    {
                        workerGages[3].color = Color.red;
                        workerGages[3].fillAmount = 1;
                    }
                }
                // Raises this side's tap meter. Update decays it and uses it for the face and
                // animation speed.
                rightTouch++;
            }
            else
            {
                Anim_wokers[0].SetInteger("workState", 0);
                Anim_wokers[1].SetInteger("workState", 0);
                Anim_leftHand.SetBool("punch", true);
                if (productCount[0] < 10)
                {
                    workProgress[0] += workerXp[0];
                    if (workProgress[0] >= 100)
                    {
                        workProgress[0] = 0;
                        productCount[0]++;
                        M2creatProduct(0);
                    }
                    workerGages[0].fillAmount = workProgress[0] / 100f;
                    workerGages[0].color = Color.white;
                    Anim_wokers[0].SetInteger("workState", 3);
                    if (productCount[0] == 10)
                    {
                        workerGages[0].color = Color.red;
                        workerGages[0].fillAmount = 1;
                    }
                }
                if (productCount[1] < 10)
                {
                    workProgress[1] += workerXp[1];
                    if (workProgress[1] >= 100)
                    {
                        workProgress[1] = 0;
                        productCount[1]++;
                        M2creatProduct(1);
                    }
                    workerGages[1].fillAmount = workProgress[1] / 100f;
                    workerGages[1].color = Color.white;
                    Anim_wokers[1].SetInteger("workState", 3);
                    if (productCount[1] == 10)
                    {
                        workerGages[1].color = Color.red;
                        workerGages[1].fillAmount = 1;
                    }
                }
                leftTouch++;
            }
            // The punch flag is cleared after 0.01 seconds so the next tap can raise it again.
            StartCoroutine(freePunch());
        }
    }

    /// <summary>
    /// Clones worker index's template product under the same parent and stacks it 7*count - 1 units
    /// above the template: 6 for the first product and 69 for the tenth.
    /// </summary>
    void M2creatProduct(int index)
    {
        GameObject newProduct = Instantiate(product[index].gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        newProduct.GetComponent<Image>().enabled = true;
        newProduct.transform.SetParent(product[index].transform.parent);
        newProduct.GetComponent<RectTransform>().localScale = product[index].localScale;
        newProduct.GetComponent<RectTransform>().localEulerAngles = product[index].localEulerAngles;
        newProduct.GetComponent<RectTransform>().localPosition = (product[index].localPosition) + new Vector3(0, ((7*productCount[index])-1), 0);

        // Slot = index*10 + count - 1, so worker 2's third product goes to slot 22. M2getProduct
        // relies on this range when it destroys the slots.
        product_list[productCount[index] + (index * 10) - 1] = newProduct;
        // The tenth product stops the worker and shows its harvest button.
        if (productCount[index] == 10)
        {
            workerGages[index].color = Color.red;
            workerGages[index].fillAmount = 1;
            Anim_wokers[index].SetInteger("workState",0);
            Anim_wokers[index].speed = 1;
            btn_harvest[index].SetActive(true);
        }
        else
        {
            Anim_wokers[index].SetInteger("workState", 3);
            workerGages[index].color = Color.green;
            btn_harvest[index].SetActive(false);
        }
    }

    /// <summary>
    /// Harvests a full worker: destroys its ten slots, clears its count and adds a quarter product.
    /// For example, the fourth harvest pushes the gauge to 1, adds one M2_product and restarts the
    /// gauge at 0. The gauge and button are cleared even when the worker was not full.
    /// </summary>
    public void M2getProduct(int index)
    {
        if (productCount[index] >= 10)
        {
            for (int i = index * 10; i < (index * 10) + 10; i++)
            {
                Destroy(product_list[i]);
            }
            productCount[index] = 0;
            M2_productPercent = M2_productPercent + 0.25f;
            camCTRL.hamCTRL.playSFX(0);
            M2IconGage.fillAmount = M2_productPercent;
            if (M2_productPercent >= 1)
            {
                M2_product++;
                M2IconGage.fillAmount = M2_productPercent;
                txt_M2count.text = M2_product.ToString();
                M2_productPercent = 0;
            }
        }
        workerGages[index].color = Color.white;
        workerGages[index].fillAmount = 0;
        btn_harvest[index].SetActive(false);
    }

    IEnumerator freePunch()
    {
        yield return new WaitForSeconds(.01f);
        Anim_rightHand.SetBool("punch", false);
        Anim_leftHand.SetBool("punch", false);
    }

    /// <summary>
    /// Closes the round-result panel and restores factory music.
    /// </summary>
    public void goneUI()
    {
        uiM2Done.SetActive(false);
        camCTRL.audioPlayerFactory.clip = factoryMusic;
        camCTRL.audioPlayerFactory.Play();
    }

    // Update is called once per frame
    void Update()
    {
        //************************حوضچه تولید********
        if (minigameIndex == 2 && mini2Active)
        {
            // A round lasts 60 seconds. The label counts down from 60 and the gauge fills from 0
            // to 1.
            timer_time += Time.deltaTime;
            txt_M2Time.text = (60 - timer_time).ToString("F1");
            M2TimeGage.fillAmount = timer_time / 60f;
            // End of round. Chairs and coins each equal M2_product. Beating the record adds
            // M2_product more chairs and 5 coins per product. For example, 3 products against a
            // record of 2 give 6 chairs, 3 + 15 = 18 coins and 2 XP.
            if (timer_time > 60f)
            {
                tvDim.SetActive(true);
                int chairReward = 0;
                int coinReward = 0;
                foreach (GameObject hrv in btn_harvest)
                {
                    hrv.SetActive(false);
                }
                M2TimeGage.fillAmount = 1f;
                btn_M2Start.SetActive(true);
                mini2Active = false;
                txt_M2Time.text = Fa.faConvert("پایان");
                chairReward += M2_product;
                coinReward += M2_product;
                //--------
                if(M2_product > M2_product_record)
                {
                    chairReward += M2_product;
                    coinReward += M2_product * 5;
                    txt_M2rec.text = M2_product.ToString();
                    PlayerPrefs.SetInt("mini3_rec", M2_product);
                    txt_M2Time.text = Fa.faConvert("رکورد جدید");
                    gameCTRL.hamCTRL.addXP(2);
                }
               
                //---------

                foreach (Animator anm in Anim_wokers)
                {
                    anm.SetInteger("workState", 0);
                    anm.speed = 1;
                }
                // Chairs go into resources[3] on camCTRL's gameCTRL reference, and the production
                // display for resource 2 is refreshed.
                camCTRL.gameCTRL.resources[3] += chairReward;
                gameCTRL.refreshCoin(coinReward);
                camCTRL.hamCTRL.refreshProductionResource(2);
                txt_M2coinReward.text = coinReward.ToString();
                uiM2Done.SetActive(true);
                txt_M2chairReward.text = chairReward.ToString();      
                foreach (GameObject pr in product_list)
                {
                    if (pr != null)
                    {
                        Destroy(pr);
                    }
                }

                M2_product = 0;
                M2_productPercent = 0;
                // Clearing timer_time also makes Mini2Buttons ignore taps until the next round
                // starts.
                timer_time = 0f;
            }

            // Both tap meters lose 0.8 per second and are clamped, so 10 rapid taps decay back to
            // 0 in about 12.5 seconds.
            leftTouch -= 0.8f * Time.deltaTime;
            rightTouch -= 0.8f * Time.deltaTime;
            leftTouch = Mathf.Clamp(leftTouch, 0f, 10f);
            rightTouch = Mathf.Clamp(rightTouch, 0f, 10f);


            face_angry.SetActive(false);
            face_happy.SetActive(false);
            face_sad.SetActive(false);

            // The face follows the balance of the two meters. A total of 4 or less is sad. Above
            // that, a difference over 6 is angry, over 3 is sad, and otherwise happy. Left 5 and
            // right 1 give a total of 6 and a difference of 4, so sad.
            float deltaTouch = Mathf.Abs(leftTouch - rightTouch);

            if (leftTouch + rightTouch > 4f)
            {
                if (deltaTouch > 6f)
                {
                    face_angry.SetActive(true);
                }
                else
                    if ((deltaTouch > 3f) && (deltaTouch <= 6f))
                {
                    face_sad.SetActive(true);
                }
                else
                {
                    face_happy.SetActive(true);
                }
            }
            else
            {
                face_sad.SetActive(true);
            }



            // A meter above 4 doubles the speed of workers that are not full, and a meter strictly
            // between 2 and 4 halves it. Anything else, including exactly 4, sets workState to 0
            // and leaves the speed unchanged.
            if (leftTouch > 4f)
            {
                if (productCount[0] != 10)
                {
                    Anim_wokers[0].speed = 2f;
                }
                if (productCount[1] != 10)
                {
                    Anim_wokers[1].speed = 2f;
                }

            }
            else
                if ((leftTouch > 2f) && (leftTouch < 4f))
            {
                Anim_wokers[0].speed = 1f / 2f;
                Anim_wokers[1].speed = 1f / 2f;
            }
            else
            {
                Anim_wokers[0].SetInteger("workState", 0);
                Anim_wokers[1].SetInteger("workState", 0);

            }
            if (rightTouch > 4f)
            {
                if (productCount[2] != 10)
                {
                    Anim_wokers[2].speed = 2f;
                }
                if (productCount[3] != 10)
                {
                    Anim_wokers[3].speed = 2f;
                }
            }
            else
                if ((rightTouch > 2f) && (rightTouch < 4f))
            {
                Anim_wokers[2].speed = 1f / 2f;
                Anim_wokers[3].speed = 1f / 2f;

            }
            else
            {
                Anim_wokers[2].SetInteger("workState", 0);
                Anim_wokers[3].SetInteger("workState", 0);
            }
        }
        //------------------پازل ماشین-----------------


        if (minigameIndex == 4)
        {
            
            if(mini4Active)
            {
                // The puzzle clock counts up, and a lower finish time is better. After 60 seconds
                // the round just stops, with no reward.
                timer_time += Time.deltaTime;
                txt_M4Time.text = (timer_time).ToString("F1");
                if (timer_time > 60f)
                {
                    btn_m4Start.interactable  = true;
                    mini4Active = false;
                }
                // Uses the single touch position when there is exactly one touch, and the mouse
                // position otherwise. Press state itself is read from mouse button 0.
                if (Input.touchCount == 1)
                {
                    inputPoss = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f);
                }
                else
                {
                    inputPoss = Input.mousePosition;
                }

                if (Input.GetMouseButton(0))
                {
                    if (!bInTouch)
                    {
                        bInTouch = true;
                        Dragged = false;
                        mousePosOld = inputPoss;
                        mousePosLast = inputPoss;
                    }
                    else
                    {
                        if (Vector3.Distance(inputPoss, mousePosLast) > 0.01f || Input.touchCount == 1)
                        {
                            if (!Dragged)
                            {
                                Dragged = true;
                            }
                        }
                    }

                }
                else
                {
                    // Releasing the button drops the held truck and is the only moment a win is
                    // checked. The main truck wins when its local x reaches 5.
                    Dragged = false;
                    bInTouch = false;

                    if (selectedCar)
                    {
                        selectedCar.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
                        selectedCar = null;
                        selectCarAble = true;

                        if(mainCarCTRL != null)
                        {
                            if (mainCarCTRL.localPosition.x >= 5)
                            {
                                // The best time is the lowest. A new best pays 60 coins and 4 XP,
                                // a slower solve pays 40 coins and 1 XP, and the first solve with
                                // no stored time pays 40 coins and 3 XP and saves the time.
                                if (PlayerPrefs.HasKey("mini8_rec"))
                                {
                                    float record = PlayerPrefs.GetFloat("mini8_rec");
                                    if (timer_time < record)
                                    {
                                        PlayerPrefs.SetFloat("mini8_rec", timer_time);
                                        txt_M4rec.text = timer_time.ToString("F1");
                                        txt_M4rec.color = Color.red;
                                        btn_m4Start.interactable  = true;
                                        gameCTRL.refreshCoin(60);
                                        gameCTRL.hamCTRL.addXP(4);
                                        gameCTRL.hamCTRL.playSFX(3);
                                    }
                                    else
                                    {
                                        gameCTRL.refreshCoin(40);
                                        gameCTRL.hamCTRL.addXP(1);
                                        gameCTRL.hamCTRL.playSFX(3);
                                        btn_m4Start.interactable  = true;
                                    }
                                }
                                else
                                {
                                    PlayerPrefs.SetFloat("mini8_rec", timer_time);
                                    txt_M4rec.text = timer_time.ToString("F1");
                                    btn_m4Start.interactable  = true;
                                    gameCTRL.refreshCoin(40);
                                    txt_M4rec.color = Color.red;
                                    gameCTRL.hamCTRL.addXP(3);
                                    gameCTRL.hamCTRL.playSFX(3);
                                }
                                mini4Active = false;
                            }
                        }
                    }
                }

                // The raycast uses Input.mousePosition, not inputPoss. A truck is grabbed only
                // when the ray hits a "mini4Slots" collider and no truck is held.
                if (Dragged)
                {
                    Ray ray = Cam3.ScreenPointToRay(Input.mousePosition);
                    RaycastHit raycasthit;
                    if (Physics.Raycast(ray, out raycasthit) && raycasthit.collider.gameObject.CompareTag("mini4Slots") && selectCarAble)
                    {
                        selectCarAble = false;
                        mousePosOld = new Vector2(ray.origin.x, ray.origin.z);
                        selectedCar = raycasthit.collider.gameObject.transform;
                        // Stores the offset from the ray to the truck's world x/z so the truck
                        // keeps its grip point during the drag.
                        deltaTouch = new Vector2(selectedCar.transform.position.x - ray.origin.x, selectedCar.transform.position.z - ray.origin.z);
                        selectedCarChecker = selectedCar.GetComponent<car_puzzle_checker>();
                        selectedCar.GetComponent<SpriteRenderer>().color = Color.yellow;
                        selectedLong = (int)selectedCar.GetComponent<BoxCollider>().size.y;
                        // Trucks whose world y rotation reads above 0 slide along x (selectedVer
                        // 0). All others slide along z.
                        if (selectedCar.eulerAngles.y > 0)
                            selectedVer = 0;
                        else
                            selectedVer = 1;
                    }

                    if (selectedCar)
                    {
                        deltax = ray.origin.x - mousePosOld.x;
                        deltay = ray.origin.z - mousePosOld.y;
                        // Limits come from selectedLong/1.5*0.5. selectedLong 3 gives a range of 1
                        // to 5, and 4 gives about 1.33 to 4.67.
                        carlimitMin = new Vector2((selectedLong / 1.5f) * .5f, (selectedLong / 1.5f) * .5f);
                        carlimitMax = new Vector2(6 - ((selectedLong / 1.5f) * .5f), 6 - ((selectedLong / 1.5f) * .5f));

                        // A jump over 1 unit on either axis since the last accepted frame leaves
                        // Update early without updating mousePosOld. The drag then stays paused
                        // until the pointer comes back within 1 unit of that point.
                        if (Mathf.Abs(mousePosOld.x - ray.origin.x) > 1 || Mathf.Abs(mousePosOld.y - ray.origin.z) > 1)
                        {
                            Debug.Log("yavash" + Mathf.Abs(mousePosOld.x - ray.origin.x).ToString());
                            return;
                        }

                        // A very small x change also returns early, keeping the old reference
                        // point so slow motion builds up across frames.
                        if (selectedVer == 0)
                        {
                            if (Mathf.Abs(deltax) < 0.01)
                            {
                                return; // Nothing to do!
                            }

                            // Asks the truck's checker whether the forward ("f") or backward ("b")
                            // side is free. A blocked side drops this frame's move.
                            if (deltax > 0.01f)
                            {
                                if (!selectedCarChecker.checkfree("f"))
                                    return;
                            }
                            else if (deltax < -0.01f)
                            {
                                if (!selectedCarChecker.checkfree("b"))
                                    return;
                            }

                            // Moves the truck to the ray x plus the grip offset plus a fixed 18.8
                            // shift. It then snaps: selectedLong 3 rounds to a whole number (2.4
                            // becomes 2), and 4 rounds and adds 0.5 (2.4 becomes 2.5). Both match
                            // the centres set in CompileLevels.
                            selectedCar.localPosition = new Vector3(18.8f + ray.origin.x + deltaTouch.x, 0.55f, selectedCar.localPosition.z);
                            if (selectedLong == 3)
                                selectedCar.localPosition = new Vector3(Mathf.Round(selectedCar.localPosition.x), 0.55f, selectedCar.localPosition.z);
                            if (selectedLong == 4)
                                selectedCar.localPosition = new Vector3(Mathf.Round(selectedCar.localPosition.x) + .5f, 0.55f, selectedCar.localPosition.z);


                            // Clamping after snapping keeps the truck on the board even when the
                            // snapped value lands past an edge.
                            selectedCar.localPosition = new Vector3(Mathf.Clamp(selectedCar.localPosition.x, carlimitMin.x, carlimitMax.x), 0.55f, selectedCar.localPosition.z);
                        }
                        if (selectedVer == 1)
                        {
                            // The z-axis version of the same steps, using a 19.83 shift and
                            // carlimit's y range.
                            if (Mathf.Abs(deltay) <= 0.001f)
                            {
                                return; // Nothing to do!
                            }

                            if (deltay > 0)
                            {
                                if (!selectedCarChecker.checkfree("f"))
                                    return;
                            }
                            else if (deltay < 0)
                            {
                                if (!selectedCarChecker.checkfree("b"))
                                    return;
                            }


                            selectedCar.localPosition = new Vector3(selectedCar.localPosition.x, 0.55f, 19.83f + ray.origin.z + deltaTouch.y);
                            if (selectedLong == 3)
                                selectedCar.localPosition = new Vector3(selectedCar.localPosition.x, 0.55f, Mathf.Round(selectedCar.localPosition.z));
                            if (selectedLong == 4)
                                selectedCar.localPosition = new Vector3(selectedCar.localPosition.x, 0.55f, Mathf.Round(selectedCar.localPosition.z) + .5f);
                            selectedCar.localPosition = new Vector3(selectedCar.localPosition.x, selectedCar.localPosition.y, Mathf.Clamp(selectedCar.localPosition.z, carlimitMin.y, carlimitMax.y));
                        }
                    }

                    // Stores this frame's ray origin as the reference for the next frame's delta
                    // and jump check.
                    mousePosOld = new Vector2(ray.origin.x, ray.origin.z);
                }
            }
        }

        //************************ مصرف کننده رنگ **************
        if (minigameIndex == 3)
        {
            // The colour screen always shows the shared factory meter as a fraction of 100,
            // whether or not a round is running.
            colorBar.fillAmount = gameCTRL.factories[3].uiClass.minigameTime / 100f;
        }
        if (coloring && minigameIndex == 3)
        {
            

            timer_time += Time.deltaTime;
            txt_ActionTime.text  = (60 - timer_time).ToString("F1");

            // End of the colour round. Each point gives 1 unit of resources[4] and 5 coins.
            // Beating the stored record pays the same again and adds 2 XP, so a score of 4 against
            // a record of 2 gives 8 units and 40 coins.
            if (timer_time > 60f)
            {
                coloring = false;
                btn_go.GetComponent<Button>().interactable = true;
                txt_ActionTime.text = Fa.faConvert("پایان");
                gameCTRL.resources[4] += colorScore;
                gameCTRL.refreshCoin(colorScore * 5);
                camCTRL.hamCTRL.refreshProductionResource(3);
                targetChair.fillAmount = 1;
                if(targetChair.fillAmount <= 0)
                {
                    rail.localPosition = new Vector3(-1328, -235, 11);
                }
                if (colorScore > colorRecord)
                {
                    PlayerPrefs.SetInt("mini2_rec", colorScore);
                    txt_Best_color.text = (Fa.faConvert("رکورد جدید"));
                    gameCTRL.refreshCoin(colorScore*5);
                    gameCTRL.hamCTRL.addXP(2);
                    camCTRL.gameCTRL.resources[4] += colorScore;
                    camCTRL.hamCTRL.refreshProductionResource(3);
                }
            }

            // Slide-in: fill rises by 2.2 per second, about 0.45 seconds to full. The rail's x
            // follows -328 - fill*1000, moving from -328 to -1328.
            if (showTarget == 1)
            {
                targetChair.fillAmount += 2.2f * Time.deltaTime;
                if (targetChair.fillAmount >= 1)
                {
                    showTarget = 2;
                }
                rail.localPosition = new Vector3(-328 - (targetChair.fillAmount * 1000), -235, 11);
            }
            // Slide-out after a match. Once the fill reaches 0, a new target is drawn, the mix is
            // cleared, and a random sprite from furnitures[0..3] is used for both the target and
            // the preview. furnitures needs at least four entries.
            if (showTarget == 3)
            {
                targetChair.fillAmount -= 2.2f * Time.deltaTime;
                if (targetChair.fillAmount <= 0)
                {
                    generateNewColorTarget();
                    AddColor("reset");
                    showTarget = 1;
                    rail.localPosition = new Vector3(-328 - (targetChair.fillAmount * 1000), -235, 11);
                    targetChair.sprite = furnitures[Random.Range(0,4)];
                    ColorShow.sprite = targetChair.sprite;
                }
            }
        }

        //*********************** مینی گیم ریل*********************

        if (minigameIndex == 1 && Active)
        {
            Vector3 pos;

            // The offset is scaled more for touch than for mouse before the ray is built.
            if (Input.touchCount == 1)
            {
                pos = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0f) + Offset * 4.1f;
            }
            else
            {
                pos = Input.mousePosition+Offset*1.5f;
            }

                if (Input.GetMouseButton(0))
                {
                    // Presses over a UI element end this frame's Update, so the game ignores
                    // button taps.
                    if (EventSystem.current.IsPointerOverGameObject())
                    {
                        return;
                    }

                    if (!bInTouch)
                    {
                        bInTouch = true;
                        Dragged = false;
                        mousePosOld = pos;
                        mousePosLast = pos;
                    }
                    else
                    {
                        // While the press moves, or any single touch is down, the particles play
                        // and the drag starts.
                        if (Vector3.Distance(pos, mousePosLast) > 0.01f || Input.touchCount == 1)
                        {
                            particle.Play();

                            if (!Dragged)
                            {
                                Dragged = true;
                            }
                        }
                    }


                }
                else
                {
                    Dragged = false;
                    bInTouch = false;
                    particle.Stop();
                }

                if (Dragged)
                {
                    // The run timer advances only on dragged frames, so pausing the drag also
                    // pauses the clock.
                    if (minigameStart && !minigameEnd)
                    {
                        timer_time += Time.deltaTime;
                        txt_time.text = Fa.faConvert("ثانیه ") + " " + timer_time.ToString("F1");
                    }

                    
                    Ray ray = Cam.ScreenPointToRay(pos);
                    RaycastHit raycasthit;
                    if (Physics.Raycast(ray, out raycasthit))
                    {
                        // Places the cursor just above the hit point and spins tiq 2 degrees per
                        // frame while it is on a surface.
                        cursor.position = raycasthit.point + new Vector3(0, 0.04f, 0);
                        tiq.Rotate(new Vector3(0f, 0f, 2f));
                        particle.Play();
                        GameObject obj = raycasthit.collider.gameObject;

                    // During a run, any hit on a layer other than 8 fills the bar. Reaching 0.99
                    // ends the run and stops the saw sound.
                    if (minigameStart && obj.layer != 8)
                    {
                        FaultBarValue += Time.deltaTime * 0.5f;
                        FaultBarValue = Mathf.Clamp(FaultBarValue, 0f, 1f);
                        if (FaultBarValue >= 0.99 && !minigameEnd)
                        {
                            minigameStart = false;
                            txt_time.text = Fa.faConvert("دوباره تلاش کنید");
                            minigameEnd = true;
                            sawPlayer.Stop();

                        }
                        FaultBar.fillAmount = FaultBarValue;
                    }
                    else
                    {
                        // A rail counts as traced only when the hit lands within 0.1 of its
                        // centre. It is recoloured and untagged so it is counted once.
                        if (obj.tag == "miniGameRail" && minigameStart)
                        {
                            if (Vector3.Distance(obj.transform.position, raycasthit.point) < .1f)
                            {
                                obj.GetComponent<Renderer>().material.SetColor("_Color", colorActive);
                                obj.tag = "Untagged";
                            }
                        }
                        // Touching the starter with at least 5 coins restores all rails, clears
                        // the timer and the bar, charges 5 coins and starts the saw sound. A run
                        // already started ignores the starter.
                        if (obj.tag == "miniGameStarter" && !minigameStart && gameCTRL.resources[0] >= 5)
                        {
                            foreach (minigame1Rail rl in rails)
                            {
                                rl.GetComponent<Renderer>().material.SetColor("_Color", colorDefault);
                                rl.tag = "miniGameRail";
                            }

                            minigameEnd = false;
                            minigameStart = true;
                            timer_time = 0f;
                            FaultBarValue = 0f;
                            FaultBar.fillAmount = 0f;
                            gameCTRL.refreshCoin(-5);
                            gameCTRL.hamCTRL.player.PlayOneShot(gameCTRL.hamCTRL.sfx[3]);

                            sawPlayer.Play();

                        }

                        // Reaching the finisher ends the run. It succeeds only if no rail is still
                        // tagged, and the time is compared with "mini1_rec".
                        if (obj.tag == "miniGameFinisher" && !minigameEnd)
                        {
                            minigameEnd = true;
                            minigameStart = false;
                            bestTime = timer_time;
                            sawPlayer.Stop();
                            bool railLeft = false;
                            foreach (minigame1Rail rl in rails)
                            {
                                if (rl.gameObject.tag == "miniGameRail")
                                {
                                    railLeft = true;
                                }
                            }

                            if (!railLeft)
                            {
                                // A new best pays 40 units of resources[1], 20 coins and 2 XP and
                                // saves the time. A slower success pays 20 units, 10 coins and 1
                                // XP.
                                if (bestTime < PlayerPrefs.GetFloat("mini1_rec"))
                                {
                                    txt_time.text = bestTime.ToString("F1") + Fa.faConvert("رکورد جدید");
                                PlayerPrefs.SetFloat("mini1_rec", bestTime);
                                 txt_record.text = Fa.faConvert("ثانیه ") + bestTime.ToString("F1");
                                    gameCTRL.resources[1] += 40;
                                    gameCTRL.refreshCoin(20);
                                    gameCTRL.hamCTRL.addXP(2);
                                    camCTRL.hamCTRL.refreshProductionResource(1);
                                    gameCTRL.hamCTRL.player.PlayOneShot(gameCTRL.hamCTRL.sfx[3]);
                                }
                                else
                                {
                                    txt_time.text = bestTime.ToString("F1") + " = " + Fa.faConvert("موفق شدید.زمان");
                                    gameCTRL.resources[1] += 20;
                                    gameCTRL.refreshCoin(10);
                                    gameCTRL.hamCTRL.addXP(1);
                                    camCTRL.hamCTRL.refreshProductionResource(1);
                                    gameCTRL.hamCTRL.player.PlayOneShot(gameCTRL.hamCTRL.sfx[3]);
                                }
                            }
                            else
                            {
                                txt_time.text = Fa.faConvert("موفق نشدید!");
                            }
                        }
                    }

                    }
                    else
                    {
                        // When the ray hits nothing, the cursor is parked at its start point and
                        // the run is abandoned with the timer cleared.
                        cursor.position = new Vector3(-3f, .95f, -0.2f);
                        particle.Stop();
                        minigameStart = false;
                        minigameEnd = true;
                        timer_time = 0f;
                    }
                }
        }

    }

    /// <summary>
    /// Returns the rail game to its pre-run state: rails untagged-to-traceable and
    /// default-coloured, timer and bar cleared, cursor parked, and the start prompt shown with its
    /// 5-coin cost.
    /// </summary>
    public void reset()
    {
        foreach (minigame1Rail rl in rails)
        {
            rl.GetComponent<Renderer>().material.SetColor("_Color", colorDefault);
            rl.tag = "miniGameRail";
        }

        particle.Stop();
		minigameStart = false;
		minigameEnd = false;
		timer_time = 0f;
        //stop timer
        cursor.localPosition = new Vector3(-3f, .95f, -0.2f);
		FaultBar.fillAmount = 0f;
		FaultBarValue = 0f;

        txt_time.text = "(" + Fa.faConvert("سکه") + "5)" + Fa.faConvert("برو به شروع");
    }

}
