using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store: one card for each buyable entry of the saved card list, rebuilt on enable and after
/// each purchase.
/// </summary>
public class StackBall_StorePanel : MonoBehaviour
{
    public Button closeBtn;
    /// <summary>The card list; five levels below the panel, so each card sits six parents below.</summary>
    public Transform content;

    void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    private void OnEnable()
    {
        InitCardList();
    }

    public void InitCardList()
    {
        // Destroy is deferred, so the old cards go at the end of the frame.
        foreach (Transform item in content)
        {
            Destroy(item.gameObject);
        }
        foreach (DataBase.StoreConfigDefine card in Singleton<StackBall_DataManager>.Instance.storeData.cardInfo)
        {
            if (card.isCanBuy)
            {
                GameObject cardObj = Instantiate(Singleton<StackBall_ResManager>.Instance.LoadeGameObjectPrefabs("Prefabs/StoreCard"), content);
                // Named after its card, so that each buy button can be told apart by name.
                cardObj.name = "StoreCard" + card.ID;
                StackBall_OtherItemsCol item = cardObj.GetComponent<StackBall_OtherItemsCol>();
                item.currentItemID = card.ID;
                item.InitItem();
            }
        }
    }

    private void CloseBtnClick()
    {
        AudioManager.Instance.PlaySound(21);
        gameObject.SetActive(false);
    }
}
