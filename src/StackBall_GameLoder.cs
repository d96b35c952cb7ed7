/*
 * Boot object for the first scene: it locks portrait orientation, sets up the SDK, frame rate and
 * default leaderboard user, then opens the main scene after 0.3 seconds. The object is kept across
 * scene loads, so its leaderboard retry coroutine keeps running after the switch.
 */
using lygame;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StackBall_GameLoder : MonoBehaviour
{
    void Awake()
    {
        //设置屏幕处于竖屏
        Screen.orientation = ScreenOrientation.Portrait;
        //跳转场景的时候，游戏物体不要打掉
        DontDestroyOnLoad(this);

        //游戏初始化配置
        if (LyGames.checkSignature())
        {
            //签名有效
            Init();
            // Init runs whether the signature passes or fails. A failure only shows a toast.
            print("SDK 初始化");
        }
        else
        {
            Init();
            LyGames.showToast("签名无效");
            //无效
        }
        // Invoke takes the method by name, so renaming LoadNextScence breaks this call without a
        // compile error.
        Invoke("LoadNextScence", delay);
    }

    float delay = 0.3f;

    private void Start()
    {
    }

    private void Init()
    {
        //初始化渠道包配置
        SdkLoader.init();
        //禁用垂直同步
        QualitySettings.vSyncCount = 0;
        //设置渲染帧数为120HZ
        Application.targetFrameRate = 120;

        InitRank();
    }
    //加载下一个场景
    private void LoadNextScence()
    {
        SceneManager.LoadScene("StackBall_MainScence");
    }
    //初始化排行榜
    private void InitRank()
    {
        // Random.Range with ints excludes the upper bound, so guest numbers go from 1000 to 9998.
        UserInfo userInfo = new UserInfo
        {
            userName = "游客" + Random.Range(1000, 9999),
            sex = 1,
            headImgUrl = 1 + "",
            score_all = 0 + "",
            score_week = 0 + ""
        };
        GameRank.setDefaultUserInfo(Singleton<Const>.Instance.modeId, userInfo);
        //主动更新所有排行榜
        GameRank.updateRankInfo(Singleton<Const>.Instance.modeId, "all", (int retCode) =>
        {
            Debug.Log("UpdateRankInfo retCode: " + retCode);
            // Any nonzero code tries again after 60 seconds, and this repeats until an update
            // succeeds.
            if (retCode != 0)
            {
                StartCoroutine(UpdateRankInfoDelay());
            }
        });
    }

    private IEnumerator UpdateRankInfoDelay()
    {
        yield return new WaitForSeconds(60f);
        InitRank();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
