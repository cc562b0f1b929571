/*
 * xUnit tests that drive a Game through text commands ("click" a screen's button handler, "send" a
 * message to a manager, "wait" seconds), starting from saved key=value entries, and then assert on
 * the text snapshot returned by Show. Most tests build on Over, which plays one round to its end
 * with a chosen score.
 */
using Xunit;

/// <summary>The rules and branches that the jobs rest on, through the host's scene.</summary>
public class RuleTests
{
    /// <summary>
    /// Starts from the given saved entries, presses play, adds the score and ends the round, so the
    /// game is left on its over screen.
    /// </summary>
    static Game Over(int score, params string[] saved)
    {
        Game game = Game.Start(saved);
        game.Run("click StartUI OnPlayBtnClick", "send ScoreManager AddScore " + score, "send Controller OnGameOver");
        return game;
    }

    [Fact]
    public void Rank_TakesTheFirstMedalAtOrAboveThePercentile()
    {
        string none = Over(0).Show();
        Assert.Contains("恭喜你超越了0.01%其他玩家!", none);
        Assert.Contains("<medal_bronze>", none);
        // 3000 is a mid-range score, between the 0 and 450000 extremes checked around it.
        string middle = Over(3000).Show();
        Assert.Contains("恭喜你超越了62.50%其他玩家!", middle);
        Assert.Contains("<medal_silver>", middle);
        string top = Over(450000).Show();
        Assert.Contains("恭喜你超越了99.99%其他玩家!", top);
        Assert.Contains("<medal_gold>", top);
    }

    [Fact]
    public void DailyValues_KeepTheBestSingleScoreAndStartAfreshOnANewDay()
    {
        Game game = Over(600);
        // The second round scores 500, below the first round's 600, so "600/1000" shows the best
        // single round rather than the 1100 sum.
        game.Run("click OverUI OnRePlayBtnclick", "send ScoreManager AddScore 500", "send Controller OnGameOver", "click OverUI OnDailyBtnClick");
        Assert.Contains("ProcessLabel \"600/1000\"", game.Show());

        // The saved date is in the past, so opening the daily screen must clear the stored value
        // and state for key 3, leaving no red point and no "1/1" progress.
        Game nextDay = Game.Start("daily_date_save_key=2000-01-01", "daily_value_save_key3=1", "daily_state_save_key3=1");
        nextDay.Run("click StartUI OnDailyBtnClick");
        string show = nextDay.Show();
        Assert.DoesNotContain("DailyRedPoint", show);
        Assert.DoesNotContain("ProcessLabel \"1/1\"", show);
    }

    [Fact]
    public void NextRound_GetsTheSpeedUpAndBothRevivesBack()
    {
        Game game = Game.Start("valid_diamond_save_key=20", "guard_speed_save_key=1");
        game.Run("click StartUI OnPlayBtnClick", "click GameUI OnSpeedUpBtnClick", "send Controller OnGameOver");
        game.Run("send UIManager ShowReliveUI", "click ReliveUI OnReliveByAdsBtnClick", "send Controller OnGameOver");
        // The first round used both the speed-up and the ad revive, so the replay must restore
        // them.
        game.Run("click OverUI OnRePlayBtnclick");
        Assert.Contains("SpeedUpBtn [button]", game.Show());
        game.Run("send Controller OnGameOver", "send UIManager ShowReliveUI");
        Assert.Contains("ReliveByAdsBtn [button]", game.Show());
    }

    [Fact]
    public void FastBall_HidesTheSpeedUpAndSetsTheSpeedOnResume()
    {
        Game game = Game.Start("owner_balls_save_key=1001,2001", "used_ball_save_key=2001");
        game.Run("click StartUI OnPlayBtnClick");
        Assert.DoesNotContain("SpeedUpBtn", game.Show());
        game.Run("click GameUI OnPauseBtnClick", "click PauseUI OnContinueBtnClick");
        // The trailing space stops "speed 1.2" from matching a longer number such as 1.25.
        Assert.Contains("speed 1.2 ", game.Show());
    }

    [Fact]
    public void Tip_HidesItselfWhileTheGameIsPaused()
    {
        Game game = Game.Start();
        game.Run("click StartUI OnPlayBtnClick", "click GameUI OnPauseBtnClick", "send UIManager ShowTipUI 暂停", "wait 2");
        string show = game.Show();
        Assert.Contains("speed 0 ", show);
        // Only the screen list from Screens is checked, so the word TipUI appearing elsewhere in
        // the snapshot cannot fail the test.
        Assert.DoesNotContain("TipUI", Game.Screens(show));
    }

    [Fact]
    public void Host_RefusesHiddenAndDisabledButtons()
    {
        Game game = Game.Start("valid_diamond_save_key=100");
        Assert.Contains("refused: GameUI OnBombBtnClick is not shown", game.Run("click GameUI OnBombBtnClick"));
        game.Run("click StartUI OnPlayBtnClick", "send ShapeManager OnGameRelive");
        Assert.Contains("refused: GameUI OnBombBtnClick cannot be pressed", game.Run("click GameUI OnBombBtnClick"));
        // The refused presses must leave all 100 saved diamonds unspent.
        Assert.Contains("diamonds 100", game.Show());
    }
}
