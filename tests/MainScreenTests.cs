using System.IO;
using System.Linq;
using LitJson;
using lygame;
using UnityEngine;
using Xunit;

public class MainScreenTests : GameTest
{
    static StackBall_MainPanel Main => MonoSingleton<StackBall_MainPanel>.Instance;
    /// <summary>
    /// Per-second income of one ball of level lv, read from the ball config.
    /// </summary>
    static ulong Coins(int lv) => Singleton<StackBall_BinDataReader>.Instance.GetBallConfigData(lv).Coins;
    static ulong Income => ulong.Parse(Data.currentIncome);
    static int[] Pack => Data.packList.ToArray();
    static string Ad(int i) => Singleton<Const>.Instance.AdList[i];
    /// <summary>
    /// Reads a field back from the file on disk, to check that a value was saved and not only held
    /// in memory.
    /// </summary>
    string Saved(string field) => JsonMapper.ToObject(File.ReadAllText(Path.Combine(dataPath, "game_Data.json")))[field].ToString();

    /// <summary>Starts on a saved game as a device has it: the given level and slots, the income of its balls.</summary>
    void StartSaved(int level, int[] pack, string coins = "1000", int diamonds = 0, double incomeBeiShu = 0)
    {
        // The buy level is the player level minus 6, but at least 1: level 8 gives 2, level 3
        // gives 1.
        var d = new StackBall_GameData { currentPlayerLV = level, currentCanBuyBallLv = Mathf.Max(level - 6, 1), coinsCount = coins,
            diamondCount = diamonds, IncomeBeiShu = incomeBeiShu, packList = pack.ToList() };
        // Only slots holding levels 1 to 30 earn, so empty, locked and egg slots add 0 to the sum.
        d.currentIncome = pack.Where(b => b > 0 && b <= 30).Aggregate(0UL, (s, b) => s + Coins(b)) + "";
        File.WriteAllText(Path.Combine(dataPath, "game_Data.json"), JsonMapper.ToJson(d));
        Start();
    }

    class Promo : IPromoteAppData
    {
        public int opened;
        public bool open() { opened++; return true; }
        public string getIconPath() => "icon.png";
    }

    [Fact]
    public void SavedStateIsShownAndTheShownIncomeIsPaidEachSecond()
    {
        // Level 3 with balls 3 and 2 earns 28 a second; the 0.5 multiplier shows as 收益150%.
        StartSaved(3, new[] { 3, 2, 0, 0, 0, 0, -1, -1, -1, -1, -1, -1 }, coins: "1559", diamonds: 7, incomeBeiShu: 0.5);
        string screen = GameHost.Show();
        // 28 a second × 1.5; 1559 is cut to 1.55K, not rounded.
        foreach (string line in new[] { "Panel/txtLv: 3", "txtMoney: 1.55K", "txtShouYi: 42/S", "txtDiamond: 7", "收益150%",
                     "slot0/imgLv/txtLv: 3", "slot0/imgBall/txtCoin: +30", "slot1/imgLv/txtLv: 2" })
            Assert.Contains(line, screen);
        // Slots 0 to 5 are open and slot 6 is the first locked one.
        Assert.True(Main.Knapsack.GetChild(5).gameObject.activeSelf);
        Assert.False(Main.Knapsack.GetChild(6).gameObject.activeSelf);

        GameSign.needSign = true;
        // Two seconds pay 2 × 42, so 1559 becomes 1643, in memory and on disk alike.
        Do("wait 2");
        Assert.True(Main.imgSignRed.activeSelf && Main.ufoBtn.activeSelf);
        Assert.Equal("1643", Data.coinsCount);
        Assert.Equal("1643", Saved("coinsCount"));
        Assert.Contains("txtMoney: 1.64K", GameHost.Show());
    }

    [Fact]
    public void BuyingABallTakesItsPriceRaisesItAndStopsWhenNoSlotIsFree()
    {
        Start();
        // On a new game slot 0 already holds a level 1 ball, so the bought one goes to slot 1;
        // 1000 - 100 = 900, and the price rises to 110.
        Do("click btnBuyBall");
        Assert.Equal(new[] { 1, 1, 0, 0 }, Pack.Take(4));
        Assert.Equal("900", Data.coinsCount);
        Assert.Equal(Coins(1), Income);
        Assert.Contains("txtCurrentPrice: 110", GameHost.Show());

        // 110 → 121 → 133 (133.1 cut), then the four open slots are full.
        Do("click btnBuyBall", "click btnBuyBall", "click btnBuyBall");
        // The first two of the three clicks cost 110 + 121, so 900 - 231 = 669; the third finds no
        // free slot and shows a tip, not the upgrade panel.
        Assert.Equal("669", Data.coinsCount);
        Assert.Equal("133", Data.currentPriceList[0]);
        Assert.Contains("Tip(Clone): 没有多余空位！", GameHost.Show());
        Assert.False(Main.UpBallPanel.activeSelf);
        Do("wait 2");
        // The tip is gone 2 s later.
        Assert.DoesNotContain("没有多余空位！", GameHost.Show());
    }

    [Fact]
    public void TheBoughtLevelFollowsThePlayerLevelAndTooFewCoinsOpenTheUpgradePanel()
    {
        StartSaved(8, new[] { 8, 0, 0, 0, 0, 0, 0, 0, 0, -1, -1, -1 }, coins: "1600");
        // At level 8 the buy level is 2, priced 1500; after buying, 1600 - 1500 = 100 coins and
        // its price rises 10% to 1650, stored at index 1.
        Assert.Contains("txtCurrentPrice: 1.5K", GameHost.Show());
        Do("click btnBuyBall");
        Assert.Equal(2, Data.packList[1]);
        Assert.Equal("100", Data.coinsCount);
        Assert.Equal("1650", Data.currentPriceList[1]);
        Assert.Equal(Coins(8) + Coins(2), Income);

        // With 100 coins left the second click opens the upgrade panel and changes neither the
        // slots nor the coins.
        Do("click btnBuyBall");
        Assert.True(Main.UpBallPanel.activeSelf);
        Assert.Equal(0, Data.packList[2]);
        Assert.Equal("100", Data.coinsCount);
    }

    [Fact]
    public void DraggingMergesSwapsReturnsAndSells()
    {
        Start();
        // Dragging a level 1 ball onto another merges them into a level 2 in the target slot,
        // raises the player to level 2 and unlocks slot 4.
        Do("click btnBuyBall", "drag 0 1");
        Assert.Equal(new[] { 0, 2, 0, 0, 0, -1 }, Pack.Take(6));
        Assert.Equal(2, Data.currentPlayerLV);
        Assert.Equal(Coins(2), Income);
        Assert.True(Main.Knapsack.GetChild(4).gameObject.activeSelf);
        Assert.True(Main.GetNewSkinPanel.activeSelf);
        Assert.Contains("Tip(Clone): 解锁新位置", GameHost.Show());
        // The merge effect is spawned from the UITX pool at the target slot's position.
        Assert.Equal(Main.Knapsack.GetChild(1).position, PathologicalGames.PoolManager.Pools["UITX"].transform.GetChild(0).position);

        Do("click btnBuyBall", "drag 0 1");
        // Balls of different levels swap slots.
        Assert.Equal(new[] { 2, 1 }, Pack.Take(2));
        Do("drag 1 1");
        Assert.Equal(new[] { 2, 1 }, Pack.Take(2));
        // Dropping a ball on its own slot changes nothing and puts its image back at local zero.
        Assert.Equal(Vector3.zero, Main.Knapsack.GetChild(1).Find("imgBall").localPosition);

        ulong coins = ulong.Parse(Data.coinsCount);
        // Selling the level 2 ball in slot 0 pays 80 coins and removes its income.
        Do("drag 0 recycle");
        Assert.Equal(new[] { 0, 1 }, Pack.Take(2));
        Assert.Equal(coins + 80, ulong.Parse(Data.coinsCount));
        Assert.Equal(Coins(1), Income);
        Assert.Contains("Tip(Clone): 出售成功！", GameHost.Show());
    }

    [Fact]
    public void MergesBelowTheLevelKeepItNoSlotOpensPast6And30AndEggsNeitherMergeNorSell()
    {
        StartSaved(6, new[] { 6, 6, 30, 30, 31, 31, 2, 2, 0, -1, -1, -1 });
        ulong income = Income;
        // Merging two level 2 balls below the player level leaves level 6 and shows no new-skin
        // panel.
        Do("drag 6 7");
        Assert.Equal(6, Data.currentPlayerLV);
        Assert.False(Main.GetNewSkinPanel.activeSelf);
        // Merging the two 6s makes the player level 7, so the buy level is 7 - 6 = 1; slot 9 stays
        // locked.
        Do("drag 0 1");
        Assert.Equal(new[] { 0, 7, 30, 30, 31, 31, 0, 3, 0, -1 }, Pack.Take(10));
        Assert.Equal((7, 1), (Data.currentPlayerLV, Data.currentCanBuyBallLv));
        Assert.True(Main.GetNewSkinPanel.activeSelf);
        // Income drops by the merged balls and gains the new ones: two 2s become a 3, two 6s
        // become a 7.
        Assert.Equal(income - 2 * Coins(2) + Coins(3) - 2 * Coins(6) + Coins(7), Income);

        // Level 30 balls do not merge, eggs do not merge, and selling an egg pays nothing and
        // shows no tip.
        Do("drag 2 3", "drag 4 5", "drag 4 recycle");
        Assert.Equal(new[] { 30, 30 }, Pack.Skip(2).Take(2));
        Assert.Equal(2, Pack.Count(b => b == 31));
        Assert.Equal("1000", Data.coinsCount);
        Assert.DoesNotContain("出售成功！", GameHost.Show());

        // Onto a locked slot: the ball lands in the nearest open one.
        Do("drag 7 9");
        // The level 3 ball leaves slot 7 and slot 9 stays locked.
        Assert.Equal((31, 0, -1), (Data.packList[6], Data.packList[7], Data.packList[9]));
    }

    [Fact]
    public void EggsDropEvery40SecondsAndOpenIntoABallOrTheColourEggOffer()
    {
        StartSaved(4, new[] { 1, 0, 0, 0, 0, 0, 0, -1, -1, -1, -1, -1 });
        // At level 4 an egg lands in the first free slot by 40 s and a colour egg in the next by
        // 60 s.
        Do("wait 40");
        Assert.Equal(new[] { 1, 31, 0 }, Pack.Take(3));
        Do("wait 20");
        Assert.Equal(32, Data.packList[2]);

        // Tapping an egg opens it into a level 1 ball, so income is 2 × Coins(1).
        Do("tap 1");
        Assert.Equal(1, Data.packList[1]);
        Assert.Equal(2 * Coins(1), Income);

        Do("tap 2");
        var offer = Main.ColorEggPanel.GetComponent<StackBall_ColorEggPanel>();
        Assert.True(offer.gameObject.activeSelf);
        Assert.Equal((1, 2), (offer.BallLv, offer.BallIndex));
        // Without the ad at AdList[11] ready, getBtn leaves the colour egg; once it is ready, the
        // slot gets the level 1 ball and the offer closes.
        Do("click ColorEggPanel/getBtn");
        Assert.Equal(32, Data.packList[2]);
        LyAds.SetReady(Ad(11));
        Do("click ColorEggPanel/getBtn");
        Assert.Equal(1, Data.packList[2]);
        Assert.False(offer.gameObject.activeSelf);
    }

    [Fact]
    public void EggsNeedLevel4AndAFreeSlotAndGiveBallsBelowTheLevelAbove7()
    {
        StartSaved(3, new[] { 0, 0, 0, 0, 0, 0, -1, -1, -1, -1, -1, -1 });
        // Below level 4 no egg drops in 41 s.
        Do("wait 41");
        Assert.DoesNotContain(31, Pack);

        var pack = new[] { 31, 31, 31, 31, 31, 31, 31, 31, 32, 20, 20, 20 };
        StartSaved(20, pack);
        // With no free slot no egg drops in 61 s.
        Do("wait 61");
        Assert.Equal(pack, Pack);
        for (int i = 0; i < 8; i++) Do("tap " + i);
        // At level 20 the eggs open into levels 13 to 15, and income adds these to the three level
        // 20 balls.
        Assert.All(Pack.Take(8), b => Assert.InRange(b, 13, 15));
        Assert.Equal(Pack.Take(8).Aggregate(3 * Coins(20), (s, b) => s + Coins(b)), Income);
        Do("tap 8");
        // The colour-egg offer at level 20 is level 15 or 16.
        Assert.InRange(Main.ColorEggPanel.GetComponent<StackBall_ColorEggPanel>().BallLv, 15, 16);
    }

    [Fact]
    public void BallsBoughtWithDiamondsOrForAnAdFillTheFirstFreeSlot()
    {
        StartSaved(1, new[] { 1, 0, 0, 0, -1, -1, -1, -1, -1, -1, -1, -1 }, diamonds: 25);
        // A price of 10 costs 10 diamonds, 25 - 10 = 15, and the ball fills the first free slot,
        // index 1.
        Main.BuyBallByDiamond(3, 10, isAds: false);
        Assert.Equal((3, 15), (Data.packList[1], Data.diamondCount));
        Assert.Equal(Coins(1) + Coins(3), Income);

        // Any price but 10 asks for 20 diamonds.
        Main.BuyBallByDiamond(3, 15, isAds: false);
        // The price is 20 diamonds but only 15 are held, so the upgrade panel opens and nothing is
        // placed.
        Assert.True(Main.UpBallPanel.activeSelf);
        Assert.Equal((0, 15), (Data.packList[2], Data.diamondCount));

        // Ad and lottery purchases cost no diamonds.
        Main.BuyBallByDiamond(4, 0, isAds: true);
        Main.BuyBallByDiamond(2, 0, isAds: false, isLottery: true);
        Assert.Equal(new[] { 1, 3, 4, 2 }, Pack.Take(4));
        Assert.Equal(15, Data.diamondCount);
        // All four open slots are full, so the purchase shows the no-free-slot tip.
        Main.BuyBallByDiamond(5, 0, isAds: true);
        Assert.Contains("Tip(Clone): 没有多余空位！", GameHost.Show());
    }

    [Fact]
    public void AVideoGivesTenDiamondsAndAPromotionShowsAndOpens()
    {
        var promo = new Promo();
        // Only promotion id "1" is registered, so the first button shows with an icon sprite and
        // the second stays hidden.
        LyGames.promoteApps["1"] = promo;
        LyAds.SetReady(Ad(14));
        Start();
        Assert.True(Main.promoBtn1.gameObject.activeSelf);
        Assert.False(Main.promoBtn2.gameObject.activeSelf);
        Assert.NotNull(Main.promoBtn1.GetComponent<UnityEngine.UI.Image>().sprite);

        // The rewarded video at AdList[14] pays 10 diamonds, which are saved at once, and the
        // promotion button calls open once.
        Do("click btnVideoAddDia", "click promoBtn1");
        Assert.Equal(10, Data.diamondCount);
        Assert.Equal("10", Saved("diamondCount"));
        Assert.Equal(1, promo.opened);
    }

    [Fact]
    public void AVideoWithoutARewardGivesNothingAndNoPromotionHidesBoth()
    {
        // An unrewarded video pays nothing.
        LyAds.SetReady(Ad(14), rewarded: false);
        Start();
        Do("click btnVideoAddDia");
        Assert.Equal(0, Data.diamondCount);
        Assert.False(Main.promoBtn1.gameObject.activeSelf);
        Assert.False(Main.promoBtn2.gameObject.activeSelf);
    }

    [Fact]
    public void SkinModelPanelsAndTheOfflinePanelOnceAfterAQuit()
    {
        Start();
        // A new game shows skin 1 turned about y and no offline panel on the first launch.
        Assert.Equal("Skin1(Clone)", Main.BallSkinPos.GetChild(0).name);
        Assert.True(Main.BallSkinPos.localRotation.eulerAngles.y > 0);
        Assert.False(Main.liXianPanl.activeSelf);
        foreach (var (button, panel) in new[] { ("btnChangeSkin", Main.ChangeSkinPanel), ("btnTask", Main.SignPanel),
                     ("btn2bei", Main.ShouYiPanel), ("btnStore", Main.StorePanel), ("btnZhuanPan", Main.LotteryPanel), ("setBtn", Main.SetPanel) })
        {
            Do("click " + button);
            Assert.True(panel.activeSelf, button);
        }

        Do("click btnBuyBall", "drag 0 1");
        // Reaching level 2 by the merge lets GetNewSkin set skin 2 within 0.1 s and replace the
        // shown model.
        Main.GetNewSkin();
        Do("wait 0.1");
        Assert.Equal(2, Data.skinID);
        Assert.Equal("Skin2(Clone)", Main.BallSkinPos.Cast<Transform>().Single().name);
        Assert.True(Main.zhanShiTx.activeSelf);
        // The showcase effect is gone after 3 s.
        Do("wait 3");
        Assert.False(Main.zhanShiTx.activeSelf);

        GameHost.Quit();
        Start();
        // The offline panel opens on the next launch after a quit, but not on a later return to
        // the main scene in the same run.
        Assert.True(Main.liXianPanl.activeSelf);
        Do("click playBtn");
        UnityEngine.SceneManagement.SceneManager.LoadScene("StackBall_MainScence");
        Do("wait 0.5");
        Assert.False(Main.liXianPanl.activeSelf);
    }
}
