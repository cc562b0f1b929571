/*
 * Drives the game only through the host's text commands (click, tap, send, wait, show) and checks
 * what they print, the filtered screen list and the saved-data file. Each test calls Game.Start,
 * which writes a fresh saved-data file, so no saved data leaks between tests. Restart reloads the
 * program on the same file, which is how persistence is checked. Sdk calls an SDKManager method by
 * reflection, while "send" goes through the host's own command path; the gift test shows only the
 * first one grants a purchase.
 */
using System.IO;
using System.Linq;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, through the host's scene.</summary>
public class JobTests
{
    /// <summary>
    /// Saved entry passed to the launch test along with today's date in daily_date_save_key; with
    /// these, the start screen shows DailyRedPoint.
    /// </summary>
    static readonly string DailyBombDone = "daily_state_save_key3=1";

    /// <summary>
    /// Checks start-up order: Android init during start, the start screen alone, then the gift
    /// screen once the host answers the gift request.
    /// </summary>
    [Fact]
    public void Launch_ShowsTheStartScreenAloneThenTheGiftWhenAndroidAnswers()
    {
        // The Game constructor has already run an empty command, and its output is kept in
        // Started.
        Game game = Game.Start("valid_diamond_save_key=70", "daily_date_save_key=" + Game.Today, DailyBombDone);
        // Started comes from that first empty command, so the init call is made during start-up,
        // before any wait.
        Assert.Contains("android onInitActivity", game.Started);
        string show = game.Show();
        // Screens skips the first line of the dump, indented lines and the three manager names, so
        // child widgets are not counted as screens.
        Assert.Equal(new[] { "StartUI" }, Game.Screens(show));
        Assert.Contains("DiamondLabel \"70\"", show);
        Assert.Contains("MusicOnBtn [button]", show);
        Assert.Contains("VibratorOnBtn [button]", show);
        Assert.Contains("DailyRedPoint", show);
        // Nothing by 0.9 s and the answer by 1.1 s, so the gift request falls between those two
        // times.
        Assert.DoesNotContain("reqPopGift", game.Run("wait 0.9"));
        Assert.Contains("android answers SDKManager.M2U_RespPopGift(false)", game.Run("wait 0.2"));
        // The host's false answer opens GiftUI over StartUI.
        Assert.Equal(new[] { "StartUI", "GiftUI" }, Game.Screens(game.Show()));
    }

    /// <summary>
    /// Checks the play screen and the in-game gift request timed from pressing play.
    /// </summary>
    [Fact]
    public void Play_ShowsTheGameScreenAndAsksForTheGift15SecondsIn()
    {
        Game game = Game.Start("valid_diamond_save_key=30", "best_score_save_key=900");
        // Waiting 1.1 s lets the start-up gift screen open, as in the launch test, so it can be
        // closed before play.
        game.Run("wait 1.1", "click GiftUI onBtnClose", "click StartUI OnPlayBtnClick");
        string show = game.Show();
        Assert.Equal(new[] { "GameUI" }, Game.Screens(show));
        Assert.Contains("ScoreLabel \"0\"", show);
        Assert.Contains("BestScoreLabel \"900\"", show);
        Assert.Contains("DiamondLabel \"30\"", show);
        // The start-up wait came before play, so these waits place the in-game request between
        // 14.8 and 15.1 s after play.
        Assert.DoesNotContain("reqPopGift", game.Run("wait 14.8"));
        Assert.Contains("android reqPopGift", game.Run("wait 0.3"));
        Assert.Contains("GiftUI", Game.Screens(game.Show()));
    }

    /// <summary>
    /// Checks closing the gift screen, an unpaid purchase, a granted one, and the exit path.
    /// </summary>
    [Fact]
    public void GiftScreen_ClosesBuysUnpaidAndGrantsACompletedPurchase()
    {
        Game game = Game.Start("valid_diamond_save_key=10");
        game.Run("wait 1.1");
        game.Run("click GiftUI onBtnClose");
        Assert.DoesNotContain("GiftUI", Game.Screens(game.Show()));
        Assert.False(game.Quit);

        // This answer reopens the gift screen at once, without waiting for any timer.
        game.Run("send SDKManager M2U_RespPopGift false");
        string buy = game.Run("click GiftUI onBtnSureClick");
        // The purchase goes to Android as gift_pack with 6 and is printed as unpaid, so diamonds
        // stay at 10.
        Assert.Contains("android buyProduct gift_pack 6: unpaid", buy);
        Assert.Contains("state GAME_ST_READY  diamonds 10", game.Show());
        // Delivering the completion with the host's send command is refused; only the direct Sdk
        // call below grants it.
        Assert.Contains("refused", game.Run("send SDKManager M2U_Buycompleted gift_pack"));
        game.Sdk("M2U_Buycompleted", "gift_pack");
        string show = game.Show();
        // 10 saved diamonds plus 600 from the pack gives 610, and the grant closes GiftUI.
        Assert.Contains("diamonds 610", show);
        Assert.Contains("Text \"获得600颗钻石!\"", show);
        Assert.DoesNotContain("GiftUI", Game.Screens(show));

        // After a true answer, closing the gift screen asks Android to exit and sets Quit.
        game.Run("send SDKManager M2U_RespPopGift true");
        Assert.Contains("android reqExitGame", game.Run("click GiftUI onBtnClose"));
        Assert.True(game.Quit);
    }

    /// <summary>
    /// Checks pausing, the sound and vibration switches on the pause screen, continuing, restarting
    /// and going back to the menu.
    /// </summary>
    [Fact]
    public void Pause_ContinuesRestartsGoesToMenuAndSwitchesSoundAndVibration()
    {
        Game game = Game.Start();
        game.Run("click StartUI OnPlayBtnClick", "click GameUI OnPauseBtnClick");
        string paused = game.Show();
        Assert.Contains("state GAME_ST_PAUSE", paused);
        // Speed reads 0 while paused.
        Assert.Contains("speed 0", paused);
        Assert.Equal(new[] { "GameUI", "PauseUI" }, Game.Screens(paused));
        game.Run("click PauseUI OnMusicOnBtnClick", "click PauseUI OnVibratorOnBtnClick");
        string switched = game.Show();
        Assert.Contains("MusicOffBtn [button]", switched);
        Assert.Contains("VibratorOffBtn [button]", switched);
        // The click that turns music back on prints no sound line.
        Assert.DoesNotContain("sound", game.Run("click PauseUI OnMusicOffBtnClick"));
        Assert.Contains("MusicOnBtn [button]", game.Show());

        game.Run("click PauseUI OnContinueBtnClick");
        Assert.Equal(new[] { "GameUI" }, Game.Screens(game.Show()));
        // The trailing space keeps "speed 1" from matching values such as 1.6.
        Assert.Contains("speed 1 ", game.Show());

        // Adding 50 to a best of 0 makes the best 50. The restart then resets score and diamonds
        // but keeps that best.
        game.Run("send ScoreManager AddScore 50", "click GameUI OnPauseBtnClick", "click PauseUI OnRestartBtnClick");
        string restarted = game.Show();
        Assert.Contains("state GAME_ST_PLAYING  diamonds 0  score 0  best 50  speed 1 ", restarted);
        Assert.Equal(new[] { "GameUI" }, Game.Screens(restarted));

        game.Run("click GameUI OnPauseBtnClick", "click PauseUI OnMainMenuBtnClick");
        Assert.Equal(new[] { "StartUI" }, Game.Screens(game.Show()));
    }

    /// <summary>
    /// Checks the speed-up cost, the guide requirement, the daily count and the not-enough-diamonds
    /// tip.
    /// </summary>
    [Fact]
    public void SpeedUp_Costs5DiamondsAfterTheGuideAndCountsForTheDay()
    {
        Game before = Game.Start("valid_diamond_save_key=100");
        before.Run("click StartUI OnPlayBtnClick");
        // Without guard_speed_save_key, pressing speed-up prints nothing and changes neither
        // diamonds nor speed.
        Assert.Equal("", before.Run("click GameUI OnSpeedUpBtnClick"));
        Assert.Contains("diamonds 100  score 0  best 0  speed 1 ", before.Show());

        Game game = Game.Start("valid_diamond_save_key=8", "guard_speed_save_key=1");
        game.Run("click StartUI OnPlayBtnClick", "click GameUI OnSpeedUpBtnClick");
        string show = game.Show();
        // With the key set, 8 − 5 = 3 diamonds and speed 1.6, after which the button can no longer
        // be pressed.
        Assert.Contains("diamonds 3  score 0  best 0  speed 1.6 ", show);
        Assert.Contains("SpeedUpBtn [button: cannot be pressed]", show);
        game.Run("click GameUI OnPauseBtnClick", "click PauseUI OnMainMenuBtnClick", "click StartUI OnDailyBtnClick");
        // The dump is split at the speed-up task's description, and the line after it must show
        // 1/1, so one use counts toward the day's task.
        Assert.Contains("ProcessLabel \"1/1\"", game.Show().Split("使用1次加速道具")[1].Split('\n')[1]);

        // 4 diamonds is below the cost of 5, so the tip appears and diamonds and speed stay
        // unchanged.
        Game poor = Game.Start("valid_diamond_save_key=4", "guard_speed_save_key=1");
        poor.Run("click StartUI OnPlayBtnClick", "click GameUI OnSpeedUpBtnClick");
        string tip = poor.Show();
        Assert.Contains("Text \"钻石不足\"", tip);
        Assert.Contains("diamonds 4  score 0  best 0  speed 1 ", tip);
    }

    /// <summary>
    /// Checks the bomb cost, the removal of Line0, the one-use button and the tip when diamonds run
    /// short.
    /// </summary>
    [Fact]
    public void Bomb_Costs50DiamondsAndDestroysTheLowestLine()
    {
        Game game = Game.Start("valid_diamond_save_key=60");
        game.Run("click StartUI OnPlayBtnClick");
        Assert.Contains("  Line0", game.Show());
        game.Run("click GameUI OnBombBtnClick");
        string show = game.Show();
        // 60 − 50 = 10, and Line0 is gone.
        Assert.Contains("diamonds 10", show);
        Assert.DoesNotContain("Line0", show);
        Assert.Contains("BombBtn [button: cannot be pressed]", show);
        // Creating a shape brings Line0 back, so the second press can show it survives.
        game.Run("send ShapeManager Create 0");
        game.Run("click GameUI OnBombBtnClick");
        string poor = game.Show();
        Assert.Contains("Text \"钻石不足\"", poor);
        Assert.Contains("diamonds 10", poor);
        // Ten diamonds is below 50, so the tip shows and both diamonds and Line0 stay.
        Assert.Contains("  Line0", poor);
    }

    /// <summary>
    /// Checks score and best, the score label pop, and that a new best is saved only at game over.
    /// </summary>
    [Fact]
    public void Score_RaisesScoreAndBestPopsTheLabelAndSavesANewBestAtGameOver()
    {
        Game game = Game.Start("best_score_save_key=100");
        game.Run("click StartUI OnPlayBtnClick", "send ScoreManager AddScore 80");
        // 80 is below the saved best of 100, so best stays at 100.
        Assert.Contains("score 80  best 100", game.Show());
        game.Run("send ScoreManager AddScore 40", "wait 0.05");
        string show = game.Show();
        // 80 + 40 = 120 passes 100, so best follows the score.
        Assert.Contains("score 120  best 120", show);
        Assert.Contains("ScoreLabel \"120\" scale", show);
        game.Run("wait 0.3");
        // The newline straight after the text shows the label's scale entry is gone after a
        // further 0.3 s.
        Assert.Contains("ScoreLabel \"120\"\n", game.Show());
        // Before game over the new best is not yet in the saved-data file; the restart below finds
        // it after game over.
        Assert.DoesNotContain("best_score_save_key=120", File.ReadAllText(game.Prefs));
        game.Run("send Controller OnGameOver");
        Assert.Contains("best 120", game.Restart().Show());
    }

    /// <summary>
    /// Checks the game-over screen, the medal text and saved daily value, then each way out of that
    /// screen.
    /// </summary>
    [Fact]
    public void GameOver_ShowsRankAndMedalAndLeadsOnFromThere()
    {
        Game game = Game.Start("valid_diamond_save_key=5");
        game.Run("click StartUI OnPlayBtnClick", "send ScoreManager AddScore 120");
        string ended = game.Run("send Controller OnGameOver");
        Assert.Contains("sound game_over", ended);
        Assert.Contains("animation New bull", ended);
        string over = game.Show();
        Assert.Equal(new[] { "OverUI" }, Game.Screens(over));
        Assert.Contains("ScoreLabel \"120\"", over);
        Assert.Contains("BestScoreLabel \"120\"", over);
        // A score of 120 gets the bronze medal image and the percentage text checked next.
        Assert.Contains("MedalImg <medal_bronze>", over);
        Assert.Contains("MedalLabel \"恭喜你超越了21.00%其他玩家!\"", over);
        // Game over writes the score, 120, into daily value key 4.
        Assert.Contains("daily_value_save_key4=120", File.ReadAllText(game.Prefs));

        game.Run("click OverUI OnMusicOnBtnClick");
        Assert.Contains("MusicOffBtn [button]", game.Show());
        game.Run("click OverUI OnDailyBtnClick");
        Assert.Contains("DailyTaskUI", Game.Screens(game.Show()));
        game.Run("click DailyTaskUI OnCloseBtnClick", "click OverUI OnShopBtnClick");
        Assert.Contains("NewShopUI", Game.Screens(game.Show()));
        // Each overlay is closed before the next OverUI button is clicked, and replay shows only
        // GameUI.
        game.Run("click NewShopUI OnBackBtnClick", "click OverUI OnRePlayBtnclick");
        Assert.Equal(new[] { "GameUI" }, Game.Screens(game.Show()));
        game.Run("send Controller OnGameOver", "click OverUI OnMainMenuBtnClick");
        Assert.Equal(new[] { "StartUI" }, Game.Screens(game.Show()));
    }

    /// <summary>
    /// Checks reviving by ad first, then by diamonds, then the no-revive case, plus the
    /// not-enough-diamonds path.
    /// </summary>
    [Fact]
    public void Revive_ByAdThenByDiamondsThenNoThanks()
    {
        Game game = Game.Start("valid_diamond_save_key=150");
        game.Run("click StartUI OnPlayBtnClick", "send ScoreManager AddScore 30", "send Controller OnGameOver", "send UIManager ShowReliveUI");
        string offer = game.Show();
        Assert.Contains("ReliveByAdsBtn [button]", offer);
        Assert.DoesNotContain("ReliveByDiamondBtn", offer);
        // After 0.6 s the ad button's scale starts with 1.0.
        Assert.Contains("ReliveByAdsBtn [button] scale (1.0", game.Run("wait 0.6", "show"));
        Assert.Contains("android showAdReward RELIVE", game.Run("click ReliveUI OnReliveByAdsBtnClick"));
        string resumed = game.Show();
        // The ad path leaves diamonds at 150 and keeps the score of 30.
        Assert.Contains("state GAME_ST_PLAYING  diamonds 150  score 30", resumed);
        Assert.Equal(new[] { "GameUI" }, Game.Screens(resumed));

        game.Run("send Controller OnGameOver", "send UIManager ShowReliveUI");
        string second = game.Show();
        Assert.Contains("ReliveByDiamondBtn [button]", second);
        Assert.DoesNotContain("ReliveByAdsBtn", second);
        game.Run("click ReliveUI OnReliveByDiamondBtnClick");
        // The second revive costs diamonds: 150 − 100 = 50.
        Assert.Contains("state GAME_ST_PLAYING  diamonds 50", game.Show());

        game.Run("send Controller OnGameOver", "send UIManager ShowReliveUI");
        // A third offer shows no revive buttons, and "no thanks" leads to OverUI.
        Assert.DoesNotContain("ReliveBy", game.Show());
        game.Run("click ReliveUI OnNothanksBtnClick");
        Assert.Equal(new[] { "OverUI" }, Game.Screens(game.Show()));

        Game poor = Game.Start("valid_diamond_save_key=99");
        // One revive has already been used, so the next offer is by diamonds; 99 is below 100, so
        // pressing it leaves the game over with 99 diamonds.
        poor.Run("click StartUI OnPlayBtnClick", "send Controller OnGameOver", "send Controller OnGameRelive", "send Controller OnGameOver", "send UIManager ShowReliveUI");
        poor.Run("click ReliveUI OnReliveByDiamondBtnClick");
        string closed = poor.Show();
        Assert.Contains("state GAME_ST_OVER  diamonds 99", closed);
        Assert.Equal(new[] { "OverUI" }, Game.Screens(closed));
    }

    /// <summary>
    /// Checks that the guard offers grant diamonds once and sell the bomb and speed-up items.
    /// </summary>
    [Fact]
    public void GuardOffers_GrantOnceAndSellTheirItems()
    {
        Game game = Game.Start("valid_diamond_save_key=0");
        game.Run("click StartUI OnPlayBtnClick", "send UIManager ShowGuardUI 1");
        // The first ShowGuardUI 1 leaves diamonds at 0.
        Assert.Contains("diamonds 0", game.Show());
        game.Run("send UIManager ShowGuardUI 2");
        string bomb = game.Show();
        // ShowGuardUI 2 grants 50 and shows GuardBomb; using it spends those 50 and removes Line0.
        Assert.Contains("diamonds 50", bomb);
        Assert.Contains("GuardBomb", bomb);
        game.Run("click GuardUI OnbombBtnClick");
        Assert.Contains("diamonds 0", game.Show());
        Assert.DoesNotContain("Line0", game.Show());
        game.Run("send UIManager ShowGuardUI 2", "send UIManager ShowGuardUI 1");
        string speed = game.Show();
        // After these two calls diamonds total 5 and speed reads 0 while the offer is open.
        Assert.Contains("diamonds 5  score 0  best 0  speed 0 ", speed);
        Assert.Contains("GuardSpeed", speed);
        game.Run("click GuardUI OnSpeedBtnClick");
        string sped = game.Show();
        // The speed item spends the 5 (5 − 5 = 0), sets speed 1.6 and closes the guard screen.
        Assert.Contains("diamonds 0  score 0  best 0  speed 1.6 ", sped);
        Assert.Equal(new[] { "GameUI" }, Game.Screens(sped));
        game.Run("send UIManager ShowGuardUI 1");
        // A further ShowGuardUI 1 no longer opens the screen.
        Assert.DoesNotContain("GuardUI", Game.Screens(game.Show()));
    }

    /// <summary>
    /// Checks the shop's packs, money balls, diamond balls and the rising starting-ball prices.
    /// </summary>
    [Fact]
    public void Shop_SellsPacksMoneyBallsDiamondBallsAndStartingBalls()
    {
        Game game = Game.Start("valid_diamond_save_key=8000");
        game.Run("click StartUI OnShopBtnClick");
        Assert.Contains("android buyProduct diamond_600 6: unpaid", game.Run("tap NewShopUI/Pack2"));
        // Tapping grid tile 0 opens the pay prompt with its description, price and ball preview
        // instead of buying at once.
        Assert.Contains("animation PayTip", game.Run("tap NewShopUI/Grid/0"));
        string prompt = game.Show();
        Assert.Contains("DesLabel \"增加一颗初始小球\n速度提升 120%\n\"", prompt);
        Assert.Contains("PriceLabel \"6.00元\"", prompt);
        Assert.Contains("    Ball2001", prompt);
        Assert.Contains("android buyProduct ball_2001 6: unpaid", game.Run("click PayTipUI OnPayBtnClick"));
        game.Run("click PayTipUI OnCloseBtnClick");
        Assert.DoesNotContain("PayTipUI", Game.Screens(game.Show()));

        game.Run("tap NewShopUI/Grid/3");
        string bought = game.Show();
        // Grid tile 3 costs 200 (8000 − 200 = 7800), and the bought ball becomes the selected one.
        Assert.Contains("diamonds 7800", bought);
        Assert.Contains("BallTile(Clone) #3 [button]\n      DescribleImg <ball1002_describe>\n      BallUnlockImg <ball1002>\n      BallSelectImg", bought);
        Assert.Contains("sound select_ball", game.Run("tap NewShopUI/Grid/2"));
        Assert.Contains("BallUnlockImg <ball1001>\n      BallSelectImg", game.Show());

        foreach (int price in new[] { 500, 1000, 2000, 4000 })
        {
            Assert.Contains("PriceLabel \"" + price + "\"", game.Show());
            game.Run("click NewShopUI OnBuyInitBallBtnClick");
        }
        string full = game.Show();
        // The four starting balls cost 500 + 1000 + 2000 + 4000 = 7500, and 7800 − 7500 = 300.
        // After the fourth, the button is disabled and no price label remains.
        Assert.Contains("diamonds 300", full);
        Assert.Contains("BuyInitBallBtn [button: cannot be pressed]", full);
        Assert.DoesNotContain("PriceLabel", full);
        Assert.Contains("InitBall4", full);
        game.Run("click NewShopUI OnBackBtnClick");
        Assert.Equal(new[] { "StartUI" }, Game.Screens(game.Show()));

        // The ball in use is one the shop does not list: selecting another still works.
        Game unlisted = Game.Start("used_ball_save_key=1004");
        unlisted.Run("click StartUI OnShopBtnClick");
        Assert.Contains("sound select_ball", unlisted.Run("tap NewShopUI/Grid/2"));
        Assert.Contains("BallUnlockImg <ball1001>\n      BallSelectImg", unlisted.Show());
    }

    /// <summary>
    /// Checks the market's diamond balls, starting balls and 40-diamond ad reward, and closing back
    /// to the start screen.
    /// </summary>
    [Fact]
    public void Market_SellsDiamondBallsAndStartingBallsAndPays40ForAnAd()
    {
        Game game = Game.Start("valid_diamond_save_key=700");
        game.Run("send UIManager ShowMarketUI");
        game.Run("tap MarketUI/Grid/1");
        string bought = game.Show();
        // Grid tile 1 costs 200 (700 − 200 = 500) and becomes the selected ball.
        Assert.Contains("diamonds 500", bought);
        Assert.Contains("BallUnlockImg <ball1002>\n      BallSelectImg", bought);
        game.Run("click MarketUI OnBuyInitBallBtnClick");
        // The first starting ball costs 500, which leaves 0, and the next price shown is 1000.
        Assert.Contains("PriceLabel \"1000\"", game.Show());
        Assert.Contains("android showAdReward ADDGOLD", game.Run("click MarketUI OnWatchRewardBtnClick"));
        // The ad reward adds 40 to those 0 diamonds.
        Assert.Contains("diamonds 40", game.Show());
        game.Run("click MarketUI OnClosedBtnClick");
        Assert.Equal(new[] { "StartUI", "TipUI" }, Game.Screens(game.Show()));

        // The ball in use is a money ball, which the market does not list.
        Game moneyBall = Game.Start("owner_balls_save_key=1001,2001", "used_ball_save_key=2001");
        moneyBall.Run("send UIManager ShowMarketUI", "tap MarketUI/Grid/0");
        Assert.Contains("BallUnlockImg <ball1001>\n      BallSelectImg", moneyBall.Show());
    }

    /// <summary>
    /// Checks that using the bomb completes a daily task, shown by the red point on the over and
    /// start screens, and that its reward is claimed once.
    /// </summary>
    [Fact]
    public void DailyTasks_BombCompletesATaskClaimedOnceWithTheRedPointOnStartAndOver()
    {
        Game game = Game.Start("valid_diamond_save_key=50");
        game.Run("click StartUI OnPlayBtnClick", "click GameUI OnBombBtnClick", "send Controller OnGameOver");
        Assert.Contains("DailyRedPoint", game.Show());
        game.Run("click OverUI OnMainMenuBtnClick");
        Assert.Contains("DailyRedPoint", game.Show());

        game.Run("click StartUI OnDailyBtnClick");
        string list = game.Show();
        Assert.Equal(5, list.Split("TaskRow(Clone)").Length - 1);
        Assert.Contains("DescribeLabel \"使用1次炸弹道具\"\n      ProcessLabel \"1/1\"\n      RewardLabel \"20\"", list);
        // Only one row has a pressable claim button: the bomb task's row, tile 3.
        Assert.Single(list.Split('\n'), l => l.Trim() == "GetBtn [button]");
        game.Run("tap DailyTaskUI/Grid/3/GetBtn");
        string claimed = game.Show();
        // Claiming adds the reward of 20 to the 0 left after the bomb, and the row then shows
        // GotImg, which is not a button.
        Assert.Contains("diamonds 20", claimed);
        Assert.Contains("GotImg", claimed);
        Assert.Contains("no button", game.Run("tap DailyTaskUI/Grid/3/GotImg"));

        game.Run("click DailyTaskUI OnCloseBtnClick");
        Assert.DoesNotContain("DailyRedPoint", game.Show());
        game.Run("click StartUI OnDailyBtnClick");
        string again = game.Show();
        Assert.Equal(5, again.Split("TaskRow(Clone)").Length - 1);
        Assert.Contains("diamonds 20", again);
        // The text between row #3's header and the bomb task's description must hold no pressable
        // claim button after reopening.
        Assert.DoesNotContain("GetBtn [button]\n", again.Split("使用1次炸弹道具")[0].Split("TaskRow(Clone) #3")[1]);
    }

    /// <summary>
    /// Checks that the tip shows its text and is gone by 1.9 s.
    /// </summary>
    [Fact]
    public void Tip_ShowsTheMessageThenHidesItself()
    {
        Game game = Game.Start();
        game.Run("send UIManager ShowTipUI 你好", "wait 0.5");
        Assert.Contains("TipUI\n  Image\n  Text \"你好\"", game.Show());
        game.Run("wait 1.4");
        Assert.DoesNotContain("TipUI", Game.Screens(game.Show()));
    }

    /// <summary>
    /// Checks the pinball screen empty, then with one ball from the free ad, and that leaving it
    /// removes the balls.
    /// </summary>
    [Fact]
    public void Pinball_ShowsItsBallsAndTheFreeAdAddsOne()
    {
        Game game = Game.Start("valid_diamond_save_key=12");
        game.Run("click StartUI OnLuckBtnClick");
        string empty = game.Show();
        Assert.Equal(new[] { "PinBallUI" }, Game.Screens(empty));
        Assert.Contains("state GAME_ST_PINBALL", empty);
        Assert.Contains("DiamondLabel \"12\"", empty);
        // With no balls the count text is empty and has alpha 0; after the ad it reads x1.
        Assert.Contains("BallsText \"\" alpha 0", empty);
        Assert.DoesNotContain("Ball(Clone)", empty);

        Assert.Contains("android showAdReward ADDPINBALL", game.Run("click PinBallUI OnFreeBtnClick"));
        string one = game.Show();
        Assert.Contains("pinball balls 1", one);
        Assert.Contains("BallsText \"x1\"\n", one);
        Assert.Contains("Ball(Clone)", one);
        Assert.Contains("  Tip", one);

        game.Run("click PinBallUI OnBackBtnClick");
        string back = game.Show();
        Assert.Equal(new[] { "StartUI" }, Game.Screens(back));
        Assert.DoesNotContain("Ball(Clone)", back);
    }

    /// <summary>
    /// Checks that the music and vibration switches survive a restart and that vibration reaches
    /// Android only while switched on.
    /// </summary>
    [Fact]
    public void Switches_AreKeptAcrossStartsAndVibrationReachesAndroidOnlyWhileOn()
    {
        Game game = Game.Start();
        Assert.Contains("android vibrator 1", game.Run("send SDKManager U2M_Vibrator 1"));
        game.Run("click StartUI OnMusicOnBtnClick", "click StartUI OnVibratorOnBtnClick");
        Assert.DoesNotContain("android vibrator", game.Run("send SDKManager U2M_Vibrator 1"));
        // With music off, pressing play prints no sound.
        Assert.DoesNotContain("sound", game.Run("click StartUI OnPlayBtnClick"));

        Game again = game.Restart();
        string show = again.Show();
        Assert.Contains("MusicOffBtn [button]", show);
        Assert.Contains("VibratorOffBtn [button]", show);
        again.Run("click StartUI OnMusicOffBtnClick", "click StartUI OnVibratorOffBtnClick");
        Assert.Contains("android vibrator 0", again.Run("send SDKManager U2M_Vibrator 0"));
        // Once music is back on, the button click sound prints again.
        Assert.Contains("sound btn_click", again.Run("click StartUI OnShopBtnClick"));
    }

    /// <summary>
    /// Checks how each Android answer affects purchases, restores, ad rewards and the SDKManager
    /// flags.
    /// </summary>
    [Fact]
    public void AndroidAnswers_GrantPurchasesRestoresAndRewards()
    {
        Game game = Game.Start("valid_diamond_save_key=0");
        game.Run("click StartUI OnShopBtnClick", "tap NewShopUI/Grid/1");
        game.Sdk("M2U_Buycompleted", "ball_2002");
        string ball = game.Show();
        Assert.DoesNotContain("PayTipUI", Game.Screens(ball));
        Assert.Contains("BallUnlockImg <ball2002>\n      BallSelectImg", ball);
        game.Sdk("M2U_Buycompleted", "diamond_1500");
        // Diamonds start at 0, so diamond_1500 gives exactly 1500.
        Assert.Contains("diamonds 1500", game.Show());
        game.Sdk("M2U_Buycompleted", "remove_ads");
        Assert.Contains("ad_save_key=1", File.ReadAllText(game.Prefs));
        // The restored ball appears only after the shop is reopened.
        game.Sdk("M2U_RestoreCompelete", "ball_2001");
        game.Run("click NewShopUI OnBackBtnClick", "click StartUI OnShopBtnClick");
        Assert.Contains("BallUnlockImg <ball2001>", game.Show());

        game.Run("send SDKManager M2U_ShowAdRewardComplete ADDGOLD", "send SDKManager M2U_ShowAdRewardComplete ADDGOLDINSTALL");
        // The two rewards add 120 (1500 + 40 from ADDGOLD gives 1540, so ADDGOLDINSTALL adds 80),
        // for 1620.
        Assert.Contains("diamonds 1620", game.Show());
        game.Run("wait 2", "send SDKManager M2U_ShowAdRewardComplete ADDBALL");
        Assert.Contains("获得一颗初始小球!", game.Show());
        game.Run("click NewShopUI OnBackBtnClick", "click StartUI OnPlayBtnClick", "send SDKManager M2U_ShowAdRewardComplete CLEARLINE");
        Assert.DoesNotContain("Line0", game.Show());
        game.Run("send Controller OnGameOver", "send SDKManager M2U_ShowAdRewardComplete RELIVE");
        Assert.Contains("state GAME_ST_PLAYING", game.Show());
        game.Run("click GameUI OnPauseBtnClick", "click PauseUI OnMainMenuBtnClick", "send SDKManager M2U_ShowAdRewardComplete ADDPINBALL");
        // The pinball reward, sent from the menu, enters pinball with one ball and leaves diamonds
        // unchanged.
        Assert.Contains("state GAME_ST_PINBALL  diamonds 1620  score 0  best 0  speed 1  pinball balls 1", game.Show());
        Assert.Contains("暂无视频广告", game.Run("wait 2", "send SDKManager M2U_RewardNotReady", "show"));

        game.Run("send UIManager ShowWaitUI", "send SDKManager M2U_BuyOver");
        Assert.DoesNotContain("WaitUI", Game.Screens(game.Show()));
        object sdk = game.Manager("SDKManager");
        // These answers set the three public flags read below.
        game.Run("send SDKManager M2U_RefreshMoreGame true", "send SDKManager M2U_IniterstitialLoadComplete ok");
        Assert.True((bool)sdk.GetType().GetField("IsHasMoreGame").GetValue(sdk));
        Assert.True((bool)sdk.GetType().GetField("IsShowRedPoint").GetValue(sdk));
        Assert.True((bool)sdk.GetType().GetField("IsInterstitialLoadcomplelte").GetValue(sdk));
    }

    /// <summary>
    /// Checks that diamonds, best score, the selected ball, starting balls and the music switch
    /// survive a restart.
    /// </summary>
    [Fact]
    public void SavedData_IsKeptAcrossStarts()
    {
        Game game = Game.Start("valid_diamond_save_key=2000");
        game.Run("click StartUI OnShopBtnClick", "tap NewShopUI/Grid/4", "click NewShopUI OnBuyInitBallBtnClick");
        game.Run("click NewShopUI OnBackBtnClick", "click StartUI OnMusicOnBtnClick", "click StartUI OnPlayBtnClick", "send ScoreManager AddScore 70", "send Controller OnGameOver");

        string show = game.Restart().Run("click StartUI OnShopBtnClick", "show");
        // 2000 − 500 for grid tile 4 − 500 for the first starting ball = 1000.
        Assert.Contains("diamonds 1000  score 0  best 70", show);
        Assert.Contains("BallUnlockImg <ball1003>\n      BallSelectImg", show);
        // One starting ball is bought, so after the restart the next price is 1000 and InitBall2
        // is listed.
        Assert.Contains("PriceLabel \"1000\"", show);
        Assert.Contains("InitBall2", show);
        Assert.Contains("MusicOffBtn [button]", show);
    }

    /// <summary>
    /// Checks the controller's camera and screen geometry and the wait spinner's turn rate.
    /// </summary>
    [Fact]
    public void ControllerGeometryAndTheWaitSpinner()
    {
        Game game = Game.Start();
        Assert.StartsWith("GetCameraBounds = Center: (0.00, 0.00, 0.00), Extents: (360.00, 640.00, 0.00)", game.Run("send Controller GetCameraBounds"));
        Assert.StartsWith("GetBoundsMax = (360.00, 640.00)", game.Run("send Controller GetBoundsMax"));
        Assert.StartsWith("GetBoundsMin = (-360.00, -640.00)", game.Run("send Controller GetBoundsMin"));
        // Extents of 360 by 640 give a width of 720 and a height of 1280.
        Assert.StartsWith("GetWidth = 720", game.Run("send Controller GetWidth"));
        Assert.StartsWith("GetHeight = 1280", game.Run("send Controller GetHeight"));
        Assert.StartsWith("GetMousePosition = (0.00, 0.00)", game.Run("send Controller GetMousePosition"));
        Assert.StartsWith("GetMouseState = False", game.Run("send Controller GetMouseState"));

        game.Run("send UIManager ShowWaitUI");
        Assert.Contains("WaitImg rotation -4", game.Show());
        game.Run("wait 0.5");
        // The spinner goes from −4 to −124, which is −120 degrees in 0.5 s, or 240 degrees per
        // second.
        Assert.Contains("WaitImg rotation -124", game.Show());
    }
}
