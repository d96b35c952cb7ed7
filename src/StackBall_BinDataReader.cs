using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the ball and store tables once. Every getter hands out copies, so callers may edit them
/// without touching the tables.
/// </summary>
public class StackBall_BinDataReader : Singleton<StackBall_BinDataReader>
{
    private List<DataBase.BallConfigDefine> ballConfigList;
    private List<DataBase.StoreConfigDefine> storeConfigList;

    protected override void Init()
    {
        // LitJson reads numbers past the int range as long and has no long-to-ulong importer of
        // its own; the ball table's coins need one.
        JsonMapper.RegisterImporter<long, ulong>(value => (ulong)value);
        ballConfigList = JsonMapper.ToObject<List<DataBase.BallConfigDefine>>(Resources.Load<TextAsset>("Config/BallConfig").text);
        storeConfigList = JsonMapper.ToObject<List<DataBase.StoreConfigDefine>>(Resources.Load<TextAsset>("Config/StoreConfig").text);
    }

    protected override void UnInit()
    {
        ballConfigList = null;
        storeConfigList = null;
    }

    public DataBase.BallConfigDefine GetBallConfigData(int id)
    {
        return ballConfigList.Find(x => x.ID == id).Clone();
    }

    public DataBase.StoreConfigDefine GetStoreConfigData(int id)
    {
        return storeConfigList.Find(x => x.ID == id).Clone();
    }

    public List<DataBase.StoreConfigDefine> GetStoreConfigList()
    {
        return storeConfigList.ConvertAll(x => x.Clone());
    }
}
