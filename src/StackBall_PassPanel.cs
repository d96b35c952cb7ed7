/*
 * Runs the level-complete panel. Each show opens the ad at AdList[2], fills in the current level,
 * score, best score and diamonds, and offers the video button only when the ad at AdList[4] is
 * ready. Next awards 5 diamonds and a rewarded video awards 15. Either way a diamond icon flies
 * for one second to the game panel's counter, and only when it lands is the reward added, saved,
 * the panel hidden and a Win restart requested. Back clears the running score and loads the main
 * scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class StackBall_PassPanel : MonoBehaviour
{

    public Text currentLvTxt;//当前等级
    public Text countTxt;//当前分数
    public Text maxScoreTxt;//最高分
    public Text diaCount;//钻石数量
    public Text txtGetDiaCount;
    public Button nextBtn;//下一关
    public Button videoNextBtn;//看视频 得到双倍分数
    public Button shareBtn;//分享
    public Button backBtn;//返回主界面
    public Transform diamondImg;
    public Transform imgLightBg; //背景光效

    private StackBall_GameData data;
    /// <summary>
    /// Registered in Awake, so each listener is added once however often the panel is shown.
    /// </summary>
    void Awake()
    {
       nextBtn.onClick.AddListener(StartNextGame);
       videoNextBtn .onClick.AddListener(GetMoreDiaByVideo);
       backBtn.onClick.AddListener(ReturnMainScene);
    }

    /// <summary>
    /// Re-enables both buttons on every show, because a reward path leaves them disabled.
    /// </summary>
    private void OnEnable()
    {
        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[2]);
        nextBtn.interactable = true;
        videoNextBtn.interactable = true;
        data = Singleton<StackBall_DataManager>.Instance.data;
        currentLvTxt.text = data.currentLv + "";
        maxScoreTxt.text = "最佳分数:" + data.maxScore;
        diaCount.text = data.diamondCount.ToString();
        countTxt.text = Singleton<StackBall_DataManager>.Instance.currentCount + "";
        
       
        // Hides the video button when no ad is ready, so only the 5-diamond path remains.
        if (lygame.LyAds.isAdReady(Singleton<Const>.Instance.AdList[4]))
        {
            videoNextBtn.gameObject.SetActive(true);
            PlayTweenToSmall();
        }
        else
        {
            videoNextBtn.gameObject.SetActive(false);
        }
        Debug.Log(data.currentLv);
    }

    private void OnDisable()
    {
        // The pulse ends with the panel, so each show starts one pulse and no more.
        videoNextBtn.transform.DOKill();
    }

    /// <summary>
    /// 开始下一关
    /// </summary>
    private void StartNextGame()
    {
        AudioManager.Instance.PlaySound(21);
        diamondImg.gameObject.SetActive(true);
        txtGetDiaCount.text = "x" + 5;
        diamondImg.transform.position = nextBtn.transform.position;
        // Disabling Next and the video button stops a second tap from granting a reward twice
        // during the one-second flight.
        nextBtn.interactable = false;
        videoNextBtn.interactable = false;
        AudioManager.Instance.PlaySound(18);
        // The reward, save and restart all wait for the tween's OnComplete. Hiding the panel
        // mid-flight would leave the reward ungranted.
        diamondImg.transform.DOMove(MonoSingleton<StackBall_GamePanel>.Instance.diaCount.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(() => {
            //收集完动画需要执行的代码
            diamondImg.gameObject.SetActive(false);
            data.diamondCount += 5;
            Singleton<StackBall_DataManager>.Instance.SaveByJson();
            diaCount.text = data.diamondCount.ToString();
            this.gameObject.SetActive(false);
            MonoSingleton<StackBall_GameManager>.Instance.OnReStartGame(EndGameType.Win);
        });
    }

    /// <summary>
    /// 通过视频获取双倍钻石
    /// </summary>
    private void GetMoreDiaByVideo()
    {
        AudioManager.Instance.PlaySound(21);
        // Handles only a failed open, with a toast. A successful open needs no action here.
        lygame.OpenAdResultCallback callBack = delegate (bool isSucces) {
            if (!isSucces)
            {
                lygame.LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        // Pays out only when the close callback reports a reward. A skipped video leaves both
        // buttons usable.
        lygame.OnAdCloseCallback onAdCloseCallback = delegate (bool isReward) {
            if (isReward)
            {
                diamondImg.gameObject.SetActive(true);
                txtGetDiaCount.text = "x" + 15;
                diamondImg.transform.position = nextBtn.transform.position;
                nextBtn.interactable = false;
                videoNextBtn.interactable = false;
                AudioManager.Instance.PlaySound(18);
                // Follows the same flight and restart as StartNextGame, but with 15 diamonds.
                diamondImg.transform.DOMove(MonoSingleton<StackBall_GamePanel>.Instance.diaCount.transform.position, 1).SetEase(Ease.InOutCirc).OnComplete(() => {
                    //收集完动画需要执行的代码
                    diamondImg.gameObject.SetActive(false);
                    data.diamondCount += 15;
                    Singleton<StackBall_DataManager>.Instance.SaveByJson();
                    diaCount.text = data.diamondCount.ToString();
                    this.gameObject.SetActive(false);
                    MonoSingleton<StackBall_GameManager>.Instance.OnReStartGame(EndGameType.Win);
                });
            }
        };
        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[4], callBack, onAdCloseCallback);
    }

    /// <summary>
    /// 回主界面
    /// </summary>
    private void ReturnMainScene()
    {
        AudioManager.Instance.PlaySound(21);
        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[1]);
        // Resets the running score before the scene load, so the main scene starts from 0.
        Singleton<StackBall_DataManager>.Instance.currentCount = 0;
        SceneManager.LoadScene("StackBall_MainScence");
        
    }

    // Update is called once per frame
    void Update()
    {
        // Spins the light background at 30 degrees per second. Scaling by deltaTime keeps the
        // speed steady, for example about 0.5 degrees per frame at 60 frames per second.
        imgLightBg.transform.Rotate(Vector3.forward * 30 * Time.deltaTime);//圣光背景旋转
    }

    /// <summary>
    /// PlayTweenToBig and PlayTweenToSmall chain each other, so the pulse loops until the panel
    /// hides.
    /// </summary>
    public void PlayTweenToBig()
    {
        videoNextBtn.transform.DOScale(1f, 1.5f).SetEase(Ease.InOutCirc).Play().OnComplete(delegate () {
            PlayTweenToSmall();
        });
    }

    public void PlayTweenToSmall()
    {
        // Each half of the pulse lasts 1.5 seconds, between scale 1 and 0.85, so a full pulse
        // takes 3 seconds.
        videoNextBtn.transform.DOScale(0.85f, 1.5f).SetEase(Ease.InOutCirc).Play().OnComplete(delegate () {
            PlayTweenToBig();
        });
    }

}
