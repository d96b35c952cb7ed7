/*
 * Boots the game from its loader and advances it in two short runs. After the first run it checks
 * that an expected message was logged, that the ranking holds a known user and that the main scene
 * is not yet active. After the second run the main scene is open, its texts show the default
 * level, money, diamonds, price and rates, and both save files exist.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void LoaderOpensTheMainScreenWithTheSavedState()
    {
        // Console output is captured during boot so the logged message can be checked. Standard
        // output is then restored with AutoFlush so that later writes are not held back.
        var log = new StringWriter();
        System.Console.SetOut(log);
        GameHost.Boot();
        GameHost.Run(0.2f);
        System.Console.SetOut(new StreamWriter(System.Console.OpenStandardOutput()) { AutoFlush = true });
        Assert.Contains("签名无效", log.ToString());
        Assert.NotEqual("StackBall_MainScence", Engine.activeScene);
        Assert.True(lygame.GameRank.userInfos.ContainsKey("ytdd2"));
        GameHost.Run(0.2f);
        Assert.Equal("StackBall_MainScence", Engine.activeScene);

        string screen = GameHost.Show();
        foreach (string line in new[] { "currentLvTxt: 第1关", "Panel/txtLv: 1", "txtMoney: 1K", "txtDiamond: 0",
                     "txtCurrentPrice: 100", "txtShouYiBaifenBi: 收益100%", "txtJiaSu: 加速100%" })
            Assert.Contains(line, screen);
        Assert.True(File.Exists(Path.Combine(dataPath, "game_Data.json")));
        Assert.True(File.Exists(Path.Combine(dataPath, "storeData.json")));
    }
}
