/*
 * Runs the main idle-merge screen. It shows the player's level, coins, diamonds and income rate,
 * and a grid of backpack slots where the player buys, merges, swaps, sells and receives balls.
 * Each action first changes the shared game data, mainly packList, coinsCount, currentIncome and
 * currentPriceList. UptateInfo then redraws every text and slot from that data. Start wires the
 * buttons and sets two repeating timers: a one-second redraw and a forty-second egg drop. Coins,
 * income and prices are kept as decimal strings and converted to UInt64 for each calculation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using lygame;
using Timers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Other scripts, such as the store card items, reach this panel through Instance to apply their
/// effects.
/// </summary>
public class StackBall_MainPanel : MonoSingleton<StackBall_MainPanel>
{
    public Button playBtn;
    public Button setBtn;
    public Button btnRecycle;
    public Button btnVideoAddDia;
    public Button promoBtn1;
    public Button promoBtn2;
    public Text currentLvTxt;
  
    public GameObject SetPanel;
    public GameObject StorePanel;
    public GameObject ShouYiPanel;
    public GameObject UpBallPanel;
    public GameObject ChangeSkinPanel;
    public GameObject ufoBtn;
    public GameObject ColorEggPanel;
    public GameObject liXianPanl;
    public GameObject GetNewSkinPanel;
    public GameObject SignPanel;
    public GameObject LotteryPanel;
    public Text txtLv;
    public Text txtMoney;
    public Text txtShouYi;
    public Text txtDiamond;
    public Text txtShouYiBaifenBi;
    public Text txtJiaSu;
    public Text txtCurrentPrice;
    public Button btnChangeSkin;
    public Button btnTask;
    public Button btnZhuanPan;
    public Button btn2bei;
    public Button btnBuyBall;
    public Button btnStore;
    public Image imgExp;
    public Image imgCurrentBuyBall;
    /// <summary>
    /// Each child of Knapsack is one backpack slot with a StackBall_PackItemCol. UptateInfo draws
    /// child i from packList[i], and the slot's BallIndex is used as its packList index.
    /// </summary>
    public Transform Knapsack;
    /// <summary>
    /// Parent of the rotating preview model of the current skin. LoadSkin replaces whatever
    /// children it has.
    /// </summary>
    public Transform BallSkinPos;
    public GameObject maskImg;
    public GameObject imgSignRed;
    public GameObject imgZuanPanRed;

    /// <summary>
    /// Set in Start. Almost every method below reads or writes through it, so they assume Start has
    /// run.
    /// </summary>
    StackBall_GameData data;
    object[] objs;

    public GameObject jingbixialuo;
    public GameObject jiasuxiaoguo;
    public GameObject zhanShiTx;

    /// <summary>
    /// Filled by isHavePlace with the first free slot, and read by BtnBuyBall right after that
    /// call. DropEggs and BuyBallByDiamond declare a local of the same name and leave this field
    /// alone.
    /// </summary>
    [HideInInspector]
    public Transform ballPlace;

    /// <summary>
    /// Promotion entries fetched by CheckSDKButtonStatus. A null entry means no promotion for that
    /// slot, and its button is hidden.
    /// </summary>
    private IPromoteAppData iPromoteAppData_1;
    private IPromoteAppData iPromoteAppData_2;


    private void OnEnable()
    {
    }

    void Start()
    {
        AudioManager.Instance.PlayMusic(1, true);
        print("main");

        // Banners are closed on entering this screen. The free-diamond button is enabled only if
        // its video ad is ready.
        LyAds.closeAllBannerAd();
        IsActiveAddDiaBtn();
        zhanShiTx.SetActive(false);

        //获取数据
        data = Singleton<StackBall_DataManager>.Instance.data;

        // Shows the next level to play; currentLv 5 gives "第5关".
        currentLvTxt.text = "第" + data.currentLv + "关";
        
        UptateInfo();

        //刷新金币和钻石
        MonoSingleton<TimersManager>.Instance.SetLoopableTimer(this, 1f, () =>
        {
            // Runs once a second, so the counters, red dots and effect toggles follow values that
            // change over time, such as the bonus end times.
            UptateInfo();

            // The UFO button is only ever switched on here, once the time-limited income
            // multiplier is zero.
            if (GameDataCol.Instance.IncomeBeiShu_XianShi == 0)
            {
                ufoBtn.SetActive(true);
            }
            
        });

        // Listeners are added once per Start. Each button handler plays click sound 21 before
        // opening its panel or acting.
        btnChangeSkin.onClick.AddListener(BtnChangeSkinClick);
        playBtn.onClick.AddListener(PlayBtnClick);
        setBtn.onClick.AddListener(SetBtnClick);
        btnStore.onClick.AddListener(BtnStoreClick);
        btn2bei.onClick.AddListener(Btn2BeiClick);
        btnVideoAddDia.onClick.AddListener(BtnVideoAddDiaClick);
        btnTask.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(21,1f);
            SignPanel.SetActive(true);
        });
        btnZhuanPan.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(21, 1f);
            LotteryPanel.SetActive(true);
        });
        btnBuyBall.onClick.AddListener(() =>
        {
            // Buys the cheapest level still sold: six below the player's top level, but at least
            // 1. At top level 9 this buys level 3; at level 4 it buys level 1. This matches how
            // RongHeBalls sets currentCanBuyBallLv.
            BtnBuyBall(Mathf.Max(data.currentPlayerLV-6,1));
        });
        //设置按钮
        CheckSDKButtonStatus();
        // After trying to open the promotion, the success flag goes into a local dictionary.
        // CheckSDKButtonStatus then fetches both promotions again, so the buttons reflect what is
        // offered now.
        promoBtn1.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlaySound(21, 1f);

                Dictionary<string, string> dic = new Dictionary<string, string>();
                if (iPromoteAppData_1.open())
                {
                    dic.Add("success", "1");
                }
                else
                {
                    dic.Add("success", "0");
                }

                CheckSDKButtonStatus();
            });

        promoBtn2.onClick.AddListener(
            () =>
            {
                AudioManager.Instance.PlaySound(21, 1f);
                
                Dictionary<string, string> dic = new Dictionary<string, string>();
                if (iPromoteAppData_2.open())
                {
                    dic.Add("success", "1");
                }
                else
                {
                    dic.Add("success", "0");
                }

                CheckSDKButtonStatus();
            });

        //加载皮肤
        LoadSkin();

        //定时掉落彩蛋
        MonoSingleton<TimersManager>.Instance.SetLoopableTimer(this, 40f, () =>
        {
            // Eggs fall only while the player's top level is above 3. Each 40-second tick puts a
            // level-31 egg in the first free slot, and 20 seconds later a level-32 egg, each only
            // if a slot is free.
            if (data.currentPlayerLV > 3)
            {
                Debug.Log("掉蛋");
                DropEggs(31);
                MonoSingleton<TimersManager>.Instance.SetTimer(this, 20f, () =>
                {
                    DropEggs(32);
                });
            }
        });

        // Runs last in Start. OpenLiXianPanel itself limits the offline panel to the first load.
        OpenLiXianPanel();
    }

    /// <summary>
    /// 设置打开大师领取红点
    /// </summary>
    void UpdataZuanPanRed()
    {
        // The red dot is hidden only when the stored Year, Month and Day all equal today's date. A
        // missing Year key or any mismatch shows it.
        if (PlayerPrefs.HasKey("Year"))
        {
            if (PlayerPrefs.GetInt("Year") == System.DateTime.Now.Year)
            {
                if (PlayerPrefs.GetInt("Month") == System.DateTime.Now.Month)
                {
                    if (PlayerPrefs.GetInt("Day") == System.DateTime.Now.Day)
                    {
                        imgZuanPanRed.SetActive(false);
                    }
                    else
                    {
                        imgZuanPanRed.SetActive(true);
                    }
                }
                else
                {
                    imgZuanPanRed.SetActive(true);
                }
            }
            else
            {
                imgZuanPanRed.SetActive(true);
            }
        }
        else
        {
            imgZuanPanRed.SetActive(true);
        }
    }

    public void OpenLiXianPanel()
    {
        //打开离线收益界面
        if (GameDataCol.Instance.LastLiXianTime != null && GameDataCol.Instance.isFirstLoad)
        {
            liXianPanl.SetActive(true);
            GameDataCol.Instance.isFirstLoad = false;
        }
    }

    private void BtnVideoAddDiaClick()
    {
        AudioManager.Instance.PlaySound(21, 1f);
        // A video that fails to open shows a toast. The reward comes only from the close callback,
        // and only when that callback reports the ad as rewarded.
        OpenAdResultCallback openCallback = delegate (bool isSucces)
        {
            if (!isSucces)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        OnAdCloseCallback closeCallback = delegate (bool isReward)
        {
            if (isReward)
            {
                // Grants 10 diamonds and saves. It then re-checks ad readiness, so the button is
                // disabled if no further ad is loaded.
                data.diamondCount += 10;
                Singleton<StackBall_DataManager>.Instance.SaveByJson();
                IsActiveAddDiaBtn();
            }
        };

        LyAds.openAd(Singleton<Const>.Instance.AdList[14], openCallback, closeCallback);
    }

    /// <summary>
    /// 设置钻石免费按钮是否显示
    /// </summary>
    void IsActiveAddDiaBtn()
    {
        // The button's third child is shown and hidden together with its interactable state, so it
        // appears only while an ad is ready.
        if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[14]))
        {
            btnVideoAddDia.interactable = true;
            btnVideoAddDia.transform.GetChild(2).gameObject.SetActive(true);
        }
        else
        {
            btnVideoAddDia.interactable = false;
            btnVideoAddDia.transform.GetChild(2).gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 释放炮弹
    /// </summary>
    public void DropEggs(int ballLv)
    {
        bool isHave = false;
        Transform ballPlace = null;
        // Same scan as isHavePlace: the first active slot, in child order, whose ball level is 0
        // or below. If no slot is free, the egg is dropped without any message.
        foreach (Transform item in Knapsack)
        {
            if (item.gameObject.activeInHierarchy)
            {
                if (item.GetComponent<StackBall_PackItemCol>().BallLv <= 0)
                {
                    //记录一个有位置的位置
                    isHave = true;
                    ballPlace = item;
                    break;
                }
            }
        }

        if (isHave)
        {
            int index = ballPlace.GetComponent<StackBall_PackItemCol>().BallIndex;
            // Writes the egg level into packList and updates that slot's view at once. It does not
            // change currentIncome.
            data.packList[index] = ballLv;
            ballPlace.GetComponent<StackBall_PackItemCol>().UpdateEggInfo(ballLv);
        }
    }

    /// <summary>
    /// 加载皮肤
    /// </summary>
    public void LoadSkin()
    {

        // Clears earlier preview models before adding the new one.
        foreach (Transform item in BallSkinPos)
        {
            Destroy(item.gameObject);
        }
        // The prefab name comes from the ball config entry for data.skinID, so the preview follows
        // whatever skinID holds. The new model is put on layer 9.
        GameObject ballYuan = Instantiate(Singleton<StackBall_ResManager>.Instance.LoadeGameObjectPrefabs(Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(data.skinID).BallSkin), BallSkinPos);
        ballYuan.layer = 9;

    }

    void Update()
    {
        // Spins the preview 40 degrees per second around the vertical axis, independent of frame
        // rate.
        BallSkinPos.Rotate(Vector3.up*40*Time.deltaTime);
    }

    public void UptateInfo()
    {
        UpdataZuanPanRed();

        //设置签到红点
        if (GameSign.isNeedSign(Singleton<Const>.Instance.modeId))
        {
            imgSignRed.SetActive(true);
        }
        else
        {
            imgSignRed.SetActive(false);
        }
        //设置加速特效光
        if (GameDataCol.Instance.JiaSuEndTime > Time.time)
        {
            // The speed-up and coin-fall effects stay on while their end times are still ahead of
            // Time.time.
            jiasuxiaoguo.SetActive(true);
        }
        else {jiasuxiaoguo.SetActive(false);}
        //设置金币下落
        if (GameDataCol.Instance.ShouYiEndTime > Time.time)
        {
            jingbixialuo.SetActive(true);
        }else {jingbixialuo.SetActive(false);}
        //刷新背包信息
        for (int i = 0; i < Knapsack.childCount; i++)
        {
            // packList encodes each slot: below 0 is locked and hidden, 0 is empty, and above 0 is
            // a ball level. The loop indexes packList by child position, so packList needs at
            // least as many entries as Knapsack has children.
            if (data.packList[i] >= 0)
            {
                Knapsack.GetChild(i).gameObject.SetActive(true);
                Knapsack.GetChild(i).GetComponent<StackBall_PackItemCol>().UpdateBallInfo(data.packList[i]);

                if (data.packList[i] == 0)
                {
                    // For an empty slot, the icon under the slot's first child is hidden, so only
                    // the frame shows.
                    Knapsack.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(false);
                }
                else
                {
                    Knapsack.GetChild(i).GetChild(0).GetChild(0).gameObject.SetActive(true);
                }
            }
            else
            {
                Knapsack.GetChild(i).gameObject.SetActive(false);
            }
        }

        //刷新当前要购买的球的图片
        imgCurrentBuyBall.overrideSprite = Singleton<StackBall_ResManager>.Instance.LoadBallSprits()[data.currentCanBuyBallLv];


        txtLv.text = data.currentPlayerLV + "";
        txtMoney.text = Singleton<NumberCol>.Instance.NumberFormat(Convert.ToUInt64(data.coinsCount));
        // The income per second shown is currentIncome times 1 plus all four bonus multipliers.
        // For example, 200 with IncomeBeiShu 0.5 and the others 0 shows 300/S.
        txtShouYi.text = Singleton<NumberCol>.Instance.NumberFormat(Convert.ToUInt64(Convert.ToUInt64(data.currentIncome) * (1 + data.IncomeBeiShu + data.JiaSuBeiShu + GameDataCol.Instance.IncomeBeiShu_XianShi + GameDataCol.Instance.JiaSuBeiShu_XianShi))) + "/S";
        txtDiamond.text = data.diamondCount + "";

        //刷新收益加成  加速加成 
        txtShouYiBaifenBi.text = "收益" + (int)(Math.Round((1 + data.IncomeBeiShu + GameDataCol.Instance.IncomeBeiShu_XianShi), 2, MidpointRounding.AwayFromZero) * 100) + "%";
        txtJiaSu.text = "加速" + (int)(Math.Round((1 + data.JiaSuBeiShu + GameDataCol.Instance.JiaSuBeiShu_XianShi), 2, MidpointRounding.AwayFromZero) * 100) + "%";

        //刷新购买第几个球的价格
        txtCurrentPrice.text = Singleton<NumberCol>.Instance.NumberFormat(Convert.ToUInt64(data.currentPriceList[data.currentCanBuyBallLv - 1]));

    }
    private void SaveData()
    {
        Singleton<StackBall_DataManager>.Instance.SaveByJson();
    }

    private void BtnChangeSkinClick()
    {
        AudioManager.Instance.PlaySound(21, 1f);
        ChangeSkinPanel.SetActive(true);
    }
    private void Btn2BeiClick()
    {
        AudioManager.Instance.PlaySound(21, 1f);
        ShouYiPanel.SetActive(true);
    }

    /// <summary>
    /// 买小球
    /// </summary>
    /// <param name="ballLv"></param>
    public void BtnBuyBall(int ballLv)
    {
        // A free slot is checked before money. With no slot the player gets tip 2; with too few
        // coins the upgrade-ball panel opens.
        AudioManager.Instance.PlaySound(21, 1f);
        // isHavePlace also stores the free slot in ballPlace, which the lines below rely on.
        if (isHavePlace())
        {
            // Prices are stored per level at index level minus 1. Coins and price are compared as
            // UInt64 after parsing their strings.
            if (Convert.ToUInt64(data.coinsCount) >= Convert.ToUInt64(data.currentPriceList[ballLv-1]))
            {
                print("购买成功");

                //图标变化
                ballPlace.GetComponent<StackBall_PackItemCol>().UpdateBallInfo(ballLv);

                //数据更新
                int index = ballPlace.GetComponent<StackBall_PackItemCol>().BallIndex;
                data.packList[index] = ballLv;
                // BuyBall writes packList[index] again and then does the coin, price and income
                // changes before redrawing.
                BuyBall(ballLv, index);
            }
            else
            {
                print("没钱买");
                UpBallPanel.SetActive(true);
            }
        }
        else
        {
            print("背包没位置");
            PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(2);
        }
    }

    /// <summary>
    /// 背包是否有空位
    /// </summary>
    /// <returns></returns>
    public bool isHavePlace()
    {
        bool isHave = false;
        foreach (Transform item in Knapsack)
        {
            if (item.gameObject.activeInHierarchy)
            {
                if (item.GetComponent<StackBall_PackItemCol>().BallLv <= 0)
                {
                    //记录一个有位置的位置
                    isHave = true;
                    // Left unchanged when no slot is free, so it may still point at an earlier
                    // slot. Callers use it only after a true return.
                    ballPlace = item;
                    break;
                }
            }
        }
        return isHave;
    }

    public void SellBall(int ballLv,int index)
    {
        // Selling refunds the config's BasicCoins. This is separate from the per-second Coins
        // value taken off income below.
        data.coinsCount = (Convert.ToUInt64(data.coinsCount) + Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(ballLv).BasicCoins) + "";
        //更改背包列表
        data.packList[index] = 0;

        // Income drops by the same Coins amount that BuyBall and GetBall add for that level.
        data.currentIncome = (Convert.ToUInt64(data.currentIncome) - Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(ballLv).Coins) + "";
        UptateInfo();
    }

    /// <summary>
    /// Deducts the current price, raises that level's price by a tenth in integer arithmetic, adds
    /// the level's Coins to income and fills the slot. A price of 100 becomes 110; 15 becomes 16,
    /// since 165/10 truncates. The coin check is left to the caller.
    /// </summary>
    public void BuyBall(int ballLv, int index)
    {
        //扣钱
        data.coinsCount = (Convert.ToUInt64(data.coinsCount) - Convert.ToUInt64(data.currentPriceList[ballLv-1])) + "";
        //当前球涨价
        data.currentPriceList[ballLv - 1] = (Convert.ToUInt64(data.currentPriceList[ballLv - 1])*11/10) + "";

        //增加收益
        data.currentIncome = (Convert.ToUInt64(data.currentIncome) + Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(ballLv).Coins) + "";

        //更改背包列表
        data.packList[index] = ballLv;
        UptateInfo();
    }

    /// <summary>
    /// 隐藏展示特效
    /// </summary>
    public void DisableZhanShiTX()
    {
        zhanShiTx.SetActive(false);
    }

    /// <summary>
    /// 获得新皮肤
    /// </summary>
    public void GetNewSkin()
    {
        // The skin id is set to the player's top level, so the preview shows the skin of the
        // highest level reached.
        data.skinID = data.currentPlayerLV;
        LoadSkin();
        zhanShiTx.SetActive(true);
        // Invoke finds DisableZhanShiTX by name after 3 seconds, so renaming that method means
        // changing this string too.
        this.Invoke("DisableZhanShiTX", 3f);
    }

    /// <summary>
    /// Merges two balls of startBallLv into one of the next level. Income loses twice the old
    /// level's Coins and gains the new level's Coins. With Coins 5 and 12, income rises by 2.
    /// </summary>
    public void RongHeBalls(int startBallLv, int firstIndex, int lastIndex)
    {
        //收益收回
        data.currentIncome = (Convert.ToUInt64(data.currentIncome) - Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(startBallLv).Coins  * 2) + "";
        //新增收益
        data.currentIncome = (Convert.ToUInt64(data.currentIncome) + Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(startBallLv+1).Coins) + "";


        //改变当前最高等级
        if ((startBallLv + 1) > data.currentPlayerLV)
        {
            // Reaching a new top level does several things. It raises currentPlayerLV, sets the
            // buy button six levels behind it (at least 1), saves, and opens the new-skin panel.
            print("升级");
            AudioManager.Instance.PlaySound(16, 1f);

            data.currentPlayerLV = startBallLv + 1;

            //刷新购买按钮等级
            data.currentCanBuyBallLv = Mathf.Max(data.currentPlayerLV - 6, 1);

            Singleton<StackBall_DataManager>.Instance.SaveByJson();
            GetNewSkinPanel.SetActive(true);

            // Levels 2 to 6 each unlock slot level+2 if it is still locked. Level 2 opens slot 4
            // and level 6 opens slot 8.
            switch (data.currentPlayerLV)
            {
                case 2:
                    if (data.packList[data.currentPlayerLV + 2] < 0)
                    {
                        UnlockPos(data.currentPlayerLV + 2);
                    }
                    PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(3);
                    break;
                case 3:
                    if (data.packList[data.currentPlayerLV + 2] < 0)
                    {
                        UnlockPos(data.currentPlayerLV + 2);
                    }
                    PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(3);
                    print("解锁6号位");
                    break;
                case 4:
                    if (data.packList[data.currentPlayerLV + 2] < 0)
                    {
                        UnlockPos(data.currentPlayerLV + 2);
                    }
                    PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(3);
                    print("解锁7号位");
                    break;
                case 5:
                    if (data.packList[data.currentPlayerLV + 2] < 0)
                    {
                        UnlockPos(data.currentPlayerLV + 2);
                    }
                    PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(3);
                    print("解锁8号位");
                    break;
                case 6:
                    if (data.packList[data.currentPlayerLV + 2] < 0)
                    {
                        UnlockPos(data.currentPlayerLV + 2);
                    }
                    PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(3);
                    print("解锁9号位");
                    break;

            }
        }
        else
        {
            print("合成   没升级");
            AudioManager.Instance.PlaySound(17, 1f);
        }
        //合成数据
        data.packList[firstIndex] = 0;
        // The ball at firstIndex is used up and the merged ball is placed at lastIndex.
        data.packList[lastIndex] = startBallLv + 1;

        GameObject spawmObj = PathologicalGames.PoolManager.Pools["UITX"].Spawn("hecheng-gx").gameObject;
        // The pooled merge effect is placed at the target slot's position.
        spawmObj.transform.position = Knapsack.GetChild(lastIndex).transform.position;
        UptateInfo();
    }

    /// <summary>
    /// 解锁新位置
    /// </summary>
    /// <param name="index"></param>
    public void UnlockPos(int index)
    {
        // Only a locked (negative) slot is opened. Calling this on an open slot just redraws.
        if (data.packList[index] < 0)
        {
            data.packList[index] = 0;
            PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(3);
            print("解锁新位置");
        }
        UptateInfo();
    }

    /// <summary>
    /// 拖拽球交换位置
    /// </summary>
    /// <param name="firstBallLv"></param>
    /// <param name="lastBallLv"></param>
    /// <param name="firstIndex"></param>
    /// <param name="lastIndex"></param>
    public void ChangePos(int firstBallLv, int lastBallLv, int firstIndex, int lastIndex)
    {
        // Swaps the two levels in packList; the slot views follow on the UptateInfo call.
        data.packList[firstIndex] = lastBallLv;
        data.packList[lastIndex] = firstBallLv;
        UptateInfo();
    }

    /// <summary>
    /// 增加收益成倍
    /// </summary>
    /// <param name="value"></param>
    public void IncomeZengBei(float value,bool isXianShi)
    {
        // A permanent bonus replaces the stored IncomeBeiShu rather than adding to it. With
        // isXianShi true nothing is stored and only the display refreshes.
        if (isXianShi == false)
        {
            data.IncomeBeiShu = value;
        }

        UptateInfo();
    }

    /// <summary>
    /// 增加加速成倍
    /// </summary>
    /// <param name="value"></param>
    public void JiaSuZengBei(float value, bool isXianShi)
    {
        // Same rule as IncomeZengBei, applied to the speed-up multiplier JiaSuBeiShu.
        if (isXianShi == false)
        {
            data.JiaSuBeiShu = value;
        }
        UptateInfo();
    }

    //设置按钮
    private void SetBtnClick()
    {
        AudioManager.Instance.PlaySound(21, 1f);
        SetPanel.SetActive(true);
    }

    //开始游戏按钮
    private void PlayBtnClick()
    {
        AudioManager.Instance.PlaySound(21, 1f);
        // Loads the game scene by its exact name, so the scene must be in the build under that
        // name.
        SceneManager.LoadScene("StackBall_GameScence");
    }

    #region 回收按钮特效
    //进入按钮
    public void PointEnterBtnRecycle()
    {
        // Enlarges the recycle button to 1.2 times while the pointer is over it.
        // PointExitBtnRecycle restores scale 1.
        btnRecycle.transform.localScale = Vector3.one * 1.2f;
    }

    //退出按钮
    public void PointExitBtnRecycle()
    {
        btnRecycle.transform.localScale = Vector3.one;
    }
    #endregion

    //商店按钮
    public void BtnStoreClick()
    {
        AudioManager.Instance.PlaySound(21, 1f);
        StorePanel.SetActive(true);
    }

    //获得新球
    public void GetBall(int ballLv,int index)
    {
        //增加收益
        data.currentIncome = (Convert.ToUInt64(data.currentIncome) + Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(ballLv).Coins) + "";

        //更改背包列表
        data.packList[index] = ballLv;
        // Unlike BuyBall, this adds the ball's income without touching coins or prices.
        UptateInfo();
    }

    /// <summary>
    /// 广告和钻石强买球
    /// </summary>
    /// <param name="ballLv"></param>
    /// <param name="diacount"></param>
    /// <param name="isAds"></param>
    public void BuyBallByDiamond(int ballLv, int diacount, bool isAds, bool isLottery = false)
    {
        //有没有位置
        AudioManager.Instance.PlaySound(21, 1f);
        // Finds the first free active slot, as isHavePlace does, but keeps it in a local
        // ballPlace.
        bool isHave = false;
        Transform ballPlace = null;
        foreach (Transform item in Knapsack)
        {
            if (item.gameObject.activeInHierarchy)
            {
                if (item.GetComponent<StackBall_PackItemCol>().BallLv <= 0)
                {
                    //记录一个有位置的位置
                    isHave = true;
                    ballPlace = item;
                    break;
                }
            }
        }

        if (isHave)
        {
            // Ad and lottery rewards place the ball for free. isAds is checked first, so isLottery
            // matters only when isAds is false.
            if (isAds)
            {
                //图标变化
                ballPlace.GetComponent<StackBall_PackItemCol>().UpdateBallInfo(ballLv);

                //获得球
                int index = ballPlace.GetComponent<StackBall_PackItemCol>().BallIndex;
                data.packList[index] = ballLv;

                GetBall(ballLv, index);
            }
            else if (isLottery)
            {
                //图标变化
                ballPlace.GetComponent<StackBall_PackItemCol>().UpdateBallInfo(ballLv);

                //获得球
                int index = ballPlace.GetComponent<StackBall_PackItemCol>().BallIndex;
                data.packList[index] = ballLv;

                GetBall(ballLv, index);
            }
            else
            {
                // The paid path checks for 10 diamonds when diacount is 10 and for 20 otherwise,
                // then subtracts diacount. With 25 diamonds and diacount 20, 5 remain. Too few
                // diamonds opens the upgrade-ball panel.
                if (diacount == 10)
                {
                    if (data.diamondCount >= 10)
                    {
                        //图标变化
                        ballPlace.GetComponent<StackBall_PackItemCol>().UpdateBallInfo(ballLv);

                        //获得球
                        int index = ballPlace.GetComponent<StackBall_PackItemCol>().BallIndex;
                        data.packList[index] = ballLv;
                        data.diamondCount -= diacount;

                        GetBall(ballLv, index);
                    }
                    else
                    {
                        UpBallPanel.SetActive(true);
                    }


                }
                else
                {

                    if (data.diamondCount >= 20)
                    {
                        //图标变化
                        ballPlace.GetComponent<StackBall_PackItemCol>().UpdateBallInfo(ballLv);

                        //获得球
                        int index = ballPlace.GetComponent<StackBall_PackItemCol>().BallIndex;
                        data.packList[index] = ballLv;
                        data.diamondCount -= diacount;

                        GetBall(ballLv, index);
                    }
                    else
                    {
                        UpBallPanel.SetActive(true);
                    }
                }
            }
        }
        else
        {
            // No free slot shows tip 2, as in BtnBuyBall.
            PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(2);
        }
    }

    /// <summary>
    /// 刷新推广按钮
    /// </summary>
    private void CheckSDKButtonStatus()
    {

        //弹出的按钮
        iPromoteAppData_1 = LyGames.fetchPromoteAppData("1");
        // Both entries are fetched again on each call. A non-null entry shows its button and
        // starts downloading its icon.
        iPromoteAppData_2 = LyGames.fetchPromoteAppData("2");

        if (iPromoteAppData_1 != null)
        {
            promoBtn1.gameObject.SetActive(true);
            StartCoroutine(CheckSDKButtonCoroutine(promoBtn1, iPromoteAppData_1.getIconPath()));
        }
        else
        {
            promoBtn1.gameObject.SetActive(false);
        }

        if (iPromoteAppData_2 != null)
        {
            promoBtn2.gameObject.SetActive(true);
            StartCoroutine(CheckSDKButtonCoroutine(promoBtn2, iPromoteAppData_2.getIconPath()));
        }
        else
        {
            promoBtn2.gameObject.SetActive(false);
        }

    }

    private IEnumerator CheckSDKButtonCoroutine(Button button, string url)
    {
        WWW targetFile = new WWW(url);
        // WWW is polled each frame until done. A failed download leaves the button as it is.
        yield return new WaitUntil(() => targetFile.isDone);
        if (!string.IsNullOrEmpty(targetFile.error))
        {
            targetFile.Dispose();
            yield break;
        }

        Texture2D tempTexture = targetFile.texture;
        targetFile.Dispose();
        // The sprite covers the whole texture with its pivot at the centre. SetNativeSize then
        // resizes the Image to the texture's pixel size.
        Sprite tempSprite = Sprite.Create(tempTexture, new UnityEngine.Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.5f, 0.5f));

        Image image = button.GetComponent<Image>();
        image.sprite = tempSprite;
        image.SetNativeSize();

        // Re-activates the button if it was hidden while the download ran, unless its promotion
        // has gone since.
        if (button.gameObject.activeInHierarchy == false && (button == promoBtn1 ? iPromoteAppData_1 : iPromoteAppData_2) != null)
        {
            //根节点开启后，子节点图片才能显示
            button.gameObject.SetActive(true);
            Debug.Log(button.name + " enabled.");
        }
    }

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
