/*
 * Loads and saves the player's progress and the store state as JSON files under
 * Application.persistentDataPath with LitJson. It also holds the score of the current run, which
 * is kept only in memory. Init sets the progress path before either read. A missing file is
 * created with default values, so later reads find it.
 */
using LitJson;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StackBall_DataManager : Singleton<StackBall_DataManager>
{
    private string defaultJsonPath;
    public StackBall_GameData data;
    public StackBall_StoreData storeData;
    public int currentCount;
    protected override void Init()
    {
        // This has to be set before ReadJsonData runs, because both the check and the save use it.
        defaultJsonPath = Application.persistentDataPath + "/game_Data.json";
        Debug.Log(defaultJsonPath);

        data = ReadJsonData();
        storeData = ReadStoreData();
    }

    protected override void UnInit()
    {
    }
    #region 关卡等离线需要保存的数据
    /// <summary>
    /// Overwrites the whole progress file with the current data each time.
    /// </summary>
    public void SaveByJson()
    {
        string content = JsonMapper.ToJson(data);
        StreamWriter sw = new StreamWriter(defaultJsonPath);
        sw.Write(content);
        sw.Close();
    }
    public StackBall_GameData ReadJsonData()
    {
        if (File.Exists(defaultJsonPath))
        {
            StreamReader sr = new StreamReader(defaultJsonPath);
            string JsonData = sr.ReadToEnd();
            sr.Close();
            return JsonMapper.ToObject<StackBall_GameData>(JsonData);
        }
        else
        {
            // On first launch the defaults are written to disk. The value returned is a second
            // fresh instance, and Init assigns it to data.
            data = new StackBall_GameData();
            SaveByJson();
            return new StackBall_GameData();
        }
    }
    #endregion
    /// <summary>
    /// 保存商店数据
    /// </summary>
    public void SaveStorerData()
    {
        // Writes to a path of its own, apart from defaultJsonPath.
        string content = JsonMapper.ToJson(Singleton<StackBall_DataManager>.Instance.storeData);
        StreamWriter sw = new StreamWriter(Application.persistentDataPath + "/storeData.json");
        sw.Write(content);
        sw.Close();
    }
    /// <summary>
    /// 读取商店数据
    /// </summary>
    public StackBall_StoreData ReadStoreData()
    {
        if (File.Exists(Application.persistentDataPath + "/storeData.json"))
        {
            StreamReader sr = new StreamReader(Application.persistentDataPath + "/storeData.json");
            string JsonData = sr.ReadToEnd();
            sr.Close();
            return JsonMapper.ToObject<StackBall_StoreData>(JsonData);
        }
        else
        {
            // Store defaults come from the config table, are saved, and this same object is
            // returned.
            storeData = new StackBall_StoreData();
            storeData.cardInfo = Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigList();
            SaveStorerData();
            return storeData;
        }
    }
}
/// <summary>
/// The progress record LitJson turns into JSON. The constructor gives its values for a new player.
/// </summary>
[System.Serializable]
public class StackBall_GameData
{
    public int currentLv;
    public string LastExitTimeChou;
    public bool isShake;
    public int maxScore;
    public int currentPlayerLV;
    public int currentCanBuyBallLv;
    public string coinsCount;
    public int diamondCount;
    public string currentIncome;
    public ulong expValue;
    public int skinID;
    public double IncomeBeiShu;
    public double JiaSuBeiShu;
    public List<int> packList;
    public List<string> currentPriceList;
    public StackBall_GameData()
    {
        currentLv = 1;
        isShake = true;
        currentPlayerLV = 1;//从1级开始的
        currentCanBuyBallLv = 1;
        // Money values are stored as strings, which lets them grow past the range of the numeric
        // types.
        coinsCount = 1000.ToString();
        currentIncome = 0.ToString();
        skinID = 1;
        // Twelve slots with a starting value of 1 in the first one.
        packList = new List<int> { 1, 0, 0, 0, -1, -1, -1, -1, -1, -1, -1, -1 };
        // A table of 30 prices. Literals from 5000000000 up are over the int range and are
        // formatted as long.
        currentPriceList = new List<string> { 100.ToString(),1500.ToString(), 5000.ToString(),
            15000.ToString(), 50000.ToString(),150000.ToString(),500000.ToString(), 1500000.ToString(),
            5000000.ToString(),15000000.ToString(), 50000000.ToString(),150000000.ToString(),500000000.ToString(), 1500000000.ToString(),
            5000000000.ToString(),15000000000.ToString(), 50000000000.ToString(),150000000000.ToString(),500000000000.ToString(), 1500000000000.ToString(),
            5000000000000.ToString(),15000000000000.ToString(), 50000000000000.ToString(),150000000000000.ToString(),500000000000000.ToString(), 1500000000000000.ToString(),
        5000000000000000.ToString(),15000000000000000.ToString(), 50000000000000000.ToString(),150000000000000000.ToString()};
    }
}

/// <summary>
/// 商店信息
/// </summary>
[System.Serializable]
public class StackBall_StoreData
{
    /// <summary>
    /// Starts as an empty list, so the store data is never null even before it is filled.
    /// </summary>
    public List<DataBase.StoreConfigDefine> cardInfo = new List<DataBase.StoreConfigDefine>();
}
