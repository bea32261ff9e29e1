/*
 * Runs the shop's buy and sell trucks. GenerateBuy and GenerateSell fill the offer panels. Onbuy,
 * or sellcount followed by Onsell, fills the confirm panel. buyItem and sellItem start a
 * countdown, and Update ticks both countdowns: when the buy countdown ends it shows the delivery
 * picker, and when the sell countdown ends it pays the coins. finishBuy adds the bought resource.
 * saveShop and loadShop keep the pending trade in PlayerPrefs as one '#'-joined string, and keep
 * level and level progress under their own keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class shopSlotManager : MonoBehaviour
{
    public hamburgerManager hamCTRL;
    public gameManager gameCTRL;
    public bool isForce;
    public bool isPupup;


    public Animator[] slot_anims;
    public Animator anim_shower;
    public Image[] slots_logo;
    public Text[] txt_slots_count;
    public Text[] txt_slots_Price;

    public Text txt_Res_name;
    public Text txt_Res_count;


    public Text txt_return_time;
    public Text txt_return_name;

    public Text txt_confirm_price;
    public Text txt_confirm_count;
    public Image img_confirm_icon;

    public Image img_shopPicker;
    public Image img_shopShower;
    public Image img_currentBuy;

    public Text txt_currentBuy;

    public Text txt_shopShower_count;

    /// <summary>
    /// Index into _res_slot of the resource being bought; 0 maps to resources[1], and any n above 0
    /// maps to resources[n + 20].
    /// </summary>
    public int buy_index;
    public int buyPrice;
    public int buyCount;

    public int sell_index;
    public int sellPrice;
    public int sellCount;


    /// <summary>
    /// sellItem sets selling to 1 while a sale is pending, and Update sets it back to 0 when it
    /// pays; buying is only saved and loaded in this class.
    /// </summary>
    public int buying;
    public int selling;

    public GameObject ShopPicker;

    public GameObject transfer;

    public GameObject Slots;

    public bool showUI;

    public GameObject txtForoush;
    public GameObject txtKharid;

    public Text txt_buyCount;
    public Animator[] anim_road;

    /// <summary>
    /// Seconds left on the buy countdown; Update counts it down, and while it is above 0
    /// GenerateBuy won't change the offer.
    /// </summary>
    public float buyDuration = 20;

    public float sellDuration = 20;

    /// <summary>
    /// While lerping is true, Update moves oldlerpCount toward newlerpCount each frame to animate
    /// the resource counter after a delivery.
    /// </summary>
    public float oldlerpCount;

    public float newlerpCount;

    /// <summary>
    /// Set once the arrival horn has played for the current trade, so Update plays it only once;
    /// buyItem and sellItem clear them.
    /// </summary>
    public bool buyHorn;
    public bool sellHorn;
    public int defaultDuration = 59;

    public bool lerping;

    /// <summary>
    /// Per-resource buy offers; count[i] and price[i] pair up by slot position and need at least as
    /// many entries as txt_slots_count and txt_slots_Price.
    /// </summary>
    public res_slot[] _res_slot;

    public sellitems_config[] _sellitems_config;

    public GameObject btns_iron;
    public GameObject btns_iron_sell;

    [Serializable]
    public class res_slot
    {
        public string name;
        public string namefa;
        public Sprite icon;
        public int[] count;
        public int[] price;
    }

    [Serializable]
    public class sellitems_config
    {
        public string name;
        public string namefa;
        public Sprite icon;
        public int resIndex;
        public int price;
    }

    public void saveShop()
    {
        try
        {
            // Fields 0 to 9 must stay in the order loadShop parses them; the two trailing zeros
            // fill fields 10 and 11, which loadShop reads only as a fallback level and level
            // progress.
            string buff = buy_index.ToString() + "#" +
                      buyPrice.ToString() + "#" +
                      buyCount.ToString() + "#" +
                      sell_index.ToString() + "#" +
                      sellPrice.ToString() + "#" +
                      sellCount.ToString() + "#" +
                      buyDuration.ToString() + "#" +
                      sellDuration.ToString() + "#" +
                      selling.ToString() + "#" +
                      buying.ToString() + "#0#0";
            PlayerPrefs.SetString("shop", buff);

        }
        catch (Exception e)
        {
            Debug.Log("unable to save shop: reason:" + e.Message);
            // The failure is logged and then rethrown, so the caller still receives the exception.
            throw;
        }
    }

    public void loadxp()
    {
        if (PlayerPrefs.HasKey("workerLl1"))
        {
            gameCTRL.level = PlayerPrefs.GetInt("workerLl1");
            // The secure copies are kept at five times the level values; savexp and loadShop
            // refresh them the same way.
            gameCTRL.secureL = gameCTRL.level * 5;
        }

        if (PlayerPrefs.HasKey("workerLp2"))
        {
            gameCTRL.levelprogress = PlayerPrefs.GetInt("workerLp2");
            gameCTRL.secureLP = gameCTRL.levelprogress * 5;
        }
        hamCTRL.addXP(0);

    }
    public void savexp()
    {
        PlayerPrefs.SetInt("workerLl1", gameCTRL.level);
        PlayerPrefs.SetInt("workerLp2", gameCTRL.levelprogress);
        gameCTRL.secureL = gameCTRL.level * 5;
        gameCTRL.secureLP = gameCTRL.levelprogress * 5;
    }

    /// <summary>
    /// pasttime is subtracted from the saved countdowns, so it is in seconds like Time.deltaTime; a
    /// value of 1 or less leaves both countdowns as they were saved.
    /// </summary>
    public void loadShop(int pasttime)
    {
        if (PlayerPrefs.HasKey("shop"))
        {
            string buff = PlayerPrefs.GetString("shop");
            string[] allocs = buff.Split('#');

            // Level is read from its own key when that key exists; otherwise field 10 is used only
            // if it is positive, and the result is written to the key so later loads skip this
            // path.
            if (PlayerPrefs.HasKey("workerLl1"))
            {
                gameCTRL.level = PlayerPrefs.GetInt("workerLl1");
            }
            else
            {
                if (allocs.Length > 10 && int.Parse(allocs[10]) > 0)
                    gameCTRL.level = int.Parse(allocs[10]);
                PlayerPrefs.SetInt("workerLl1", gameCTRL.level);
            }

            if (PlayerPrefs.HasKey("workerLp2"))
            {
                gameCTRL.levelprogress = PlayerPrefs.GetInt("workerLp2");
            }
            else
            {
                if (allocs.Length > 11 && int.Parse(allocs[11]) > 0)
                    gameCTRL.levelprogress = int.Parse(allocs[11]);
                PlayerPrefs.SetInt("workerLp2", gameCTRL.levelprogress);
            }


            gameCTRL.secureL = gameCTRL.level * 5;
            gameCTRL.secureLP = gameCTRL.levelprogress * 5;

            // Shop fields are read only when all twelve fields are present; int.Parse and
            // float.Parse throw on a malformed field.
            if (allocs.Length > 11)
            {

                buy_index = int.Parse(allocs[0]);
                buyPrice = int.Parse(allocs[1]);
                buyCount = int.Parse(allocs[2]);
                sell_index = int.Parse(allocs[3]);
                sellPrice = int.Parse(allocs[4]);
                sellCount = int.Parse(allocs[5]);
                buyDuration = float.Parse(allocs[6]);
                sellDuration = float.Parse(allocs[7]);
                selling = int.Parse(allocs[8]);
                buying = int.Parse(allocs[9]);
                hamCTRL.addXP(0);
                if (pasttime > 1)
                {
                    if (buyDuration > 0)
                    {
                        //generate res && count:
                        img_currentBuy.sprite = _res_slot[buy_index].icon;
                        txt_currentBuy.text = buyCount.ToString();
                        // A delivery that would have finished while the game was closed is set to
                        // 2 seconds instead of staying negative, so Update completes it soon after
                        // loading; for example, 30 seconds left and 100 elapsed gives -70, which
                        // becomes 2.
                        buyDuration -= pasttime;
                        if (buyDuration < 0)
                            buyDuration = 2;
                    }
                    if (sellDuration > 0)
                    {
                        sellDuration -= pasttime;
                        if (sellDuration < 0)
                            sellDuration = 2;
                    }
                }

            }
        }
        else
        {
            // With no saved shop yet, the current values are written so the key exists.
            saveShop();
        }
    }
    public void sendTruck()
    {
        transfer.SetActive(true);
        Slots.SetActive(true);
    }
    public void refreshCount(int res_Id)
    {

        // Id 0 reads resources[1], and any positive id reads resources[id + 20], so id 2 reads
        // resources[22]; a negative id changes nothing. finishBuy adds to the same slots.
        if (res_Id == 0)
        {
            txt_Res_count.text = gameCTRL.resources[1].ToString();
            txt_Res_name.text = ":" + System.Collections.Fa.faConvert(" موجودی  چوب ");
        }
        else if (res_Id > 0)
        {
            txt_Res_count.text = gameCTRL.resources[res_Id + 20].ToString();
            txt_Res_name.text = ":" + System.Collections.Fa.faConvert(" موجودی " + _res_slot[res_Id].namefa);
        }
    }


    public void GenerateBuy(int res_Id)
    {
        if (gameCTRL.level >= 25)
            btns_iron.SetActive(true);
        // While a delivery is counting down the offer can't be replaced, although the iron buttons
        // above are still enabled at level 25 or higher.
        if (buyDuration > 0) return;
        buy_index = res_Id;
        if (!hamCTRL.isMute)
            hamCTRL.playSFX(0);
        refreshCount(res_Id);
        int index = 0;
        // Restarts the slot animators before the new offer is shown.
        StartCoroutine(reset());
        foreach (var item in slots_logo)
        {
            item.sprite = _res_slot[res_Id].icon;
        }
        // Text i takes count[i] of the chosen resource, and the loop below gives price text i the
        // value price[i].
        foreach (var item in txt_slots_count)
        {
            item.text = _res_slot[res_Id].count[index].ToString();
            index++;
        }

        index = 0;
        foreach (var item in txt_slots_Price)
        {
            item.text = _res_slot[res_Id].price[index].ToString();
            index++;
        }

    }



    public void GenerateSell(int sell_Id)
    {
        if (gameCTRL.level >= 25)
            btns_iron_sell.SetActive(true);
        if (sellDuration > 0) return;
        sell_index = sell_Id;
        // Starting at zero makes the initial price 0, so the price label also shows 0 until
        // sellcount changes it.
        sellCount = 0;
        sellPrice = _sellitems_config[sell_index].price * sellCount / 10;
        hamCTRL.uiSellCount.text = sellCount.ToString() + "/" + gameCTRL.resources[_sellitems_config[sell_Id].resIndex];
        hamCTRL.uiSellPrice.text = (sellCount * sellPrice / 10).ToString();
        hamCTRL.uiSellIcon.sprite = _sellitems_config[sell_Id].icon;
    }

    /// <summary>
    /// Pulses the reset parameter on every slot animator for 0.1 seconds.
    /// </summary>
    IEnumerator reset()
    {
        foreach (var item in slot_anims)
        {
            item.SetBool("reset", true);
        }
        yield return new WaitForSeconds(.1f);
        foreach (var item in slot_anims)
        {
            item.SetBool("reset", false);
        }
    }
    /// <summary>
    /// slotIndex is 1-based, so slot 1 reads count[0] and price[0]. This only stages the purchase;
    /// buyItem starts the countdown.
    /// </summary>
    public void Onbuy(int slotIndex)
    {
        txtForoush.SetActive(false);
        txtKharid.SetActive(true);
        img_confirm_icon.sprite = _res_slot[buy_index].icon;
        txt_confirm_price.text = _res_slot[buy_index].price[slotIndex - 1].ToString();
        txt_confirm_count.text = "X " + _res_slot[buy_index].count[slotIndex - 1].ToString();
        buyCount = _res_slot[buy_index].count[slotIndex - 1];
        buyPrice = _res_slot[buy_index].price[slotIndex - 1];
        img_currentBuy.sprite = _res_slot[buy_index].icon;
        txt_currentBuy.text = buyCount.ToString();
        hamCTRL.uiChange(41);
    }
    public void sellcount(int count)
    {
        // Adds the step and clamps at 0; it caps at the stock only when count is nonzero, so
        // sellcount(0) just recomputes the price.
        sellCount += count;
        if (sellCount <= 0)
            sellCount = 0;
        if ((count != 0) & sellCount > gameCTRL.resources[_sellitems_config[sell_index].resIndex])
            sellCount = gameCTRL.resources[_sellitems_config[sell_index].resIndex];
        // Integer division by 10: a price of 25 and a count of 3 give 75 / 10 = 7.
        sellPrice = _sellitems_config[sell_index].price * sellCount / 10;
        hamCTRL.uiSellCount.text = sellCount.ToString() + "/" + gameCTRL.resources[_sellitems_config[sell_index].resIndex];
        hamCTRL.uiSellPrice.text = sellPrice.ToString();


    }
    public void Onsell()
    {
        // Nothing opens for an empty sale.
        if (sellCount > 0)
        {
            txtForoush.SetActive(true);
            txtKharid.SetActive(false);

            img_confirm_icon.sprite = _sellitems_config[sell_index].icon;
            txt_confirm_price.text = sellPrice.ToString();
            txt_confirm_count.text = "X " + sellCount.ToString();
            hamCTRL.uiChange(43);
        }
    }
    public void buyItem()
    {
        // Starts the countdown at defaultDuration seconds; the resource is added only later, in
        // finishBuy.
        buyDuration = defaultDuration;
        buyHorn = false;

        hamCTRL.uiBuySlots.SetActive(false);
        hamCTRL.uiBuyTransfer.SetActive(true);
    }
    public void sellItem()
    {
        hamCTRL.uiSellSlots.SetActive(false);
        hamCTRL.uiSellTransfer.SetActive(true);
        // Stock is removed and saved immediately, but the coins are paid in Update when the
        // countdown ends; selling = 1 marks that pending payment.
        gameCTRL.resources[_sellitems_config[sell_index].resIndex] -= sellCount;
        PlayerPrefsX.SetIntArray("res", gameCTRL.resources);
        sellDuration = defaultDuration;
        sellHorn = false;
        selling = 1;
        hamCTRL.addXP(3);

    }

    public void finishBuy()
    {
        ShopPicker.SetActive(false);
        if (buy_index == 0)
        {
            // The old and new totals drive the counter animation in Update.
            oldlerpCount = gameCTRL.resources[1];
            gameCTRL.resources[1] += buyCount;
            newlerpCount = gameCTRL.resources[1];
        }
        else if (buy_index > 0)
        {
            oldlerpCount = gameCTRL.resources[buy_index + 20];
            gameCTRL.resources[buy_index + 20] += buyCount;
            newlerpCount = gameCTRL.resources[buy_index + 20];
        }
        hamCTRL.refreshProductionResource(buy_index);
        hamCTRL.addXP(2);

        // Null entries in factories are skipped.
        foreach (var item in gameCTRL.factories)
        {
            if (item)
            {
                item.uiClass.calcResource();
            }
        }
        anim_shower.SetBool("come", true);
        hamCTRL.player.PlayOneShot(hamCTRL.sfx[9]);
        lerping = true;
        // Clearing buyCount stops Update from showing the picker or playing the horn again.
        buy_index = 0;
        buyCount = 0;
        buyPrice = 0;
        buyDuration = 0;
    }

    void Update()
    {
        if (lerping)
        {
            // Lerp with t = deltaTime * 2 closes a share of the gap each frame; going from 10
            // toward 30 with deltaTime 0.02 gives 10.8. It stops within 0.5 of the target and then
            // shows the exact total.
            oldlerpCount = Mathf.Lerp(oldlerpCount, newlerpCount, Time.deltaTime * 2);

            txt_shopShower_count.text = ((int)oldlerpCount).ToString();
            if (Mathf.Abs(oldlerpCount - newlerpCount) < .5f)
            {
                txt_shopShower_count.text = ((int)newlerpCount).ToString();
                lerping = false;
                anim_shower.SetBool("come", false);
            }
        }
        if (buyDuration > 0)
        {
            buyDuration -= Time.deltaTime;
        }
        else
        {
            // After the countdown ends with a purchase pending, the picker appears only in view 8
            // and only when no shop UI or mini view is open; outside view 8 the horn plays once
            // instead.
            if (gameCTRL.viewid == 8 && !ShopPicker.activeSelf && buyCount != 0 && !showUI && !hamCTRL.camCTRL.inMini)
            {
                ShopPicker.SetActive(true);
                img_shopPicker.sprite = _res_slot[buy_index].icon;
                img_shopShower.sprite = _res_slot[buy_index].icon;
                txt_buyCount.text = " X " + buyCount.ToString();
            }

            if (gameCTRL.viewid != 8 && buyCount != 0 && !buyHorn)
            {
                buyHorn = true;
                hamCTRL.playSFX(9); //buyWorkerHorn
            }


        }

        if (sellDuration > 0)
        {
            sellDuration -= Time.deltaTime;
        }
        else if (selling == 1)
        {
            selling = 0;
            sellDuration = 0;
            hamCTRL.uiSellTransfer.SetActive(false);
            hamCTRL.uiSellSlots.SetActive(true);
            hamCTRL.uiSellResource.SetActive(false);
            gameCTRL.refreshCoin(sellPrice);
            sell_index = 0;
            sellCount = 0;
            sellPrice = 0;
            hamCTRL.playSFX(3); //sellHorn


            if (gameCTRL.viewid != 8 && !sellHorn)
            {
                sellHorn = true;
                hamCTRL.playSFX(7);
            }
        }
        if (showUI)
        {
            // Both time labels refresh every frame while the shop UI is shown.
            hamCTRL.uibuyTime.text = convertTimeToText(buyDuration);
            hamCTRL.uisellTime.text = convertTimeToText(sellDuration);
        }
    }

    /// <summary>
    /// Example: 125.7 truncates to 125, which gives seconds 05, minutes 02, hours 0 and "0:02:05".
    /// Minutes are the total whole minutes, and hours are not padded. A time of zero or less
    /// returns a fixed converted label.
    /// </summary>
    private string convertTimeToText(float tm)
    {
        string
            strSeconds, strMinutes, strHours;
        int sec = (int)tm % 60;
        strSeconds = sec.ToString();
        if (sec < 10)
            strSeconds = "0" + strSeconds;

        int min = (int)tm / 60;
        strMinutes = min.ToString();

        if (min < 10)
            strMinutes = "0" + strMinutes;

        int hr = ((int)tm / 60) / 60;
        strHours = hr.ToString();
        if (hr < 10)
            strHours = "" + strHours;

        if (tm > 0)
            return strHours + ":" + strMinutes + ":" + strSeconds;

        return System.Collections.Fa.faConvert("تمام!");
    }

    public void cancleBuy()
    {
        // The pending selection is cleared only when no countdown is running.
        if (buyDuration <= 0)
        {
            buyCount = 0;
            buyPrice = 0;
            buy_index = 0;
        }
        showUI = false;
    }
}
