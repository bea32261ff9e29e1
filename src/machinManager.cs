/*
 * Runs one production workshop. Each frame, Update has the nested _uiClass count durationToEnd
 * down and format the remaining time. When that reaches zero with workers assigned,
 * showFinishProduction raises a pick-up prompt, or lights the city button when the camera shows
 * another view. pickProduct then pays coins and XP, levels up workers and the workshop, adds
 * output to gameCTRL.resources and asks the next workshop to recheck its inputs. It restarts the
 * cycle only when 20 of each input resource can be taken. Rush and fire events, worker
 * reassignment and resource refills all change the shared durationToEnd and stop values.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class machinManager : MonoBehaviour {
    public gameManager gameCTRL;
    public bool showTime;
    /// <summary>
    /// Its integer value is used as the machinID filter for work points, as the base of resource
    /// indices and as the index into gameCTRL.factories.
    /// </summary>
    public enumClass.workingEnum thisworkshop;
    public Sprite pickerIcon;
    public Sprite resourceIcon;
    public Sprite resource2Icon;
    public Text txt_productCount;
    public Text txt_pickCount;
    /// <summary>
    /// Rewritten every unlocked frame by Update from uiClass.calcTimeLeft, so it holds either
    /// "m:ss" or one of the errorMessage strings.
    /// </summary>
    public string timeLeft;
    public GameObject autoFireOffObj;
    public factoryPupUp factoryShower;
    /// <summary>
    /// The subset of gameCTRL.totalworkPoints whose machinID matches this workshop, in the global
    /// list's order. Each point's index is its position here.
    /// </summary>
    public List<workingPoint> machinWorkPoints;
    public _uiClass uiClass;
    /// <summary>
    /// When set, Update raises uiClass.minigameTime slowly up to 100.
    /// </summary>
    public bool haveMini;

    // Use this for initialization
    void Start () {
        // Takes this workshop's points from the global list and numbers them 0..n-1. FindworkPoint
        // relies on index matching list position.
        machinWorkPoints = gameCTRL.totalworkPoints.Where(x => x.machinID == (int)thisworkshop).ToList();
        for (int i=0; i < machinWorkPoints.Count; i++)
        {
            machinWorkPoints[i].index = i;
        }
    }

    public void defineworkP()
    {
        // Same rebuild as Start, so the local list and point indices can be refreshed after
        // gameCTRL.totalworkPoints changes.
        machinWorkPoints = gameCTRL.totalworkPoints.Where(x => x.machinID == (int)thisworkshop).ToList();
        for (int i = 0; i < machinWorkPoints.Count; i++)
        {
            machinWorkPoints[i].index = i;
        }
    }

    public void resetWorkP()
    {
        // Rebuilds the list but only marks every point free; it does not renumber the points.
        machinWorkPoints = gameCTRL.totalworkPoints.Where(x => x.machinID == (int)thisworkshop).ToList();
        for (int i = 0; i < machinWorkPoints.Count; i++)
        {
            machinWorkPoints[i].isAvailble = true;
        }
    }

    /// <summary>
    /// LastPoint is the list position of the caller's previous point, or -1 for none. The result is
    /// a random free point, which is marked taken before it is returned.
    /// </summary>
    public workingPoint FindworkPoint(int LastPoint)
    {
        int index;
        if (LastPoint != -1)
        {
            // The previous point is marked free only if no other point is free. For example, with
            // points 0 and 2 free and LastPoint 1, point 1 is blocked for this pick; it is offered
            // again only when it is the last option.
            machinWorkPoints[LastPoint].isAvailble = !machinWorkPoints.Exists(x => x.isAvailble && x != machinWorkPoints[LastPoint]);
        }

        // index starts at 0, so if point 0 is free it is returned with no random draw. Otherwise
        // the loop keeps drawing random positions until it finds a free one.
        for (index = 0; !machinWorkPoints[index].isAvailble;)
        {
            index = UnityEngine.Random.Range(0, machinWorkPoints.Count);
        }

        if (LastPoint != -1)
        {
            // Releases the previous point once the choice is made. If the choice was that same
            // point, the next line marks it taken again.
            machinWorkPoints[LastPoint].isAvailble = true;
        }
        // Claiming the chosen point keeps other workers from being sent to the same slot.
        machinWorkPoints[index].isAvailble = false;
        return machinWorkPoints[index];
    }

    /// <summary>
    /// reset all worker to work
    /// </summary>
    public void resetWorkers()
    {
        // The old worker count is needed to tell whether workers joined or left, which adjusts the
        // remaining time below.
        int oldValue = uiClass.WF.Count;
        uiClass.WF.Clear();
        // Rebuilds WF from every worker in the scene whose workshop matches this one, so the list
        // follows reassignments made elsewhere.
        worker[] fetchWorkers = FindObjectsOfType<worker>();
        foreach (worker obj in fetchWorkers)
        {
            if (obj.workshop == uiClass.currentworkshop)
            {
                uiClass.WF.Add(obj);
            }
        }

        // While production runs, each growth in the worker count cuts 10 seconds from the
        // countdown, however many joined. For example, going from 1 to 3 workers moves 60 to 50.
        if (oldValue > 0 && uiClass.WF.Count > oldValue && !uiClass.stop)
        {
            uiClass.durationToEnd -= 10;
        }
        else if (oldValue > 0 && uiClass.WF.Count < oldValue && !uiClass.stop)
        {
            // A smaller crew while running adds a flat 10 seconds.
            uiClass.durationToEnd += 10;
        }
        else if (oldValue == 0 && uiClass.WF.Count > 0 && uiClass.stop)
        {
            // A stopped, empty workshop that gets its first worker starts a new cycle only if both
            // inputs have at least 20. It then takes 20 of each, like pickProduct and calcResource
            // do.
            if (gameCTRL.resources[(int)thisworkshop + uiClass.ironResFixer] >= 20 && gameCTRL.resources[uiClass.secondResID] >= 20)
            {
                if (uiClass.stop)
                {
                    uiClass.stop = false;
                    // Recomputes D from the new crew before spending resources. true means
                    // durationToEnd is reset from D rather than kept.
                    uiClass.calculateDuration(true);
                    gameCTRL.resources[(int)thisworkshop + uiClass.ironResFixer] -= 20;
                    gameCTRL.resources[uiClass.secondResID] -= 20;
                    gameCTRL.hamCTRL.refreshProductionResource((int)uiClass.currentworkshop);
                }
            }
        }
        else if (uiClass.WF.Count == 0 && !uiClass.isLocked)
        {
            // With no workers left, any running rush is cancelled and its marker hidden.
            uiClass.isRush = false;
            uiClass.rushObj.SetActive(false);
        }
        else if (uiClass.WF.Count == 0 && uiClass.allAngry)
        {
            foreach (worker obj in uiClass.WF)
            {
                obj.mentalRate = 0;
            }
        }

    }

    /// <summary>
    /// Coroutine timeline: the auto-extinguish object shows at once, the extinguisher's autoOff
    /// starts after 2 seconds, and after 10 seconds in total the object is hidden and the alarm
    /// cleared.
    /// </summary>
    public IEnumerator autofireOff()
    {
        autoFireOffObj.SetActive(true);
        yield return new WaitForSeconds(2);
        StartCoroutine(uiClass.fireExtinguisher.autoOff());
        yield return new WaitForSeconds(8);
        autoFireOffObj.SetActive(false);
        gameCTRL.isAlarm(false);
    }

    /// <summary>
    /// call product pick pupup
    /// </summary>
    public void pick()
    {
        // Picking is delayed by one second through pickAuto, so an auto-pick still lets the prompt
        // show briefly.
        StartCoroutine(pickAuto());
    }

    public IEnumerator pickAuto()
    {
        yield return new WaitForSeconds(1);
        pickProduct();
    }

    /// <summary>
    /// pick production
    /// </summary>
    public void pickProduct()
    {
        // In the tutorial at state 20, a pick sets tut21 and pays 40 coins, even if no product is
        // waiting.
        if (gameCTRL.isTut && gameCTRL.hamCTRL.tutCTRL.tutState == 20)
        {
            gameCTRL.tut21 = true;
            gameCTRL.refreshCoin(40);
        }
        // The whole payout runs only while the pick-up prompt or the city light is on. Both are
        // switched off right away, so a second call before the next finish does nothing.
        if (factoryShower.ProductPicker.activeSelf || uiClass.cityButtonLight.activeSelf)
        {
            factoryShower.ProductPicker.SetActive(false);
            uiClass.cityButtonLight.SetActive(false);
            // 300 is a placeholder countdown. It is replaced by calculateDuration when the next
            // cycle starts, or kept when the workshop stops for lack of input.
            uiClass.durationToEnd = 300;
            gameCTRL.refreshCoin(uiClass.defaultReward);
            gameCTRL.hamCTRL.player.PlayOneShot(gameCTRL.hamCTRL.sfx[3]);
            uiClass.totalProduct += 1;
            // Workshop XP grows with level: a level 3 workshop gives 15 XP per product.
            gameCTRL.hamCTRL.addXP(5 * uiClass.level);


            foreach (worker obj in uiClass.WF)
            {
                // Each product raises every assigned worker's level by one. At 100 the level wraps
                // to 0 and the grade goes up, so grades 1 to 3 give XP and new clothes, and
                // reaching grade 4 starts retirement.
                obj.level++;
                if (obj.level >= 100)
                {
                    obj.level = 0;
                    obj.grade++;
                    if (obj.grade < 4)
                    {
                        gameCTRL.hamCTRL.addXP(100);
                        obj.changeState("happy");
                        obj.changeClotes(obj.grade);
                    }
                    else
                    {
                        // A retiring worker is stopped in place and handed to hamCTRL as the
                        // worker to let go. The retirement panel is filled with the worker's
                        // converted family and first name and avatar.
                        obj.retire = true;
                        gameCTRL.hamCTRL.workerClassToFire = obj;
                        obj.agent.speed = 0;
                        if (obj.isMan)
                        {
                            gameCTRL.hamCTRL.uiRetireName.text = Fa.faConvert(gameCTRL.family[obj.familyID]) + " " + Fa.faConvert(gameCTRL.male_name[obj.nameID]);
                            gameCTRL.hamCTRL.uiRetireFace.sprite = gameCTRL.avatars_male[obj.avatarId];
                        }
                        else
                        {
                            gameCTRL.hamCTRL.uiRetireName.text = Fa.faConvert(gameCTRL.family[obj.familyID]) + " " + Fa.faConvert(gameCTRL.female_name[obj.nameID]);
                            gameCTRL.hamCTRL.uiRetireFace.sprite = gameCTRL.avatars_female[obj.avatarId];
                        }
                        gameCTRL.hamCTRL.uiRetire.SetActive(true);
                    }
                }
            }
            // Level-ups test exact product counts, and each needs the previous level. The 100th
            // product moves level 1 to 2, the 200th 2 to 3, and so on up to 5.
            if (uiClass.totalProduct == 100 && uiClass.level == 1)
            {
                uiClass.level = 2;
                // A longer base duration, applied through defaultDuration / cheatLevel in
                // calculateDuration.
                uiClass.defaultDuration = 280;
                gameCTRL.hamCTRL.LevelUp(2);
                gameCTRL.hamCTRL.addXP(300);
            }
            if (uiClass.totalProduct == 200 && uiClass.level == 2)
            {
                uiClass.level = 3;
                // From level 3 each pick pays 5 more coins, and transport's displayed count rises
                // by the same amount.
                uiClass.defaultReward += 5;
                gameCTRL.hamCTRL.LevelUp(3);
                gameCTRL.hamCTRL.addXP(400);

            }
            if (uiClass.totalProduct == 300 && uiClass.level == 3)
            {
                uiClass.level = 4;
                uiClass.qobar1.SetActive(false);
                gameCTRL.hamCTRL.LevelUp(4);
                gameCTRL.hamCTRL.addXP(500);
            }
            if (uiClass.totalProduct == 400 && uiClass.level == 4)
            {
                uiClass.level = 5;
                uiClass.qobar1.SetActive(false);
                uiClass.qobar2.SetActive(false);
                gameCTRL.hamCTRL.LevelUp(5);
                gameCTRL.hamCTRL.addXP(600);
            }
            // Worker levels and grades changed above, so the worker list is saved before the
            // workshop's own outputs are handled.
            gameCTRL.saveWorkerList();
            int i = (int)thisworkshop;
            // Output goes to a resource slot derived from the workshop number. Workshops 1, 2 and
            // 7 feed slot i+1, workshop 3 feeds slot 7, and 4 to 6 feed slot i. Each gets 20, or
            // 30 if the finished cycle was a rush; for example, workshop 2 after a rush adds 30 to
            // slot 3.
            if (i == 1 || i == 2 || i == 7)
            {
                gameCTRL.resources[1 + i] = gameCTRL.resources[1 + i] + 20;
                if (uiClass.wasRush)
                {
                    gameCTRL.resources[1 + i] = gameCTRL.resources[1 + i] + 10;
                }
            }
            if (i == 3)
            {
                gameCTRL.resources[4 + i] = gameCTRL.resources[4 + i] + 20;
                if (uiClass.wasRush)
                {
                    gameCTRL.resources[4 + i] = gameCTRL.resources[4 + i] + 10;
                }
            }
            if (i == 4 || i == 5 || i == 6)
            {
                gameCTRL.resources[i] = gameCTRL.resources[i] + 20;
                if (uiClass.wasRush)
                {
                    gameCTRL.resources[i] = gameCTRL.resources[i] + 10;
                }
            }
            // Workshop 8 pays 145 extra coins and plays the pick sound again instead of adding a
            // resource.
            if (i == 8)
            {
                gameCTRL.refreshCoin(145);
                gameCTRL.hamCTRL.player.PlayOneShot(gameCTRL.hamCTRL.sfx[3]);
            }
            // The rush bonus applies to one pick only.
            uiClass.wasRush = false;
            /// activate next working point
            if ((int)thisworkshop < 8)
            {
                if (thisworkshop == enumClass.workingEnum.dye)
                {
                    gameCTRL.factories[7].uiClass.calcResource();
                }
                else
                {
                    gameCTRL.factories[(int)thisworkshop + 1].uiClass.calcResource();
                }
            }

            // Starts the next cycle when workers are present and both inputs hold at least 20.
            // Idle, tired or other non-working workers are switched to work, and happy, resting or
            // hurt ones are left alone.
            if (uiClass.WF.Count > 0 && gameCTRL.resources[i + uiClass.ironResFixer] >= 20 && gameCTRL.resources[uiClass.secondResID] >= 20)
            {
                uiClass.calculateDuration(true);
                gameCTRL.resources[i + uiClass.ironResFixer] = gameCTRL.resources[i + uiClass.ironResFixer] - 20;
                gameCTRL.resources[uiClass.secondResID] = gameCTRL.resources[uiClass.secondResID] - 20;
                foreach (worker obj in uiClass.WF)
                {
                    if (obj.state != worker.stateEnum.happy && obj.state != worker.stateEnum.work && obj.state != worker.stateEnum.rest && obj.state != worker.stateEnum.hurt)
                    {
                        obj.changeState("work");
                    }
                }
            }
            else if (gameCTRL.resources[i + uiClass.ironResFixer] < 20 || gameCTRL.resources[uiClass.secondResID] < 20)
            {
                uiClass.stop = true;
                uiClass.durationToEnd = 300;
                foreach (worker obj in uiClass.WF)
                {
                    if (obj.state != worker.stateEnum.happy && obj.agent.speed == 0 && obj.state != worker.stateEnum.rest && obj.state != worker.stateEnum.hurt)
                    {
                        obj.changeState("idle");
                    }
                }
            }
            gameCTRL.hamCTRL.refreshProductionResource(i);
            // Tasks are checked after every pick, since output and level counts have changed.
            StartCoroutine(gameCTRL.taskCTRL.checkTasks((int)thisworkshop));
        }
    }

    private void Update()
    {
        // A locked workshop neither counts down nor refreshes its text.
        if (uiClass.isLocked)
        {
            return;
        }
        // calcTimeLeft also subtracts Time.deltaTime from durationToEnd, so this call drives the
        // countdown each frame.
        timeLeft = uiClass.calcTimeLeft();
        // Finishing waits while a minigame view is open, and needs at least one worker. It repeats
        // every frame, but showFinishProduction guards itself with the prompt and city light.
        if (uiClass.durationToEnd <= 0 && !uiClass.stop && !gameCTRL.hamCTRL.camCTRL.inMini)
        {
            if (uiClass.WF.Count > 0)
            {
                uiClass.showFinishProduction();
            }
        }
        if (haveMini && uiClass.minigameTime < 100)
        {
            // 0.05 per second means going from 0 to 100 takes 2000 seconds of play.
            uiClass.minigameTime += Time.deltaTime * 0.05f;
        }

        // rushCalc sets this flag when a rush starts. Update consumes it once to run the task
        // check on this MonoBehaviour, since _uiClass cannot start coroutines.
        if (uiClass.checkNewRush)
        {
            uiClass.checkNewRush = false;
            StartCoroutine(gameCTRL.taskCTRL.checkTasks((int)thisworkshop));
        }
    }

    [Serializable]
    public class factoryPupUp
    {
        public GameObject gageLight;
        public RectTransform aqrabe;
        public GameObject ProductPicker;
    }

    [Serializable]
    public class _uiClass
    {
        /// <summary>
        /// Base term in the duration formula. It is set to 280 at level 2, and CheckLevel applies
        /// it again on load.
        /// </summary>
        public int defaultDuration = 100;
        public int defaultReward = 50;
        /// <summary>
        /// Divides both the base duration and D in calculateDuration. Values above 1 shorten
        /// cycles, and 0 would raise a divide-by-zero.
        /// </summary>
        public int cheatLevel = 1;
        public int totalProduct = 0;
        public int level = 0;
        public string[] errorMessage;
        public GameObject[] Dirts;
        /// <summary>
        /// Working values for calcTimeLeft. TextTimeLeft keeps the last text so it can be returned
        /// again once the countdown hits zero.
        /// </summary>
        int sLeft, mLeft, hLeft;
        string SsLeft, SmLeft, ShLeft, TextTimeLeft;
        public List<worker> WF;
        public float durationToEnd, pastD;
        public int TF;//total Fatigue
        public int QF;//total Quality
        public int XpF;//total Xp
        public int MF;//total Mental
        public int D;//duration
        public bool isLocked;
        public bool isRush;
        public bool wasRush;
        public bool isFire;
        public bool allAngry;
        public bool stop;
        public int insureIndex;
        public int fireOffCount;
        public int rushCount;
        public int maximumRisk;
        public float safety;
        public float minigameTime;
        public bool checkNewRush;
        /// <summary>
        /// Index of the second input resource. The first one is at currentworkshop + ironResFixer,
        /// and every cycle consumes 20 of each.
        /// </summary>
        public int secondResID;
        public enumClass.workingEnum currentworkshop;
        public int ironResFixer;
        public gameManager gameCTRL;
        public GameObject rushObj;
        public GameObject qobar1;
        public GameObject qobar2;
        public GameObject cityButtonLight;
        public machinManager thisMachin;
        public fireManager fireExtinguisher;
        public GameObject autoFire;
        /// <summary>
        /// Kept in fields so the per-frame time formatting reuses these strings.
        /// </summary>
        public string sZiro = "0";
        public string sCollon = ":";
        string _isLocked = "0";
        string _isRushStr = "0";
        string _isWasrushStr = "0";
        string _isfire = "0";
        string _isAllAngry = "0";
        string _isStopStr = "0";
        string factoryDefineSave = string.Empty;
        public bool haveAutopicker;

        /// <summary>
        /// When idle and not stopped, draws a random event, unless the extinguisher is busy.
        /// Otherwise it ends an active rush. Stopped workshops end a rush through the same branch.
        /// </summary>
        public void rushCalc()
        {
            if (!isRush && !stop)
            {
                if (fireExtinguisher.busy) return;
                // chance runs from 0 to 74. With maximumRisk 60, draws 61 to 74 (14 of 75) start a
                // fire, and the rest start a rush, so a higher maximumRisk means fewer fires.
                int chance = UnityEngine.Random.Range(0, 75);
                if (chance > maximumRisk)
                {
                    isRush = false;
                    isFire = true;
                    gameCTRL.hamCTRL.playSFX(10);
                    gameCTRL.hamCTRL.fireAlarm();
                    fireExtinguisher.startFire();
                    gameCTRL.isAlarm(true);
                }
                else
                {
                    isRush = true;
                    gameCTRL.hamCTRL.addXP(20);
                    rushObj.SetActive(true);
                    rushCount += 1;
                    forceWork(isRush);
                    if (!gameCTRL.hamCTRL.isMute)
                    {
                        gameCTRL.hamCTRL.playSFX(11);
                    }
                    checkNewRush = true;
                    thisMachin.factoryShower.gageLight.GetComponent<Image>().color = Color.red;
                    // A rush keeps a quarter of the remaining time. For example, 120 seconds left
                    // becomes 30.
                    durationToEnd /= 4;
                }
            }
            else
            {
                // Ending the rush sends workers back to normal behaviour through forceWork(false)
                // and resets the gauge light to white.
                isRush = false;
                rushObj.SetActive(false);
                forceWork(isRush);
                thisMachin.factoryShower.gageLight.GetComponent<Image>().color = Color.white;
            }
        }

        /// <summary>
        /// isStart true starts a new cycle from the recomputed D, minus time already spent on the
        /// previous D. false only refreshes D and the factors and leaves the countdown as it was.
        /// </summary>
        public void calculateDuration(bool isStart)
        {
            float savedDuration = durationToEnd;
            float dFix = 0;
            if (D > 0)
            {
                pastD = D;
                // dFix is the time already worked against the previous D, never negative. For
                // example, D 160 with 100 left gives dFix 60, so a new D of 140 gives 80 left.
                dFix = pastD - durationToEnd;
                if (dFix < 0) dFix = 0;
            }
            XpF = 0;
            // XpF is the sum of worker grades, recomputed here. TF, QF and MF are used as already
            // set, MF by calcWorkerMode.
            foreach (worker obj in WF)
            {
                XpF += obj.grade;
            }

            // Example: 2 workers, TF 0, QF 100, XpF 0, MF 4, defaultDuration 100 and cheatLevel 1
            // give 100 - 40 - 0 + 0 - 0 + 0 + 100 = 160.
            D = 100 - WF.Count * 20 - TF * 2 + (100 - QF) - XpF * 5 + (4 - MF) * 5 + (defaultDuration / cheatLevel);
            if (isStart)
            {
                // Uses integer division, so D / cheatLevel drops any remainder before dFix is
                // subtracted.
                durationToEnd = D / cheatLevel - dFix;
            }
            else
            {
                durationToEnd = savedDuration;
            }
        }

        public void comFireMan()
        {
            fireExtinguisher.activate();
        }

        /// <summary>
        /// calculate timer TimeSpan
        /// </summary>
        /// <returns></returns>
        public string calcTimeLeft()
        {
            // Checks run in priority order, each with its own errorMessage: 3 locked, 0 no workers
            // or a hurt worker, 1 product waiting, 2 stopped. The countdown only advances past
            // these checks.
            if (!isLocked)
            {
                if (WF.Count == 0)
                {
                    return errorMessage[0];
                }
                foreach (worker obj in WF)
                {
                    if (obj.isHurt)
                    {
                        return errorMessage[0];
                    }
                }

                if (thisMachin.factoryShower.ProductPicker.activeSelf)
                {
                    return errorMessage[1];
                }

                // The not-enough-resources panel is shared, so only the workshop in view updates
                // it, and it stays hidden inside a minigame.
                if (gameCTRL.viewid == (int)currentworkshop)
                {
                    if (stop && !gameCTRL.hamCTRL.camCTRL.inMini)
                    {
                        gameCTRL.hamCTRL.uiNotEnoughRes.SetActive(true);
                    }
                    else
                    {
                        gameCTRL.hamCTRL.uiNotEnoughRes.SetActive(false);
                    }
                }
                if (stop)
                {
                    return errorMessage[2];
                }
                // During a fire the countdown pauses. Worker mental state is sampled each frame
                // into MF before the time is reduced.
                if (WF.Count > 0 && !isFire)
                {
                    calcWorkerMode();
                    if (durationToEnd > 0)
                    {
                        durationToEnd -= Time.deltaTime;
                    }
                }
                

                if (durationToEnd > 0)
                {
                    // Example: 125.7 seconds gives sLeft 5, shown as "05", and mLeft 2, so the
                    // text is "2:05". Minutes are not padded, and hours are never shown.
                    sLeft = (int)durationToEnd %60;
                    SsLeft = sLeft.ToString();
                    if (sLeft < 10)
                    {
                        SsLeft = sZiro + SsLeft;
                    }
                    mLeft = (int)durationToEnd /60;
                    SmLeft = mLeft.ToString();

                    TextTimeLeft = SmLeft + sCollon + SsLeft;
                    return TextTimeLeft;
                }
                else
                {
                    // At zero, working workers go idle and the last formatted text is returned.
                    // showFinishProduction may have already set it to errorMessage[1].
                    foreach (worker obj in WF)
                    {
                        if (obj.state != worker.stateEnum.rest && obj.state != worker.stateEnum.hurt)
                        {
                            obj.changeState("idle");
                        }
                    }
                    return TextTimeLeft;
                }
            }
            else
            {
                return errorMessage[3];
            }
        }

        /// <summary>
        /// save factory to string
        /// </summary>
        /// <returns></returns>
        public string SaveToString()
        {
            // Fifteen '#'-separated fields: six flags, then durationToEnd, totalProduct,
            // insureIndex, safety, minigameTime, level, fireOffCount and rushCount. Each flag is
            // written as "1" when false and "0" when true, and the last field has no trailing '#'.
            _isLocked = (!isLocked) ? "1" : "0";//1
            _isRushStr = (!isRush) ? "1" : "0";//2
            _isWasrushStr = (!wasRush) ? "1" : "0";//3
            _isfire = (!isFire) ? "1" : "0";//4
            _isAllAngry = (!allAngry) ? "1" : "0";//5
            _isStopStr = (!stop) ? "1" : "0";//6
            factoryDefineSave = _isLocked + "#" + _isRushStr + "#" + _isWasrushStr + "#" + _isfire + "#" + _isAllAngry + "#" + _isStopStr + "#";
            factoryDefineSave += durationToEnd.ToString() + "#" + totalProduct.ToString() + "#" + insureIndex.ToString()+"#";
            factoryDefineSave += safety.ToString() + "#" + minigameTime.ToString() + "#" + level.ToString() + "#" + fireOffCount.ToString() + "#"+ rushCount.ToString();
            return factoryDefineSave;
        }

        /// <summary>
        /// calculate resources after resource update
        /// </summary>
        public void calcResource()
        {
            // gameCTRL may not be set when another workshop calls this, so it is looked up in the
            // scene.
            if (!gameCTRL)
            {
                gameCTRL = FindObjectOfType<gameManager>();
            }
            // Only a stopped workshop with workers can restart here. It takes 20 of each input and
            // sets the eligible workers to work, like the restart in pickProduct.
            if (stop && WF.Count > 0)
            {
                if (gameCTRL.resources[ironResFixer+ (int)currentworkshop] >= 20 && gameCTRL.resources[secondResID] >= 20)
                {
                    stop = false;
                    calculateDuration(true);
                    gameCTRL.resources[ironResFixer + (int)currentworkshop] = gameCTRL.resources[ironResFixer + (int)currentworkshop] - 20;
                    gameCTRL.resources[secondResID] = gameCTRL.resources[secondResID] - 20;
                    gameCTRL.hamCTRL.refreshProductionResource((int)currentworkshop);
                    foreach (worker obj in WF)
                    {
                        if (obj.state != worker.stateEnum.happy && obj.state != worker.stateEnum.work && obj.state != worker.stateEnum.rest && obj.state != worker.stateEnum.hurt)
                        {
                            obj.changeState("work");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// show pick up product pupup
        /// </summary>
        public void showFinishProduction()
        {
            // The full prompt appears only when the camera shows this workshop. viewid 0 counts as
            // the general view, where the city button light is lit instead.
            if (gameCTRL.hamCTRL.camCTRL.viewid > 0 && gameCTRL.hamCTRL.camCTRL.viewid == (int)currentworkshop)
            {
                if (!thisMachin.factoryShower.ProductPicker.activeSelf)
                {
                    TextTimeLeft = errorMessage[1];
                    gameCTRL.hamCTRL.showProduction(thisMachin, true);
                    thisMachin.factoryShower.ProductPicker.SetActive(true);
                    thisMachin.gameCTRL.hamCTRL.rushPupup.SetActive(false);
                    if (currentworkshop == enumClass.workingEnum.transport)
                    {
                        // Transport shows 145 plus defaultReward, matching the coins pickProduct
                        // pays for workshop 8 on top of the reward. Other workshops show their 20
                        // units.
                        thisMachin.txt_pickCount.text = ("X" + (145 + defaultReward).ToString());
                    }
                    else
                    {
                        thisMachin.txt_pickCount.text = ("X20");
                    }
                    thisMachin.factoryShower.ProductPicker.transform.FindChild("productPicker").GetComponent<Image>().sprite = thisMachin.pickerIcon;
                    // A rush still running at finish is turned into wasRush, so pickProduct adds
                    // the 10-unit bonus, and workers are released from forced work.
                    if (isRush)
                    {
                        isRush = false;
                        rushObj.SetActive(false);
                        wasRush = true;
                        forceWork(isRush);
                    }
                    // With an autopicker the product is collected one second later without player
                    // input.
                    if (haveAutopicker)
                    {
                        thisMachin.pick();
                    }
                }
            }
            else
            {
                if (!cityButtonLight.activeSelf)
                {
                    cityButtonLight.SetActive(true);
                    if (haveAutopicker)
                    {
                        thisMachin.pick();
                    }
                }
            }
        }

        /// <summary>
        /// when fire happend refresh worker data
        /// </summary>
        public void backWithFire()
        {
            isFire = false;
            isRush = false;
            // After a fire, allAngry is set, and resetWorkers checks it to drop worker mental
            // rates.
            allAngry = true;
        }

        /// <summary>
        /// check worker limit for level
        /// </summary>
        /// <returns></returns>
        public bool checkLevelWorkerLimit()
        {
            // The worker cap grows by one per 100 products: 250 products allow 3 workers, so this
            // returns true only while fewer than 3 are assigned.
            int workLimit = 1;
            if (totalProduct >= 100)
            {
                workLimit = 2;
            }
            if (totalProduct >= 200)
            {
                workLimit = 3;
            }
            if (totalProduct >= 300)
            {
                workLimit = 4;
            }
            if (totalProduct >= 400)
            {
                workLimit = 5;
            }
            if (WF.Count < workLimit)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// check current level up request
        /// </summary>
        /// <returns></returns>
        public string levelUpReq()
        {
            // Product total needed after the current level. Level 3 returns "300", and levels
            // outside 1 to 5 fall back to "100".
            string nextLevel = "100";
            if (level == 1)
            {
                nextLevel = "100";
            }
            if (level == 2)
            {
                nextLevel = "200";
            }
            if (level == 3)
            {
                nextLevel = "300";
            }
            if (level == 4)
            {
                nextLevel = "400";
            }
            if (level == 5)
            {
                nextLevel = "500";
            }
            return nextLevel;
        }

        /// <summary>
        /// click on machin to work or rest
        /// </summary>
        public void clickForce()
        {
            forceWork(isRush);
        }

        /// <summary>
        /// hostage worker for work or resst
        /// </summary>
        /// <param name="force"></param>
        public void forceWork(bool force)
        {
            // With force set, every worker first picks a new target. Resting and hurt workers keep
            // their state; the rest get forceWork(force).
            foreach (worker obj in WF)
            {
                if (force)
                {
                    obj.findTarget();
                }
                if (obj.state != worker.stateEnum.rest && obj.state != worker.stateEnum.hurt)
                {
                    obj.forceWork(force);
                }
            }
        }

        /// <summary>
        /// calculate worker stat with mental rafe
        /// </summary>
        /// <returns></returns>
        public int calcWorkerMode()
        {
            float mf = 0;
            if (WF.Count == 0)
            {
                return 0;
            }

            foreach (worker obj in WF)
            {
                // Adds 4 - mentalIndex per worker. The cast applies to the sum before integer
                // division, so indices 1 and 2 give (3 + 2) / 2 = 2.
                mf += 4 - obj.mentalIndex;
            }
            MF = (int)mf / WF.Count;
            return MF;
        }

        /// <summary>
        /// return seleted workshop
        /// </summary>
        /// <returns></returns>
        public int WorkshopIndex()
        {
            return (int)currentworkshop;
        }

        /// <summary>
        /// Applies time passed while away, clamped at 0. For example, 100 left with 130 passed
        /// gives 0. A stopped workshop or one already at zero is set to 0.
        /// </summary>
        public void calcRemain(int timePast)
        {
            if (durationToEnd > 0 && !stop)
            {
                durationToEnd -= timePast;
                if (durationToEnd < 0)
                {
                    durationToEnd = 0;
                }
            }
            else
            {
                durationToEnd = 0;
            }
        }

        /// <summary>
        /// check level attachments
        /// </summary>
        public void CheckLevel()
        {
            // Applies level effects again after loading. 55 is the base reward 50 plus the level 3
            // bonus, and the quality bars hidden at levels 4 and 5 are hidden again.
            if (level >= 2)
            {
                defaultDuration = 280;
            }
            if (level >= 3)
            {
                defaultReward = 55;
            }
            if (level == 4)
            {
                if (qobar1)
                {
                    qobar1.SetActive(false);
                }
            }
            if (level == 5)
            {
                if (qobar1)
                {
                    qobar1.SetActive(false);
                }
                qobar2.SetActive(false);
            }
        }

    }
}
