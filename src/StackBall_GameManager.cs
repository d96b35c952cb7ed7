/*
 * Handles the end of a round and what comes after it: win, fail, revive, restart or quit. It turns
 * panels on and off, updates the best score and saves progress. For restarts and revives it calls
 * the floor controller and the BallControl on player_ball.
 */
using lygame;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StackBall_GameManager : MonoSingleton<StackBall_GameManager>
{
    private StackBall_GameData data;
    public GameObject GamePanel;
    public GameObject RivivePanel;
    public GameObject FailPanel;
    public GameObject PassPanel;
    public GameObject CommentPanel;
    public GameObject player_ball;
    public bool isAds;

    protected override void Init()
    {
        data = Singleton<StackBall_DataManager>.Instance.data;
    }
    #region 游戏结束
    /// <summary>
    /// 游戏结束
    /// </summary>
    /// <param name="type"></param>
    public void GameOver(EndGameType type)
    {
        // "siwang" log calls trace which fail branch was taken.
        print("siwang 5");
        GamePanel.SetActive(false);
        // The best score is updated before the panels change, and the save at the end writes it to
        // disk.
        data.maxScore = Mathf.Max(data.maxScore, Singleton<StackBall_DataManager>.Instance.currentCount);//记录最高得分
        switch (type)
        {
            case EndGameType.Win:
                PassPanel.SetActive(true);
                // The comment prompt can appear only after the first level is won, and only if the
                // SDK allows it.
                if (data.currentLv == 1 && LyGames.isComment())
                {
                    CommentPanel.SetActive(true);
                }
                // The level number goes up after the pass panel is shown, so the panel opens while
                // the old level is still set.
                data.currentLv++;//关卡加一
                break;
            case EndGameType.Fail:
                print("siwang 7");
                if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[5]))
                {
                    print("siwang 9");
                    RivivePanel.SetActive(true);
                }
                else
                {
                    print("siwang 8");
                    // With no revive ad ready, a fail in the first third of the level (progress of
                    // 0.33 or less) restarts on its own after 1 second. A later fail opens the
                    // fail panel.
                    if (MonoSingleton<StackBall_GamePanel>.Instance.imgLvSld.fillAmount <= 0.33f)
                    {
                        print("siwang 10");
                        Invoke("ChongKai", 1);
                    }
                    else
                    {
                        FailPanel.SetActive(true);
                    }

                }
                break;
            default:
                break;
        }
        Singleton<StackBall_DataManager>.Instance.SaveByJson();
        // Stopping the hold makes FixedUpdate stop the fast fall.
        player_ball.GetComponent<BallControl>().isPlaying = false;
    }

    #endregion
    public void ChongKai()
    {

        MonoSingleton<StackBall_GameManager>.Instance.OnReStartGame(EndGameType.Fail);
    }
    /// <summary>
    /// 游戏重新开始
    /// </summary>
    /// <param name="type"></param>
    public void OnReStartGame(EndGameType type)
    {
        MonoSingleton<GroundControl>.Instance.RecyclingFloors();
        switch (type)
        {
            case EndGameType.Win:
                break;
            case EndGameType.Fail:
                Singleton<StackBall_DataManager>.Instance.currentCount = 0;

                break;
        }

        MonoSingleton<GroundControl>.Instance.InitFoolrs();
        player_ball.GetComponent<BallControl>().InitData();

        GamePanel.SetActive(true);
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void OnRiviveGame()
    {
        player_ball.GetComponent<BallControl>().ResetData();
        GamePanel.SetActive(true);
        RivivePanel.SetActive(false);
    }
    /// <summary>
    /// 游戏结束
    /// </summary>
    public void OnEndGame()
    {
        data.maxScore = Mathf.Max(data.maxScore, Singleton<StackBall_DataManager>.Instance.currentCount);//记录最高得分
        Singleton<StackBall_DataManager>.Instance.currentCount = 0;
        Singleton<StackBall_DataManager>.Instance.SaveByJson();
        
    }



    protected override void UnInit()
    {

    }
}
