using lygame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The purple egg's offer: watch a video to get ball BallLv into slot BallIndex.
/// </summary>
public class StackBall_ColorEggPanel : MonoBehaviour
{
    public int BallLv;
    public int BallIndex;

    public Button getBtn;
    public Button closeBtn;

    void Awake()
    {
        getBtn.onClick.AddListener(GetBallByVideoClick);
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    private void GetBallByVideoClick()
    {
        AudioManager.Instance.PlaySound(21);
        OpenAdResultCallback openCallback = delegate (bool isSucces)
        {
            if (!isSucces)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };
        // The ball is given only when the video reports a reward.
        OnAdCloseCallback closeCallback = delegate (bool isReward)
        {
            if (isReward)
            {
                MonoSingleton<StackBall_MainPanel>.Instance.GetBall(BallLv, BallIndex);
                gameObject.SetActive(false);
            }
        };
        LyAds.openAd(Singleton<Const>.Instance.AdList[11], openCallback, closeCallback);
    }

    private void CloseBtnClick()
    {
        AudioManager.Instance.PlaySound(21);
        gameObject.SetActive(false);
    }
}
