/*
 * Drives one backpack slot, which shows a ball, an egg or nothing according to BallLv, and handles
 * dragging its ball image to sell, swap or merge. Drag input arrives through DragStart, then Drag,
 * then DragEnd. The shared maskImg on StackBall_MainPanel is switched on for the length of a drag.
 * At the drop, DragEnd picks the nearest active slot under the imgKnapsack pack, or the recycle
 * button, and hands the result to StackBall_MainPanel. Clicking an egg slot rolls a ball level
 * from the player level and either places the ball or opens the ColorEggPanel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using PathologicalGames;
using Timers;

public class StackBall_PackItemCol : MonoBehaviour {

    /// <summary>
    /// Decides what ChangeInfo draws: 1 to 30 is a ball, 31 and 32 are eggs, and any other value,
    /// such as 0, is an empty slot.
    /// </summary>
    public int BallLv;
    /// <summary>
    /// Identifies this slot to StackBall_MainPanel. DragEnd compares it with the nearest slot's
    /// index to detect a drop back onto itself.
    /// </summary>
    public int BallIndex;

    private Transform imgBall;
    private Transform imgEgg;
    private Transform parent;
    private Transform pack;
    private Text txtLv;  //蛋没有
    private Transform btnRecycle;

    private Vector3 touchOffset;
    private RectTransform imgBallRT;
    private StackBall_GameData data;
	private GameObject huangDanParticle; //黄蛋背景粒子
    private GameObject ziDanParticle; //紫蛋背景粒子
    private Vector3 offset;
    /// <summary>
    /// Relies on a fixed child order in the prefab. Child 1 is the egg image, child 2 is the ball
    /// image and child 3 holds the level Text as its first child, so reordering the prefab breaks
    /// these lookups.
    /// </summary>
    private void Awake()
    {
        parent = GameObject.Find("Canvas/MainPanel/Panel").transform;
        pack = parent.Find("imgKnapsack");
        imgBall = transform.GetChild(2);
        imgEgg = transform.GetChild(1);
        imgBallRT = imgBall.GetComponent<RectTransform>();
        txtLv = transform.GetChild(3).GetChild(0).GetComponent<Text>();
        txtLv.text = BallLv + "";
        btnRecycle = parent.Find("btnRecycle");
        huangDanParticle = transform.Find("huangdang").gameObject;
        ziDanParticle = transform.Find("zidang").gameObject;
    }

    private void OnEnable()
    {
        // Caches the shared game data each time the slot is enabled. EggsEventClick and the two
        // level rolls read currentPlayerLV from it.
        data = Singleton<StackBall_DataManager>.Instance.data;
    }

    // Update is called once per frame
    void Update()
    {
     
    }

    public void ChangeInfo()
    {
        // The sprite table is indexed directly by BallLv, so it needs entries up to index 32.
        if (BallLv > 0 && BallLv <= 30)
        {
            imgBall.transform.localScale = Vector3.one;
            imgBall.transform.localRotation = Quaternion.Euler(0, 0, 0);
            imgBall.gameObject.SetActive(true);
            imgBall.GetComponent<Animator>().SetBool("isEgg", false);
            huangDanParticle.SetActive(false);
            ziDanParticle.SetActive(false);
            txtLv.transform.parent.gameObject.SetActive(true);
 
            txtLv.text = BallLv + "";
            imgBall.GetComponent<Image>().overrideSprite = Singleton<StackBall_ResManager>.Instance.LoadBallSprits()[BallLv];

            // The coin multiplier is 1 plus four bonus terms. For example, an IncomeBeiShu of 0.5
            // with the other three at 0 gives 1.5, and a config Coins value of 200 shows as
            // "+300". The ulong cast drops any fraction.
            double coinBeiShu = 1 + Singleton<StackBall_DataManager>.Instance.data.IncomeBeiShu + GameDataCol.Instance.IncomeBeiShu_XianShi +
                                Singleton<StackBall_DataManager>.Instance.data.JiaSuBeiShu+ GameDataCol.Instance.JiaSuBeiShu_XianShi;
            imgBall.GetChild(0).GetComponent<Text>().text = "+" + Singleton<NumberCol>.Instance.NumberFormat((ulong)(Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(BallLv).Coins * coinBeiShu));
        }
        else if (BallLv > 30 && BallLv <= 32)   //显示蛋
        {
            imgBall.transform.localScale = Vector3.one;
            imgBall.gameObject.SetActive(true);
            imgBall.GetComponent<Animator>().SetBool("isEgg", true);

            txtLv.transform.parent.gameObject.SetActive(false);
            if (BallLv == 31)
            {
                huangDanParticle.SetActive(true);
                ziDanParticle.SetActive(false);
            }
            else
            {
                huangDanParticle.SetActive(false);
                ziDanParticle.SetActive(true);
            }
            imgBall.GetComponent<Image>().overrideSprite = Singleton<StackBall_ResManager>.Instance.LoadBallSprits()[BallLv];
            imgBall.GetChild(0).GetComponent<Text>().text = " ";
        }
        else   //空位
        {
            imgBall.transform.localRotation = Quaternion.Euler(0, 0, 0);
            imgBall.gameObject.SetActive(false);
            huangDanParticle.SetActive(false);
            ziDanParticle.SetActive(false);
            txtLv.transform.parent.gameObject.SetActive(false);
        }
    }

    public void DragStart()
    {
        // The active mask works as a drag lock. A second DragStart is ignored until DragEnd
        // switches the mask off.
        if (!MonoSingleton<StackBall_MainPanel>.Instance.maskImg.activeInHierarchy)
        {
            MonoSingleton<StackBall_MainPanel>.Instance.maskImg.SetActive(true);
            if (Input.touchCount == 1)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                     // touchOffset is captured only on the first touch frame; if that frame is
                     // missed, the previous drag's touchOffset is reused.
                     touchOffset = Camera.main.ScreenToWorldPoint(Input.mousePosition) - imgBall.transform.position;
                }

            }
            // Turns off raycasts on the dragged image so it does not intercept pointer hits while
            // it follows the finger.
            imgBall.GetComponent<Image>().raycastTarget = false;
           
            offset = this.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // Reparents the image to the panel and makes it the last sibling, so it draws above
            // every slot while dragged.
            imgBall.SetParent(parent);
            imgBall.SetAsLastSibling();
        }
    }
    Vector3 v3;
    public void Drag()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Moves the image only in frames where the single touch reports Moved, keeping the
                // grab offset captured in DragStart.
                imgBall.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) - touchOffset;
                
                 // Forces the anchored z back to 0 after the world-space move, so the image stays
                 // on the canvas plane.
                 v3 = imgBallRT.anchoredPosition3D;
                imgBallRT.anchoredPosition3D = new Vector3(v3.x,v3.y,0);
            }
        }
    }

    public void UpdateBallInfo(int balllv)
    {
        BallLv = balllv;
        ChangeInfo();
    }
    public void UpdateEggInfo(int balllv)
    {
        BallLv = balllv;
        imgBall.GetComponent<Animator>().SetBool("isEgg",true);
        imgBall.transform.localScale = Vector3.one;
        imgEgg.gameObject.SetActive(true);
        imgEgg.GetComponent<Image>().overrideSprite = Singleton<StackBall_ResManager>.Instance.LoadBallSprits()[BallLv];
        // After 0.7 seconds, the pop-in image is hidden and the egg sprite is moved onto imgBall
        // with no level label or coin text.
        MonoSingleton<TimersManager>.Instance.SetTimer(this, 0.7f,  ()=> {
            imgEgg.gameObject.SetActive(false);
            imgBall.gameObject.SetActive(true);
            txtLv.transform.parent.gameObject.SetActive(false);
            imgBall.GetComponent<Image>().overrideSprite = Singleton<StackBall_ResManager>.Instance.LoadBallSprits()[BallLv];
            imgBall.GetChild(0).GetComponent<Text>().text = " ";
        } );
    }

    private Transform minDicItem;
    /// <summary>
    /// Serves as a search cap: a slot more than 20000 units from the drop point is never chosen.
    /// </summary>
    private float minValue = 20000;
    public void DragEnd()
    {
        MonoSingleton<StackBall_MainPanel>.Instance.maskImg.SetActive(false);
        imgBall.GetComponent<Image>().raycastTarget = true;
        // Defaults to this slot, so if no active slot is in range, the drop counts as a return to
        // the original position.
        minDicItem = transform;
        minValue = 20000;
        
        foreach (Transform item in pack)
        {
            // Skips inactive slots, so hidden slots can never receive a drop.
            if (Vector3.Distance(imgBall.position, item.position ) < minValue && item.gameObject.activeInHierarchy)
            {
                minValue = Vector3.Distance(imgBall.position, item.position);
                minDicItem = item;
            }
        }

        // Wins only when the recycle button is closer than the nearest slot and the level is 30 or
        // less, so eggs (31, 32) cannot be sold.
        if (Vector3.Distance(imgBall.position,btnRecycle.position) < minValue && this.BallLv <= 30)
        {
            print("出售球球");
            minDicItem = btnRecycle;
            MonoSingleton<StackBall_MainPanel>.Instance.SellBall(BallLv,BallIndex);
            PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(5);
        }
        else
        {
            //最近的是自己的位置
            if (minDicItem.GetComponent<StackBall_PackItemCol>().BallIndex == BallIndex)
            {
                print("回到原位置");
            }
            else 
            {
                //判断这两个球是不是等级一样  如果是 融合   如果不一样  交换位置
                if (minDicItem.GetComponent<StackBall_PackItemCol>().BallLv != BallLv)
                {
                    print("两球等级不相等  换位置 ");
                    MonoSingleton<StackBall_MainPanel>.Instance.ChangePos(BallLv, minDicItem.GetComponent<StackBall_PackItemCol>().BallLv, BallIndex, minDicItem.GetComponent<StackBall_PackItemCol>().BallIndex);
                }
                else  //相同
                {
                    print("两球等级===  融合 ");
                    // Merging needs a level below 30. Two level-30 balls stay where they are.
                    if (BallLv < 30)
                    {
                        MonoSingleton<StackBall_MainPanel>.Instance.RongHeBalls(BallLv, BallIndex, minDicItem.GetComponent<StackBall_PackItemCol>().BallIndex);
                        // Clears the local level at once, so the slot reads as empty before the
                        // main panel redraws it.
                        BallLv = 0;//融合之后  这个球的等级为0
                    }
                    else
                    {
                        print("达到最大等级  不能融合");
                    }
                    
                }
            }

        }

        // Returns the image to this slot and centres it, whatever the outcome of the drop.
        imgBall.SetParent(transform);
        imgBall.localPosition = Vector3.zero;
    }

    
    /// <summary>
    /// 点击之后 让 蛋变成 球  然后用播放 球的动效
    /// </summary>
    public void EggsEventClick()
    {
        //黄蛋和紫蛋点击   可以生成球
        if (BallLv > 30)
        {
            AudioManager.Instance.PlaySound(21);
            imgBall.GetComponent<Animator>().SetBool("isEgg", false);
            imgBall.transform.localRotation = Quaternion.Euler(0, 0, 0);
            huangDanParticle.SetActive(false);
            ziDanParticle.SetActive(false);
            if (BallLv == 31)
            {
                // A player level of 7 or less always gives a level-1 ball. Higher levels roll from
                // the table in GetBallLvID.
                if (data.currentPlayerLV > 7 )
                {
                    BallLv = GetBallLvID();
                }
                else
                {
                    BallLv = 1;
                }
                MonoSingleton<StackBall_MainPanel>.Instance.GetBall(BallLv, BallIndex);
            }
            else if (BallLv == 32)
            {
                if (data.currentPlayerLV > 7)
                {
                    BallLv = GetVideoBallID();
                }
                else
                {
                    BallLv = 1;
                }
                // Level 32 does not place the ball here. It passes the rolled level and this index
                // to the ColorEggPanel and shows that panel.
                MonoSingleton<StackBall_MainPanel>.Instance.ColorEggPanel.GetComponent<StackBall_ColorEggPanel>().BallLv = BallLv;
                MonoSingleton<StackBall_MainPanel>.Instance.ColorEggPanel.GetComponent<StackBall_ColorEggPanel>().BallIndex = BallIndex;
                MonoSingleton<StackBall_MainPanel>.Instance.ColorEggPanel.SetActive(true);
            }
        }
    }

    public int GetBallLvID()
    {
        // Seven of the ten entries are level minus 6, two are minus 5 and one is minus 7. For
        // player level 10, this yields 4 with 70%, 5 with 20% and 3 with 10%. The int overload's
        // upper bound is exclusive, so the index runs from 0 to 9.
        int[] BallId = new int[10] {data.currentPlayerLV-6,
        data.currentPlayerLV - 5, data.currentPlayerLV - 6, data.currentPlayerLV - 6,
        data.currentPlayerLV - 5, data.currentPlayerLV - 6, data.currentPlayerLV - 6,
        data.currentPlayerLV - 7, data.currentPlayerLV - 6, data.currentPlayerLV - 6
        };
        int index = UnityEngine.Random.RandomRange(0, BallId.Length);
        Debug.Log(index);
        return BallId[index];
    }

    public int GetVideoBallID()
    {
        // Seven entries are level minus 5 and three are minus 4. For player level 10, this yields
        // 5 with 70% and 6 with 30%.
        int[] BallId = new int[10] {data.currentPlayerLV-5,
        data.currentPlayerLV - 5, data.currentPlayerLV - 4, data.currentPlayerLV - 5,
        data.currentPlayerLV - 4, data.currentPlayerLV - 5, data.currentPlayerLV - 5,
        data.currentPlayerLV - 4, data.currentPlayerLV - 5, data.currentPlayerLV - 5,
        };
        return BallId[UnityEngine.Random.RandomRange(0, BallId.Length)];
    }


}
