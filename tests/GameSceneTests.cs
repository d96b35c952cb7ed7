using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GameSceneTests : GameTest
{
    /// <summary>
    /// Expression-bodied, so each access reads whatever instance the singleton holds at that moment
    /// rather than a cached one.
    /// </summary>
    static StackBall_GameManager Manager => MonoSingleton<StackBall_GameManager>.Instance;
    static StackBall_GamePanel Hud => MonoSingleton<StackBall_GamePanel>.Instance;
    /// <summary>
    /// The ball component sits on the first child of player_ball, while BallControl and its camera
    /// sit on player_ball itself.
    /// </summary>
    static StackBall_PlayerBall Ball => Manager.player_ball.transform.GetChild(0).GetComponent<StackBall_PlayerBall>();
    static int Score => Singleton<StackBall_DataManager>.Instance.currentCount;

    static List<Transform> Floors()
    {
        GroundControl tower = MonoSingleton<GroundControl>.Instance;
        // Floors are the tower's direct children minus its ground, so the counts in the tests
        // exclude the ground.
        return tower.transform.Cast<Transform>().Where(f => f != tower.ground).ToList();
    }

    /// <summary>
    /// Counts a floor's pieces tagged "black"; the tests show that hitting one kills a ball that is
    /// not invincible.
    /// </summary>
    static int Blacks(Transform floor) => floor.Cast<Transform>().Count(p => p.tag == "black");

    /// <summary>Runs once, edits the saved game as it lies on the device, starts again and taps Play.</summary>
    void Play(int level = 1, int skin = 1)
    {
        // The first run must write game_Data.json, since the regex edit below reads it and needs
        // it to exist.
        Start();
        GameHost.Quit();
        string file = Path.Combine(dataPath, "game_Data.json");
        // Rewrites every "currentLv" number, e.g. with level 7 the text "currentLv":1 becomes
        // "currentLv":7, and leaves the other fields as saved.
        string json = Regex.Replace(File.ReadAllText(file), "\"currentLv\":\\d+", "\"currentLv\":" + level);
        File.WriteAllText(file, Regex.Replace(json, "\"skinID\":\\d+", "\"skinID\":" + skin));
        Start();
        // Expects the commands to print nothing, so any output text fails the test here.
        Assert.Equal("", Do("click playBtn", "wait 1"));
    }

    static void Hits(int n)
    {
        for (int i = 0; i < n; i++) Assert.Equal("", Do("hit"));
    }

    [Fact]
    public void PlayOpensTheLevelWithItsFloorsAndTheSavedSkin()
    {
        // Level 1 has 12 floors and no black pieces, and skin 3 yields a ball named Ball3(Clone).
        Play(skin: 3);
        Assert.Equal("StackBall_GameScence", Engine.activeScene);
        Assert.Equal(12, Floors().Count);
        Assert.All(Floors(), f => Assert.Equal(0, Blacks(f)));
        Assert.Equal("Ball3(Clone)", Ball.name);
        Assert.Contains("txtCurrentScore: 0", GameHost.Show());
    }

    [Fact]
    public void HoldSmashesFloorsShowsTheChargePastThreeAndReleaseBounces()
    {
        Play();
        Do("hold");
        Hits(3);
        Assert.Contains("txtCurrentScore: 3", GameHost.Show());
        Assert.False(Hud.imgSld.activeSelf);
        // The charge bar stays hidden for 3 smashes and shows on the 4th, filled 4/20 = 0.2,
        // leaving 12 - 4 = 8 floors.
        Hits(1);
        Assert.True(Hud.imgSld.activeSelf);
        Assert.Equal(4 / 20f, Hud.invincibleImg.fillAmount);
        Assert.Equal(8, Floors().Count);
        Assert.True(Manager.player_ball.GetComponent<BallControl>().mainCam.position.y < 55);

        // After release a hit smashes nothing: 8 floors remain, the score stays 4, and the ball
        // bounces up at 10 from the top floor's height.
        Do("release", "hit");
        Assert.Equal(8, Floors().Count);
        Assert.Equal(4, Score);
        Assert.Equal(10, Ball.playerRigibody.velocity.y);
        Assert.Equal(Floors()[0].position.y, Ball.playerHight);
    }

    [Fact]
    public void WinSavesTheLevelNextPaysFiveDiamondsAndHomeShowsTheNewLevel()
    {
        // Readies the ad at AdList[4], which backs videoNextBtn on the pass panel.
        lygame.LyAds.SetReady(Singleton<Const>.Instance.AdList[4]);
        Play();
        Do("hold");
        // 13 hits clear all 12 floors of level 1; the pass panel reports 12 and the save is
        // already at level 2.
        Hits(13);
        string pass = GameHost.Show();
        foreach (string line in new[] { "PassPanel/currentLvTxt: 1", "PassPanel/countTxt: 12", "最佳分数:12" })
            Assert.Contains(line, pass);
        string saved = File.ReadAllText(Path.Combine(dataPath, "game_Data.json"));
        Assert.Contains("\"currentLv\":2", saved);
        Assert.Contains("\"maxScore\":12", saved);

        // The video button is idle while Next's diamonds fly.
        Do("click nextBtn", "click videoNextBtn", "wait 2");
        Assert.Equal(5, Data.diamondCount);
        Assert.False(Manager.PassPanel.activeSelf);
        // Level 2 has 14 floors, each with one black piece.
        Assert.Equal(14, Floors().Count);
        Assert.All(Floors(), f => Assert.Equal(1, Blacks(f)));
        Assert.Contains("GamePanel/diaCount: 5", GameHost.Show());

        Do("hold");
        // 15 hits clear level 2's 14 floors, so the main screen then shows level 3 and the score
        // resets to 0.
        Hits(15);
        Do("click backBtn", "wait 1");
        Assert.Equal("StackBall_MainScence", Engine.activeScene);
        Assert.Contains("currentLvTxt: 第3关", GameHost.Show());
        Assert.Equal(0, Score);
    }

    [Fact]
    public void DeathWithoutVideoRestartsEarlyAndShowsTheFailPanelLater()
    {
        Play(level: 2);
        // No revive ad is ready, so after one smash a black hit hides the ball, and the level
        // rebuilds at 1.0 s but not yet at 0.9 s.
        Do("hold", "hit", "hit black");
        Assert.False(Ball.gameObject.activeSelf);
        Do("wait 0.9");
        Assert.Equal(13, Floors().Count);
        Do("wait 0.1");
        Assert.True(Ball.gameObject.activeSelf);
        Assert.Equal(14, Floors().Count);
        Assert.Contains("txtCurrentScore: 0", GameHost.Show());

        Do("release", "hold");
        Hits(5);
        // This death comes after 5 smashes (14 - 5 = 9 floors left), and the fail panel replaces
        // the game panel within 2 s.
        Do("hit black", "wait 2");
        Assert.True(Manager.FailPanel.activeSelf);
        Assert.False(Manager.GamePanel.activeSelf);
        Assert.Equal(9, Floors().Count);

        Do("click FailPanel/restartBtn", "wait 0.1");
        Assert.False(Manager.FailPanel.activeSelf);
        Assert.Contains("txtCurrentScore: 0", GameHost.Show());
        Assert.Equal(14, Floors().Count);
        Do("hold");
        Hits(2);
        Assert.Equal(12, Floors().Count);
    }

    [Fact]
    public void MoreThanTwentySmashesMakeTheBallInvincibleForTwoAndAHalfSeconds()
    {
        Play(level: 7);
        Do("hold");
        // 20 smashes fill the gauge to 1 without invincibility; only the 21st turns it on.
        Hits(20);
        Assert.False(Ball.isInvincible);
        Assert.Equal(1, Hud.invincibleImg.fillAmount);
        Hits(1);
        Assert.True(Ball.isInvincible);
        Assert.True(Hud.flyImg.activeSelf);
        Assert.Equal("Sprites/wudi", Hud.invincibleImg.sprite.name);

        // While invincible a black hit smashes too, so the score reaches 22 and the ball lives.
        Do("hit black");
        Assert.Equal(22, Score);
        Assert.True(Ball.gameObject.activeSelf);
        Transform fire = Hud.imgSld.transform.GetChild(1);
        // The fire child is off at 1.8 s and back on at 1.95 s; by 2.55 s invincibility has ended
        // and the gauge sprite is back to xuli.
        Do("wait 1.8");
        Assert.False(fire.gameObject.activeSelf);
        Do("wait 0.15");
        Assert.True(fire.gameObject.activeSelf);
        Do("wait 0.6");
        Assert.False(Ball.isInvincible);
        Assert.False(Hud.imgSld.activeSelf);
        Assert.Equal("Sprites/xuli", Hud.invincibleImg.sprite.name);

        Do("hit black");
        Assert.False(Ball.gameObject.activeSelf);
    }

    [Fact]
    public void TheWinCountsOnceAndThePassPanelOffersCommentAndVideoOnlyWhenDue()
    {
        lygame.LyGames.comment = true;
        Play(level: 2);
        Do("hold");
        // With comment on, winning level 2 without a ready ad shows neither the comment panel nor
        // the video button.
        Hits(15);
        Assert.True(Manager.PassPanel.activeSelf);
        Assert.False(Manager.CommentPanel.activeSelf);
        Assert.False(Manager.PassPanel.transform.Find("videoNextBtn").gameObject.activeSelf);

        lygame.LyAds.SetReady(Singleton<Const>.Instance.AdList[4]);
        Play();
        Do("hold");
        Hits(13);
        // Hits and a release after the win leave currentLv at 2, so the win is counted once.
        Do("hit", "release", "hit");
        Assert.Equal(2, Data.currentLv);
        Assert.True(Manager.CommentPanel.activeSelf);
        // After two clicks the diamond count is 15, and level 2's 14 floors are loaded.
        Do("click videoNextBtn", "click videoNextBtn", "wait 2");
        Assert.Equal(15, Data.diamondCount);
        Assert.Equal(14, Floors().Count);
    }

    [Fact]
    public void TheReviveOfferCountsDownFromTenAndDeclinesByItselfAtZero()
    {
        lygame.LyAds.SetReady(Singleton<Const>.Instance.AdList[5]);
        Play(level: 2);
        Do("hold", "hit", "hit black");
        Assert.True(Manager.RivivePanel.activeSelf);
        // Readies the revive ad at AdList[5]; the offer starts at 10 and reads 9 after 1 s.
        Assert.Contains("JiShiTxt: 10", GameHost.Show());
        Do("wait 1");
        Assert.Contains("JiShiTxt: 9", GameHost.Show());
        Do("wait 8.9");
        Assert.True(Manager.RivivePanel.activeSelf);
        // Still open at 9.9 s and closed at 10 s; the decline rebuilds all 14 floors with the
        // score at 0.
        Do("wait 0.1");
        Assert.False(Manager.RivivePanel.activeSelf);
        Assert.Equal(14, Floors().Count);
        Assert.Equal(0, Score);

        Do("release", "hold");
        Hits(5);
        Do("hit black");
        // A death after 5 smashes goes to the fail panel once the 10 s countdown runs out.
        Do("wait 10");
        Assert.True(Manager.FailPanel.activeSelf);
    }

    [Fact]
    public void OnlyARewardedReviveBringsTheBallBackInvincibleWhereItDied()
    {
        lygame.LyAds.SetReady(Singleton<Const>.Instance.AdList[5]);
        Play(level: 2);
        Do("hold", "hit", "hit", "hit black");
        float died = Ball.transform.position.y;
        lygame.LyAds.SetReady(Singleton<Const>.Instance.AdList[5], rewarded: false);
        // An unrewarded ad does not revive: the panel is still up after ten more seconds, the ball
        // stays hidden and musicVolumePrefs reads 1.
        Do("wait 1", "click reviveBtn", "wait 10");
        Assert.True(Manager.RivivePanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetFloat("musicVolumePrefs"));
        Assert.False(Ball.gameObject.activeSelf);

        lygame.LyAds.SetReady(Singleton<Const>.Instance.AdList[5]);
        Do("click reviveBtn");
        Assert.False(Manager.RivivePanel.activeSelf);
        Assert.True(Manager.GamePanel.activeSelf);
        Assert.True(Ball.gameObject.activeSelf);
        Assert.True(Ball.isInvincible);
        // A rewarded revive brings the ball back invincible at the height where it died.
        Assert.Equal(died, Ball.transform.position.y);

        Do("hold", "hit black");
        // The invincible black hit adds a third smash to the two before the death, and within 3 s
        // invincibility has ended.
        Assert.Equal(3, Score);
        Do("wait 3");
        Assert.False(Ball.isInvincible);
    }
}
