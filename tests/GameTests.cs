// One test for each thing the game does, then the rules those rest on. The engine stand-in keeps
// static state, so every test lives in this one class, which xunit runs one test at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    /// <summary>
    /// xunit makes a new instance for each test, so every test starts from its own Build with
    /// PlayerPrefs emptied.
    /// </summary>
    GameManager game = Build();
    /// <summary>
    /// Read on each use, so they follow the scene after a mid-test rebuild such as game = Build(0).
    /// </summary>
    Badminton player => game.player.GetComponent<Badminton>();
    Badminton opponent => game.opponent.GetComponent<Badminton>();
    Rigidbody ball => game.ball.GetComponent<Rigidbody>();
    Dialogs dialogs => game.dialogs;
    /// <summary>
    /// The static handle that the latest Build's Awake set.
    /// </summary>
    Transform cameraTarget => CameraMove.cameraMoveScript.target;

    /// <summary>
    /// Prefs are set before Program.Build because its zero-length frame already runs Start; -1
    /// leaves sound unset, as on a first run.
    /// </summary>
    static GameManager Build(int sound = -1)
    {
        PlayerPrefs.DeleteAll();
        if (sound >= 0) PlayerPrefs.SetInt("sound", sound);
        return Program.Build();
    }

    /// <summary>
    /// Catches what the commands print and puts the console back afterwards.
    /// </summary>
    static string Run(params string[] lines)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        foreach (var line in lines) Program.Run(line);
        Console.SetOut(console);
        return output.ToString();
    }

    /// <summary>
    /// The friendly-match test finds the loading panel still up 1.4 s after Next and gone by 1.6 s,
    /// so wait 2 lands past loading.
    /// </summary>
    static string StartMatch(string mode) => Run("click Play", "click " + mode, "click Next", "wait 2");
    /// <summary>
    /// Only copies made by Instantiate carry the (Clone) suffix, so the cannonball template made in
    /// Build does not count.
    /// </summary>
    static bool Placed(string name) => Engine.objects.Any(o => o.name == name + "(Clone)");

    /// <summary>
    /// Expects sound to default to on when no pref is stored, and Build(0) to start with it off.
    /// </summary>
    [Fact]
    public void StartRecordsPositionsResetsShowsTheBannerAndTurnsSoundOnOnFirstRun()
    {
        Assert.Equal(3, game.positions.Count);
        Assert.Equal("0", game.playerScoreTxt.text);
        Assert.Contains("Ad: banner", Run("wait 0.2"));
        Assert.Equal(1, PlayerPrefs.GetInt("sound"));
        Assert.Equal(1, AudioListener.volume);
        Assert.True(game.soundOn.activeSelf);
        // Rebuilds with sound stored as 0; game now refers to the new scene.
        game = Build(0);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(game.soundOff.activeSelf);
        Assert.False(game.soundOn.activeSelf);
    }

    [Fact]
    public void PlayShowsModeSelectionAndEscapeGoesBack()
    {
        Run("click Play");
        Assert.True(game.ModeSelection.activeSelf);
        Assert.False(game.MainMenu.activeSelf);
        Run("key Escape");
        Assert.True(game.MainMenu.activeSelf);
    }

    /// <summary>
    /// Escape closes setting, then opens quit; while loading it does nothing, so quit stays open;
    /// once loaded it closes quit, the next opens pause, and the one after resumes with timeScale
    /// 1.
    /// </summary>
    [Fact]
    public void EscapeFollowsItsOrderAndIsSilentWhileLoading()
    {
        Run("click setting", "key Escape");
        Assert.False(dialogs.settingDialog.activeSelf);
        Run("key Escape");
        Assert.True(dialogs.quitDialog.activeSelf);
        Run("click Play", "click friendlyMatch", "click Next", "key Escape");
        Assert.True(dialogs.quitDialog.activeSelf);
        Run("wait 2", "key Escape");
        Assert.False(dialogs.quitDialog.activeSelf);
        Assert.False(dialogs.pauseDialog.activeSelf);
        Run("key Escape");
        Assert.True(dialogs.pauseDialog.activeSelf);
        Run("key Escape");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void FriendlyMatchAsksForAnAdLoadsAndPicksARandomOpponent()
    {
        Assert.Contains("Ad: interstitial", Run("click Play", "click friendlyMatch"));
        Assert.True(game.gamePlayUI.activeSelf);
        // 1.4 s is 42 frames and the following 0.2 s is 6 more.
        Run("click Next", "wait 1.4");
        Assert.True(game.loadingPanel.activeSelf);
        Assert.Contains("Ad: interstitial hidden", Run("wait 0.2"));
        Assert.False(game.loadingPanel.activeSelf);
        Assert.Contains(game.opponentName.text, game.opponentNames);
        Assert.Contains(game.opponentMaterial.mainTexture, game.opponentTextures);
        Assert.Equal(2, game.speedRandomMax);
    }

    /// <summary>
    /// Each row is the stored match, the expected speedRandomMax and the expected opponent speed;
    /// the match also indexes the name and texture arrays, so it has to stay within 0 to 8.
    /// </summary>
    [Theory]
    [InlineData(2, 2, 0)]
    [InlineData(4, 4, 0)]
    [InlineData(5, 6, 0)]
    [InlineData(7, 6, 4)]
    [InlineData(8, 5, 4)]
    public void TournamentOpponentFollowsTheLadder(int match, int speedRandomMax, float speed)
    {
        PlayerPrefs.SetInt("match", match);
        StartMatch("tournament");
        Assert.Equal(game.opponentNames[match], game.opponentName.text);
        Assert.Equal(game.opponentTextures[match], game.opponentMaterial.mainTexture);
        Assert.Equal(speedRandomMax, game.speedRandomMax);
        Assert.Equal(speed, opponent.speed);
    }

    [Fact]
    public void ShootMethodServesTheBall()
    {
        StartMatch("friendlyMatch");
        Run("click shootMethod");
        Assert.False(ball.isKinematic);
        // With the stub's mass of 1 an impulse becomes the velocity outright, so this expects the
        // serve to point along z.
        Assert.Equal(game.force, ball.velocity.z, 3);
    }

    [Fact]
    public void OpponentReturnsOnlyTheBallTowardATargetAndHandsThePlayerTheTurn()
    {
        StartMatch("friendlyMatch");
        // A collider on the player, not the ball, so the handler returns and the ball stays
        // kinematic.
        game.opponent.GetComponent<Opponent>().OnTriggerEnter(game.player.AddComponent<Collider>());
        Assert.True(ball.isKinematic);
        Run("reach");
        var toward = opponent.forceLookAtDirections[opponent.randomIndex].position - game.ball.transform.position;
        // Compared as text, which rounds to two decimals; Opponent zeroes the velocity and the
        // stub's impulse divides by a mass of 1.
        Assert.Equal((toward.normalized * game.force).ToString(), ball.velocity.ToString());
        Assert.True(player.myTurn);
        Assert.False(opponent.myTurn);
        Assert.True(game.hitAudioSource.isPlaying);
    }

    [Fact]
    public void PlayerFoulScoresForTheOpponentAndTheOpponentServesAgain()
    {
        StartMatch("friendlyMatch");
        var said = Run("land player");
        Assert.Equal("0", game.playerScoreTxt.text);
        Assert.Equal("1", game.opponentScoreTxt.text);
        Assert.Contains("player animator plays idle", said);
        Assert.Contains("opponent animator plays idle", said);
        Assert.True(game.cheeringAudio.isPlaying);
        // After 1.1 s the camera is on opponent target 5, at (3, 0, -5) per Program.Side; after 2
        // more the serve has gone and the player has the turn.
        Run("wait 1.1");
        Assert.Equal(opponent.forceLookAtDirections[5], cameraTarget);
        Assert.True(opponent.myTurn);
        Run("wait 2");
        Assert.False(ball.isKinematic);
        Assert.True(player.myTurn);
    }

    [Fact]
    public void OpponentFoulCountsOnceAndLaysOutThePlayerServe()
    {
        StartMatch("friendlyMatch");
        // The second landing finds isPaused already set by the first and returns, so one point is
        // counted.
        Run("land opponent", "land opponent", "wait 2");
        Assert.Equal("1", game.playerScoreTxt.text);
        Assert.True(player.myTurn);
        // The serve is laid out at opponent target 5's z, -5.
        Assert.Equal(opponent.forceLookAtDirections[5].position.z, game.ball.transform.position.z);
        Assert.False(game.isPaused);
    }

    [Fact]
    public void GamePointBannerShowsAtNineAndDelaysTheServe()
    {
        StartMatch("friendlyMatch");
        // Eight points to the opponent, each followed by 120 frames, then the ninth.
        for (int point = 0; point < 8; point++) Run("land player", "wait 4");
        Run("land player", "wait 1.5");
        Assert.True(game.GamePointTextObject.activeSelf);
        // At 3.2 s the banner is gone but the ball still waits; by 3.7 s it is served.
        Run("wait 1.7");
        Assert.False(game.GamePointTextObject.activeSelf);
        Assert.True(ball.isKinematic);
        Run("wait 0.5");
        Assert.False(ball.isKinematic);
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(8, 0)]
    public void TournamentWinEndsOnlyAtTheWinningScoreAndMovesTheLadderOn(int match, int next)
    {
        PlayerPrefs.SetInt("match", match);
        StartMatch("tournament");
        // Nine points with 93 frames after each leave the match open; the tenth wins, and match 8
        // wraps back to 0.
        for (int point = 0; point < 9; point++) Run("land opponent", "wait 3.1");
        Assert.False(dialogs.youWinDialog.activeSelf);
        Run("land opponent");
        Assert.True(dialogs.youWinDialog.activeSelf);
        Assert.False(game.gamePlayUI.activeSelf);
        Assert.True(Placed("CompletedAdsGameObject"));
        Assert.Equal(next, PlayerPrefs.GetInt("match"));
        Run("click tournamentNext", "wait 2");
        Assert.False(dialogs.youWinDialog.activeSelf);
        Assert.Equal(game.opponentNames[next], game.opponentName.text);
    }

    [Fact]
    public void FriendlyLossShowsTheLoseDialogAndNextGoesToTheMenu()
    {
        StartMatch("friendlyMatch");
        // Ten points to the opponent lose a friendly match.
        for (int point = 0; point < 10; point++) Run("land player", "wait 4");
        Assert.True(dialogs.youLoseDialog.activeSelf);
        Assert.True(Placed("failedAdsGameObject"));
        Run("click tournamentNext");
        Assert.False(dialogs.youLoseDialog.activeSelf);
        Assert.True(game.MainMenu.activeSelf);
        Assert.False(game.gamePlayUI.activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndHoldsAPendingServeUntilResume()
    {
        StartMatch("friendlyMatch");
        // Time.deltaTime is seconds times timeScale, so with time stopped the 150 frames add no
        // game time and the pending serve never comes due.
        Run("land player", "click pauseMethod", "wait 5");
        Assert.True(Placed("pausedAdsGameObject"));
        Assert.True(dialogs.pauseDialog.activeSelf);
        Assert.False(game.gamePlayUI.activeSelf);
        Assert.Null(cameraTarget);
        // After resume, game time moves again and the held serve goes on.
        Run("click resume", "wait 1.1");
        Assert.True(game.gamePlayUI.activeSelf);
        Assert.NotNull(cameraTarget);
    }

    [Fact]
    public void ResetCancelsAPendingServeAndZeroesTheMatch()
    {
        StartMatch("friendlyMatch");
        // resetMethod runs while paused, and 4 s later no serve has happened.
        Run("land player", "click pauseMethod", "click resetMethod", "wait 4");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("0", game.opponentScoreTxt.text);
        Assert.Null(cameraTarget);
        Assert.True(player.myTurn);
        Assert.True(game.gamePlayUI.activeSelf);
        // A fresh Build hides gamePlayUI again, as it is not in Program's shownOn list.
        Assert.False(Build().gamePlayUI.activeSelf);
    }

    [Fact]
    public void QuitTogglesTheDialogShowsAVideoAndQuits()
    {
        Assert.Contains("Ad: rewarded video", Run("click Quit", "wait 0.3"));
        Assert.False(game.MenuPenelSet.activeSelf);
        Run("click quitNo");
        Assert.False(dialogs.quitDialog.activeSelf);
        Assert.True(game.MenuPenelSet.activeSelf);
        // The stub's Application.Quit prints this line.
        Assert.Contains("Application.Quit", Run("click quitYes"));
    }

    [Fact]
    public void SoundToggleFlipsVolumeIconsAndPref()
    {
        Run("click soundOnOf");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(game.soundOff.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("sound"));
        Run("click soundOnOf");
        Assert.Equal(1, AudioListener.volume);
    }

    [Fact]
    public void SettingTogglesTheDialogAgainstTheMenu()
    {
        Run("click setting");
        Assert.True(dialogs.settingDialog.activeSelf);
        Assert.False(game.MenuPenelSet.activeSelf);
    }

    [Fact]
    public void CameraSwitchSwapsTheCameras()
    {
        Run("click cameraSwitch");
        Assert.True(game.promoCamera.activeSelf);
        Assert.False(game.cameraMain.activeSelf);
    }

    [Fact]
    public void StoreOpensAndSwitchesTabs()
    {
        Run("click store", "click racketButton");
        Assert.True(game.StorePanel.activeSelf);
        Assert.False(game.racketsBtn.interactable);
        Run("click costumeButton");
        Assert.False(game.costumesBtn.interactable);
        Assert.True(game.racketsBtn.interactable);
        Assert.True(game.costumesPanel.activeSelf);
        Assert.False(game.racketsPanel.activeSelf);
    }

    [Fact]
    public void ShareMoreAndRateUsOpenTheirAddresses()
    {
        var said = Run("click share", "click more", "click rateUs");
        // The stubs print shares and opened addresses, so the test reads them from the output.
        Assert.Contains("Share: Badminton Fun 3D https://play.google.com/store/apps/details", said);
        Assert.Contains("OpenURL https://play.google.com/store/apps/developer", said);
        Assert.Contains("OpenURL https://play.google.com/store/apps/details", said);
    }

    [Fact]
    public void DeletePrefsClearsEveryPref()
    {
        Run("click deletePrefsMethod");
        // DeleteAll empties the in-memory prefs, including sound, which Start had stored.
        Assert.False(PlayerPrefs.HasKey("sound"));
    }

    [Fact]
    public void InfoTextShowsTheBallSpeed()
    {
        StartMatch("friendlyMatch");
        Run("click shootMethod", "wait 0.1");
        // Expects a speed of 50 and a drag of 0, the stub Rigidbody's default, written with no
        // space between.
        Assert.Equal(" Magnitude: 50Drag: 0", game.infoText.text);
    }

    [Fact]
    public void CameraTurnsToItsTarget()
    {
        StartMatch("friendlyMatch");
        Run("land player", "wait 1.1");
        var camera = game.cameraMain.transform;
        // CameraMove's Update turns forward to face the target each frame; compared as two-decimal
        // text.
        Assert.Equal((cameraTarget.position - camera.position).normalized.ToString(), camera.forward.ToString());
    }

    [Fact]
    public void LauncherFiresAJavelinThatLastsTenSeconds()
    {
        Run("key b");
        // key b is a single 1/30 s frame; the javelin speed is checked to 2 decimals.
        Assert.Equal(10.64, Engine.objects.Single(o => o.name == "cannonball(Clone)").GetComponent<Rigidbody>().velocity.magnitude, 2);
        // Destroy removes the copy only once Time.time reaches its firing time plus the given
        // seconds.
        Run("wait 9.9");
        Assert.True(Placed("cannonball"));
        Run("wait 0.1");
        Assert.False(Placed("cannonball"));
    }

    [Fact]
    public void ScrollersMoveTheirTexturesWithTime()
    {
        Run("wait 3");
        // Game time after 90 frames of 1/30 s and Build's zero-length frame.
        var offset = Time.time * 0.1f;
        Vector2 Offset(string scroller, int material, string texture) => Engine.objects.Single(o => o.name == scroller)
            .GetComponent<Renderer>().materials[material].GetTextureOffset(texture);
        // Expected offsets: bump and simple move a third of the base on x and minus a third on y,
        // clouds a third on x only, water and waterfall a quarter on x and once or twice the base
        // on y.
        Assert.Equal(new Vector2(offset / 3, offset / -3), Offset("UVScroller_bump", 0, "_BumpMap"));
        Assert.Equal(new Vector2(offset / 3, offset / -3), Offset("UVScroller_simple", 0, "_MainTex"));
        Assert.Equal(new Vector2(offset / 3, 0), Offset("UVScroller_clouds", 3, "_MainTex"));
        Assert.Equal(new Vector2(offset / 4, offset), Offset("UVScroller_water", 0, "_FoamTex"));
        Assert.Equal(new Vector2(offset / 4, offset * 2), Offset("UVScroller_waterfall", 0, "_FoamTex"));
    }
}
