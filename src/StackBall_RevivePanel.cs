using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;
using Timers;

/// <summary>
/// Revive offer with a 10 second countdown that falls back to the no-revive path.
/// </summary>
public class StackBall_RevivePanel : MonoBehaviour
{
    public Button reviveBtn;//复活
    public Button noReviveBtn;//不复活
    public GameObject FailPanel;
    public GameObject imgQuan;
    public Text JiShiTxt;//计时
	public Text currentLvTxt;//当前等级
	public Text currentLvTxt2;//当前等级
	public Text nextLvTxt;//下一等级
	public Text maxScoreTxt;//最高分
	public Image imgLvSld;
	
	private StackBall_GameData data;
	int time = 10;  //计时开始

    void OnEnable()
	{
		// Unlike the other panels, this reads saved JSON instead of the in-memory data.
		data = Singleton<StackBall_DataManager>.Instance.ReadJsonData();
	    currentLvTxt.text = data.currentLv + "";
	    currentLvTxt2.text = data.currentLv + "";
	    nextLvTxt.text = (data.currentLv + 1).ToString();
	    maxScoreTxt.text = "最佳分数:" + data.maxScore;
	    imgLvSld.fillAmount = MonoSingleton<StackBall_GamePanel>.Instance.imgLvSld.fillAmount;
	    imgQuan.transform.DORotate(new Vector3(0, 0, -360),1,RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
	    // The countdown is reset before starting, since the panel can be shown several times.
	    time =10;
	    StartCoroutine("JiShi");
	}

    void OnDisable()
    {
        // The spin ends with the panel, so each show starts one spin and no more.
        imgQuan.transform.DOKill();
    }

    void Start()
    {
       reviveBtn.onClick.AddListener(ReviveBtnClick);
       noReviveBtn.onClick.AddListener(NoReviveBtnClick);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 倒计时
    /// </summary>
    /// <returns></returns>
    IEnumerator JiShi()
    {
        JiShiTxt.text = time + "";
        while (time>=0)
        {
            yield return new WaitForSecondsRealtime(1f);
            time--;
            JiShiTxt.text = time + "";
            // Reaching 0 declines the revive automatically; the realtime wait keeps counting even
            // when timeScale is 0.
            if (time == 0)
            {
                StopCoroutine("JiShi");
                NoReviveBtnClick();
            }
        }
    }

    /// <summary>
    /// 点击复活按钮
    /// </summary>
    private void ReviveBtnClick()
    {
        // The countdown stops first, so it cannot decline the revive while the ad plays; it goes on
        // when no ad opens.
        StopCoroutine("JiShi");
        AudioManager.Instance.PlaySound(21);
        // The music volume before the ad, given back when the ad closes.
        float musicVolume = PlayerPrefs.GetFloat(AudioManager.Instance.musicVolumePrefs);
        lygame.OpenAdResultCallback openCallBack = delegate (bool isSuccess) {
            if (isSuccess)
            {
                //视频广告次数统计
                lygame.LyAnalytics.eventNum("count_video_num");
                
                //打开广告
                AudioManager.Instance.ChangeMusicVolume(0);
            }
            else
            {
                lygame.LyGames.showToast("暂无视频广告，请稍后再试");
                // No ad plays, so the countdown goes on.
                StartCoroutine("JiShi");
            }

        };

        lygame.OnAdCloseCallback onAdCloseCallback = delegate (bool isRewarded) {
            //获取视频奖励 需要判断用户是否需要ex看完广告 
            Debug.Log("onAdCloseCallback 1111111");
            // Music comes back whether or not the video was watched to the end.
            AudioManager.Instance.ChangeMusicVolume(musicVolume);
            if (isRewarded)
            {
                MonoSingleton<StackBall_GameManager>.Instance.OnRiviveGame();
                //获取奖励
            }
            else
            {
                lygame.LyGames.showToast("需要看完视频才能复活");
            }

        };

        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[5], openCallBack, onAdCloseCallback);
    }

    /// <summary>
    /// 点击取消复活按钮
    /// </summary>
    private void NoReviveBtnClick()
    {
        AudioManager.Instance.PlaySound(21);
       
        // Below a third of the level bar the level restarts directly; otherwise the fail panel is
        // shown.
        if (MonoSingleton<StackBall_GamePanel>.Instance.imgLvSld.fillAmount < 0.33f)//经验条小于33%
        {
            this.gameObject.SetActive(false);
            MonoSingleton<StackBall_GameManager>.Instance.OnReStartGame(EndGameType.Fail);
        }
        else
        {
            FailPanel.SetActive(true);
            this.gameObject.SetActive(false);
        }
    }

}
