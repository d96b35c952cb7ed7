using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lottery's prize view. typeID 0 and 4 are a ball (ballID); 1, 2 and 3 are 2, 5 and 50
/// diamonds.
/// </summary>
public class StackBall_GetPrizePanel : MonoBehaviour
{
    public int ballID;
    public int typeID;

    public Image prizeImg;
    public Text prizeTxt;

    private int[] diamonds = { 0, 2, 5, 50 };

    private void OnEnable()
    {
        if (typeID == 0 || typeID == 4)
        {
            prizeImg.sprite = Singleton<StackBall_ResManager>.Instance.LoadBallSprits()[ballID];
            prizeTxt.text = "Lv." + ballID;
        }
        else
        {
            prizeImg.sprite = Singleton<StackBall_ResManager>.Instance.LoadSprits("diamond");
            prizeTxt.text = "x" + diamonds[typeID];
        }
    }
}
