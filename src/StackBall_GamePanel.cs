using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD; BallControl and the game manager drive its parts.
/// </summary>
public class StackBall_GamePanel : MonoSingleton<StackBall_GamePanel>
{
    public Image invincibleImg;
    public GameObject imgStartTip;
    public GameObject imgSld;
    public GameObject flyImg;
    public Image imgLvSld;
    public Text txtCurrentScore;
    public Text diaCount;

    private void OnEnable()
    {
        diaCount.text = Singleton<StackBall_DataManager>.Instance.data.diamondCount + "";
    }

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
