using System;
using UnityEngine;

/// <summary>
/// Session data kept across scenes: timed multipliers, the offline time, and the coins the shown
/// income earns every second.
/// </summary>
public class GameDataCol : MonoSingleton<GameDataCol>
{
    /// <summary>Timed income multiplier, 0 when none.</summary>
    public double IncomeBeiShu_XianShi;
    /// <summary>Timed speed-up multiplier, 0 when none.</summary>
    public double JiaSuBeiShu_XianShi;
    public float ShouYiEndTime;
    public float JiaSuEndTime;
    /// <summary>True until the offline panel has shown in this session.</summary>
    public bool isFirstLoad = true;
    /// <summary>The last session's exit time; null on a first run.</summary>
    public string LastLiXianTime;

    private float secondTime;

    protected override void Init()
    {
        DontDestroyOnLoad(gameObject);
        LastLiXianTime = Singleton<StackBall_DataManager>.Instance.data.LastExitTimeChou;
    }

    protected override void UnInit()
    {
    }

    void Update()
    {
        secondTime += Time.deltaTime;
        if (secondTime + 0.0001f < 1)
        {
            return;
        }
        secondTime -= 1;
        // The same income the main screen shows: income × (1 + all four multipliers).
        StackBall_GameData data = Singleton<StackBall_DataManager>.Instance.data;
        ulong income = Convert.ToUInt64(Convert.ToUInt64(data.currentIncome) * (1 + data.IncomeBeiShu + data.JiaSuBeiShu + IncomeBeiShu_XianShi + JiaSuBeiShu_XianShi));
        data.coinsCount = (Convert.ToUInt64(data.coinsCount) + income) + "";
        Singleton<StackBall_DataManager>.Instance.SaveByJson();
    }

    void OnApplicationQuit()
    {
        Singleton<StackBall_DataManager>.Instance.data.LastExitTimeChou = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        Singleton<StackBall_DataManager>.Instance.SaveByJson();
    }
}
