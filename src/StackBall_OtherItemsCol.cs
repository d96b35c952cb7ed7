/*
 * Runs one store card: shows its picture, name, effect text and price from the store config for
 * currentItemID, and handles buying it with diamonds. A purchase applies the card's effect through
 * StackBall_MainPanel. It then edits the saved card list so the bought card is replaced by its
 * next level or removed. Finally it saves and asks the store panel to rebuild its cards.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StackBall_OtherItemsCol : MonoBehaviour
{
    public int currentItemID;

    public Image cardImg;
    public Text cardName;
    public Text priceTxt;
    public Text escriptionTxt;

    public Button buyBtn;

    StackBall_StorePanel storePanel;
    StackBall_StoreData storeData;

    StackBall_GameData data;
    void Awake()
    {
        // The store panel is found six parents up, so this item must stay at that depth under it.
        storePanel = transform.parent.parent.parent.parent.parent.parent.GetComponent<StackBall_StorePanel>();
        buyBtn.onClick.AddListener(BuyBallClick);

        data = Singleton<StackBall_DataManager>.Instance.data;
    }

    public void InitItem()
    {
        // Card sprites are ordered by id starting from 1, so id 1 uses sprite 0.
        cardImg.sprite = Singleton<StackBall_ResManager>.Instance.LoadCardsSprits()[currentItemID-1];
        cardName.text = Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).CardName;
        escriptionTxt.text = Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).Effect;
        priceTxt.text = Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).Price +"";
    }
     
    private void BuyBallClick()
    {
        AudioManager.Instance.PlaySound(21, 1f);
        storeData = Singleton<StackBall_DataManager>.Instance.storeData;
        print(data.diamondCount);
        if (data.diamondCount>= Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).Price)
        {
            // Income is the card's effect value: a multiplier for speed-up or income cards, and a
            // slot index for position cards.
            float value = (float)Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).Income;

            //钻石减少
            data.diamondCount -= Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).Price;

            // CardType is stored as an enum name and parsed. A type outside these three cases
            // applies no effect.
            switch ((CardsType)Enum.Parse(typeof(CardsType), Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).CardType))
            {
                case CardsType.Accelerate:
                    StackBall_MainPanel.Instance.JiaSuZengBei(value,false);
                    break;
                case CardsType.AddMoney:
                    StackBall_MainPanel.Instance.IncomeZengBei(value, false);
                    break;
                case CardsType.AddPosition:
                    StackBall_MainPanel.Instance.UnlockPos((int)value);
                    break;
            }
            //判断是否有下一个上级卡

            if (Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).NextLvID != 0)
            {
                // Marks the bought card unavailable and searches from its position for its next
                // level. The two are swapped and the bought card removed, so the next level takes
                // its place. With [A, B, C] and A's next being C, the swap gives [C, B, A] and
                // removal gives [C, B].
                for (int i = 0; i < storeData.cardInfo.Count; i++)
                {
                    if (storeData.cardInfo[i].ID == currentItemID)
                    {
                        storeData.cardInfo[i].isCanBuy = false;

                        for (int j = i; j < storeData.cardInfo.Count; j++)
                        {
                            if (storeData.cardInfo[j].ID == Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigData(currentItemID).NextLvID)
                            {
                                storeData.cardInfo[j].isCanBuy = true;

                                //交换位置
                                DataBase.StoreConfigDefine data = storeData.cardInfo[i];
                                storeData.cardInfo[i] = storeData.cardInfo[j];
                                storeData.cardInfo[j] = data;

                                storeData.cardInfo.RemoveAt(j);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            else
            {
                // A card with no next level is marked unavailable and removed from the list.
                for (int i = 0; i < storeData.cardInfo.Count; i++)
                {
                    if (storeData.cardInfo[i].ID == currentItemID)
                    {
                        storeData.cardInfo[i].isCanBuy = false;
                        storeData.cardInfo.RemoveAt(i);
                        break;
                    }
                }
            }


            //数据存储
            Singleton<StackBall_DataManager>.Instance.storeData = storeData;
            // Store data and game data are both saved before the store panel redraws its list.
            Singleton<StackBall_DataManager>.Instance.SaveStorerData();
            Singleton<StackBall_DataManager>.Instance.SaveByJson();

            //刷新商店
            storePanel.InitCardList();
        }
        else
        {
            // Too few diamonds shows tip 1 and changes nothing.
            PathologicalGames.PoolManager.Pools["Tips"].Spawn("Tip").GetComponent<UITipCol>().TxtInfo(1);
        }
    }
}
