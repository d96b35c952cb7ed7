/*
 * Drives the settings, store and lottery panels through simulated clicks and checks both the
 * screen text and the saved state. Restart quits and starts again, so a setting or purchase is
 * shown to last into a new run. The lottery tests share SpinAndAssertPrize, which notes the first
 * free slot before a spin and then matches the prize panel's typeID against the diamond table and
 * that slot. The weight test seeds Unity's random generator and counts the rolls read from the
 * console log.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreLotterySettingsTests : GameTest
{
    /// <summary>
    /// These properties are expression-bodied, so each read fetches the current singleton and
    /// panel, and a read after Restart sees whatever instance is current then.
    /// </summary>
    static StackBall_MainPanel Main => MonoSingleton<StackBall_MainPanel>.Instance;
    static StackBall_LotteryPanel Lottery => Main.LotteryPanel.GetComponent<StackBall_LotteryPanel>();
    static StackBall_GetPrizePanel Prize => Lottery.getPanel.GetComponent<StackBall_GetPrizePanel>();
    /// <summary>
    /// Gives the IDs of the store cards that can still be bought, in store order.
    /// </summary>
    static int[] Buyable => Singleton<StackBall_DataManager>.Instance.storeData.cardInfo.Where(c => c.isCanBuy).Select(c => c.ID).ToArray();
    /// <summary>
    /// Holds the diamonds paid by each prize type, indexed by typeID. Types 0 and 4 pay none and
    /// give a level-1 ball instead, which is why the checks below use type % 4 == 0.
    /// </summary>
    static readonly int[] PrizeDiamonds = { 0, 2, 5, 50, 0 };

    void Restart()
    {
        GameHost.Quit();
        Start();
    }

    /// <summary>Spins, and checks that the prize shown is the one given: its diamonds, or a level-1
    /// ball in the first free slot.</summary>
    static void SpinAndAssertPrize(string button, int diamondsBefore)
    {
        // The slot is read before the spin because a ball prize fills it. IndexOf gives -1 when no
        // slot is free, and the later list lookup would then throw.
        int slot = Data.packList.IndexOf(0);
        Do("click " + button, "wait 4");
        Assert.True(Prize.gameObject.activeSelf);
        int type = Prize.typeID;
        Assert.Equal(diamondsBefore + PrizeDiamonds[type], Data.diamondCount);
        // For typeID 2 the player gains 5 diamonds, the slot stays 0 and the text reads x5. For
        // typeID 4 the slot becomes 1 and the text reads Lv.1.
        Assert.Equal(type % 4 == 0 ? 1 : 0, Data.packList[slot]);
        Assert.Equal(type % 4 == 0 ? "Lv.1" : "x" + PrizeDiamonds[type], Prize.prizeTxt.text);
    }

    [Fact]
    public void SettingsTogglesFlipAndLastAfterARestart()
    {
        Start();
        Do("click setBtn");
        StackBall_SetPanel set = Main.SetPanel.GetComponent<StackBall_SetPanel>();
        // On a first run all three toggles show the open sprite.
        Assert.All(new[] { set.btnMusicCol, set.btnSfxCol, set.btnShakeCol }, b => Assert.Same(set.open, b.GetComponent<Image>().overrideSprite));
        Do("click btnMusicCol", "click btnSfxCol", "click btnShakeCol");

        Restart();
        // Turning music and sound off stores their volumes as 0 in PlayerPrefs, while shake is
        // kept in game data.
        Assert.Equal(0, PlayerPrefs.GetFloat("musicVolumePrefs"));
        Assert.Equal(0, PlayerPrefs.GetFloat("soundVolumePrefs"));
        Assert.False(Data.isShake);
        Do("click setBtn");
        set = Main.SetPanel.GetComponent<StackBall_SetPanel>();
        Assert.All(new[] { set.btnMusicCol, set.btnSfxCol, set.btnShakeCol }, b => Assert.Same(set.close, b.GetComponent<Image>().overrideSprite));
        // Only music and shake are turned back on, so sound is left off.
        Do("click btnMusicCol", "click btnShakeCol");
        Assert.Same(set.open, set.btnMusicCol.GetComponent<Image>().overrideSprite);
        Assert.Equal(1, PlayerPrefs.GetFloat("musicVolumePrefs"));
        Assert.True(Data.isShake);
    }

    [Fact]
    public void StoreSellsACardForDiamondsAndOffersItsNextTier()
    {
        Start();
        // Card 2 costs 50 and adds 0.5 to the income multiplier. This takes 100 diamonds down to
        // 50 and the shown income from 100% to 150%. Its next tier, card 5, then takes its place
        // in the store.
        Data.diamondCount = 100;
        string store = Do("click btnStore", "show");
        foreach (string card in new[] { "StoreCard1/cardName: 加速卡 I", "StoreCard2/priceTxt: 50", "StoreCard2/escriptionTxt: 金币收益+50%", "StoreCard3/priceTxt: 80" })
            Assert.Contains(card, store);
        Do("click StoreCard2/buyBtn", "wait 1");
        Assert.Equal(50, Data.diamondCount);
        Assert.Equal(0.5, Data.IncomeBeiShu);
        Assert.Contains("txtShouYiBaifenBi: 收益150%", GameHost.Show());
        Assert.Contains("StoreCard5/cardName: 收益卡 II", GameHost.Show());

        Restart();
        Assert.Equal(new[] { 1, 5, 3 }, Buyable);
        Assert.Equal(50, Data.diamondCount);
        // The saved store is read before the failed buy so it can be compared afterwards. A buy
        // without enough diamonds shows a tip and changes neither the diamonds, the multiplier nor
        // the file.
        string saved = File.ReadAllText(Path.Combine(dataPath, "storeData.json"));
        Assert.Contains("Tip(Clone): 钻石不足！", Do("click btnStore", "click StoreCard5/buyBtn", "show"));
        Assert.Equal(50, Data.diamondCount);
        Assert.Equal(0.5, Data.IncomeBeiShu);
        Assert.Equal(saved, File.ReadAllText(Path.Combine(dataPath, "storeData.json")));
    }

    [Fact]
    public void StoreTiersOpenTheLastSlotsAndTheLastTierLeaves()
    {
        Start();
        Data.diamondCount = 1000;
        // Buying card 3 opens slot 9 and shows an unlock tip.
        Do("click btnStore", "click StoreCard1/buyBtn", "click StoreCard3/buyBtn");
        Assert.Equal(0, Data.packList[9]);
        Assert.Contains("Tip(Clone): 解锁新位置", GameHost.Show());
        // Cards 6 and 9 open the remaining slots, so slots 9 to 11 all end at 0.
        Do("click StoreCard6/buyBtn", "click StoreCard9/buyBtn", "wait 1");
        Assert.Equal(new[] { 0, 0, 0 }, Data.packList.Skip(9));
        Assert.Equal(0.5, Data.JiaSuBeiShu);
        // The prices 30, 80, 200 and 500 leave 1000 - 810 = 190 diamonds.
        Assert.Equal(1000 - 30 - 80 - 200 - 500, Data.diamondCount);
        // Cards 1 and 3 are replaced by their next tiers, and card 9, having no next tier, leaves
        // the store, so only 4 and 2 remain.
        Assert.Equal(new[] { 4, 2 }, Buyable);
        Assert.DoesNotContain(Singleton<StackBall_DataManager>.Instance.storeData.cardInfo, c => c.ID == 9 || c.ID == 3 || c.ID == 6);
        Assert.Contains("txtJiaSu: 加速150%", GameHost.Show());
        // Knapsack child 11 is the twelfth slot, the last one opened.
        Assert.True(Main.Knapsack.GetChild(11).gameObject.activeSelf);
    }

    [Fact]
    public void LotterySpinsFreeOnceADayThenForFiveDiamonds()
    {
        Start();
        // Before any spin today the diamond button is free and the video button is hidden.
        Assert.Contains("lotteryByDiaBtn/txtFree: 免费", Do("click btnZhuanPan", "show"));
        Assert.False(Lottery.lotteryByAdsBtn.gameObject.activeSelf);
        SpinAndAssertPrize("lotteryByDiaBtn", 0);
        // The free spin stores today's day in PlayerPrefs, after which the diamond button shows a
        // price of 5.
        Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("Day"));
        Assert.Contains("lotteryByDiaBtn/txtPrice: 5", GameHost.Show());

        // With 4 diamonds a paid spin is refused with a tip. With 5 the spin goes ahead, and
        // SpinAndAssertPrize starts from 0 because the 5 paid is taken before the prize is added.
        Data.diamondCount = 4;
        Assert.Contains("Tip(Clone): 钻石不足！", Do("wait 1", "click lotteryByDiaBtn", "show"));
        Assert.Equal(4, Data.diamondCount);
        Data.diamondCount = 5;
        SpinAndAssertPrize("lotteryByDiaBtn", 0);
    }

    [Fact]
    public void FreeSpinReturnsOnAnyOtherDateAndTheVideoSpinPaysOnlyARewardedVideo()
    {
        Start();
        Do("click btnZhuanPan", "click lotteryByDiaBtn", "wait 5");
        // Setting any one of day, month or year to an earlier value brings the free spin back.
        // Each key is restored afterwards so the next one is tested alone.
        foreach (string key in new[] { "Day", "Month", "Year" })
        {
            int today = PlayerPrefs.GetInt(key);
            Assert.Contains("txtPrice: 5", Do("click LotteryPanel/closeBtn", "click btnZhuanPan", "show"));
            PlayerPrefs.SetInt(key, today - 1);
            Assert.Contains("txtFree: 免费", Do("click LotteryPanel/closeBtn", "click btnZhuanPan", "show"));
            PlayerPrefs.SetInt(key, today);
        }

        int diamonds = Data.diamondCount;
        // With the rewarded video at AdList[8] marked not ready, the video spin gives no prize and
        // no diamonds. Once the video is ready, it pays a normal prize.
        lygame.LyAds.SetReady(Singleton<Const>.Instance.AdList[8], false);
        Do("click LotteryPanel/closeBtn", "click btnZhuanPan", "click lotteryByAdsBtn", "wait 5");
        Assert.False(Prize.gameObject.activeSelf);
        Assert.Equal(diamonds, Data.diamondCount);
        lygame.LyAds.SetReady(Singleton<Const>.Instance.AdList[8]);
        SpinAndAssertPrize("lotteryByAdsBtn", diamonds);
        // The music volume is checked to be 1 again after the video spin.
        Assert.Equal(1, PlayerPrefs.GetFloat("musicVolumePrefs"));
    }

    [Fact]
    public void PrizesFollowTheWeightsAndTheTable()
    {
        Start();
        // Player level 10 makes ball prizes land at known levels, and twelve empty slots give them
        // room until the slots run out.
        Data.currentPlayerLV = 10;
        Data.packList = Enumerable.Repeat(0, 12).ToList();
        Do("wait 1", "click btnZhuanPan");
        // Seeding the generator makes the 9100 rolls repeatable. Their typeIDs are read from log
        // lines that begin with the digit.
        UnityEngine.Random.InitState(1);
        TextWriter stdout = Console.Out, log = new StringWriter();
        Console.SetOut(log);
        for (int i = 0; i < 9100; i++) Lottery.LotteryEvent();
        GameHost.Run(3.3f);
        Console.SetOut(stdout);

        int[] rolls = Regex.Matches(log.ToString(), @"^(\d)扭蛋", RegexOptions.Multiline).Select(m => m.Groups[1].Value[0] - '0').ToArray();
        Assert.Equal(9100, rolls.Length);
        int[] chances = { 15, 30, 20, 5, 20 };
        // Each type's count must lie between 90 and 110 times its weight. For example, weight 30
        // allows 2700 to 3300 rolls.
        for (int k = 0; k < 5; k++) Assert.InRange(rolls.Count(r => r == k), chances[k] * 90, chances[k] * 110);
        Assert.Equal(rolls.Sum(r => PrizeDiamonds[r]), Data.diamondCount);
        // Balls five and three levels below the player's, into the free slots in turn, then no room.
        Assert.Equal(rolls.Where(r => r % 4 == 0).Take(12).Select(r => r == 0 ? 5 : 7), Data.packList);
        // Ball prizes beyond the twelfth find no free slot and show the no-room tip.
        Assert.Contains("Tip(Clone): 没有多余空位！", GameHost.Show());
    }
}
