/*
 * Shared constants: the leaderboard mode id, the tip texts, and the ad placement names that
 * callers pick by index.
 */
using System.Collections.Generic;

public class Const : Singleton<Const>
{ 
    public string modeId;
    public List<string> tipList;
    public List<string> AdList;
    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
    public Const()
    {
        modeId = "ytdd2";
        tipList = new List<string> { "金币不足！", "钻石不足！", "没有多余空位！", "解锁新位置", "升级，解锁新皮肤！", "出售成功！" };
        // The fail screen uses index 5, "game_review", to check whether a revive ad is ready.
        AdList = new List<string> { "banner", "main_hall", "level_finish", "sign_double", "game_quintuple", "game_review", "produce_up", "speed_up", "capsule_toys", "poke_quadruple", "poke_gain", "watch_video", "poke_up", "off_reward", "add_diamond" };
    }
}
