/*
 * Checks that game state is saved as JSON in the data folder and read back by a later Start. It
 * covers default game data on a first run, a ball purchase that survives a quit and restart, and a
 * store file already on disk taking the place of the store config. It also checks that ending a
 * game saves the higher of the run count and the saved best. The remaining tests check that
 * safe-area insets move only their own panel edges and that TitleData.RandomNum returns distinct
 * values in range.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SavedDataTests : GameTest
{
    /// <summary>
    /// Reads a whole saved file from the data folder, so the assertions can match substrings of its
    /// JSON text.
    /// </summary>
    string Saved(string file) => File.ReadAllText(Path.Combine(dataPath, file));

    [Fact]
    public void FirstRunWritesDefaultsAndAPurchaseLastsIntoTheNextRun()
    {
        Start();
        Assert.Contains("\"currentLv\":1", Saved("game_Data.json"));
        // On a first run the first slot holds a level-1 ball and the next three are empty. The -1
        // after them marks a slot not yet opened, since the store tests open such slots by setting
        // them to 0.
        Assert.Contains("\"packList\":[1,0,0,0,-1", Saved("game_Data.json"));
        // With no store file on disk, the store data is filled from the whole store config list.
        Assert.Equal(Singleton<StackBall_BinDataReader>.Instance.GetStoreConfigList().Count, Singleton<StackBall_DataManager>.Instance.storeData.cardInfo.Count);

        // Buying a ball puts a level-1 ball in the first free slot, index 1, and raises the first
        // price from 100 to 110. Both must come back after Quit and a fresh Start.
        Do("click btnBuyBall");
        GameHost.Quit();
        Start();
        Assert.Equal(1, Data.packList[1]);
        Assert.Equal("110", Data.currentPriceList[0]);
    }

    [Fact]
    public void SavedStoreIsKeptOverTheConfig()
    {
        // The store file holds a single card and is written before Start, so the loaded store must
        // contain only card 2 and not the config's list.
        File.WriteAllText(Path.Combine(dataPath, "storeData.json"),
            "{\"cardInfo\":[{\"ID\":2,\"CardName\":\"x\",\"Effect\":\"y\",\"Price\":1,\"Income\":1.5,\"CardType\":\"AddMoney\",\"NextLvID\":0,\"isCanBuy\":true}]}");
        Start();
        Assert.Equal(new[] { 2 }, Singleton<StackBall_DataManager>.Instance.storeData.cardInfo.Select(c => c.ID));
    }

    [Fact]
    public void EndGameKeepsTheBestScoreAndClearsTheRun()
    {
        Start();
        // Three hits give the run a count of 3. That beats the forced best of 2, so the saved best
        // becomes 3 and the count is reset to 0.
        Do("click playBtn", "wait 1", "hold", "hit", "hit", "hit");
        Data.maxScore = 2;
        MonoSingleton<StackBall_GameManager>.Instance.OnEndGame();
        Assert.Equal(0, Singleton<StackBall_DataManager>.Instance.currentCount);
        Assert.Contains("\"maxScore\":3", Saved("game_Data.json"));

        // A best of 9 is above the reset count of 0, so the save keeps 9.
        Data.maxScore = 9;
        MonoSingleton<StackBall_GameManager>.Instance.OnEndGame();
        Assert.Contains("\"maxScore\":9", Saved("game_Data.json"));
    }

    [Fact]
    public void SafeAreaInsetsMoveTheirOwnEdges()
    {
        // The insets are set before Start so the safe-area fit can read them. Left and bottom push
        // offsetMin in, while right and top pull offsetMax in as negative values.
        lygame.LyGames.safeInsets = new lygame.Rect { left = 10, top = 20, right = 30, bottom = 40 };
        Start();
        RectTransform panel = Object.FindObjectOfType<StackBall_FitSafeArea>().GetComponent<RectTransform>();
        Assert.Equal((10f, 40f), (panel.offsetMin.x, panel.offsetMin.y));
        Assert.Equal((-30f, -20f), (panel.offsetMax.x, panel.offsetMax.y));
    }

    [Fact]
    public void RandomNumGivesDistinctValuesInRange()
    {
        // Asking for as many values as the range holds must give a permutation of 0 to 5.
        List<int> all = TitleData.RandomNum(6, 6);
        Assert.Equal(Enumerable.Range(0, 6), all.OrderBy(n => n));
        List<int> some = TitleData.RandomNum(3, 100);
        Assert.Equal(3, some.Distinct().Count(n => n >= 0 && n < 100));
    }
}
