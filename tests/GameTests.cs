/*
 * Plays whole rounds through Program's command strings and reads the outcome from named scene
 * objects, label texts, static counters and the captured console. The constructor points Console
 * output at a StringWriter, so printed ad, leaderboard and audio notices can be searched. Play
 * feeds commands in order; "wait" advances time, "press" names a handler such as OnNewGame, and
 * the rest stand for pointer, hit and focus input. O, Get and Text look objects up by name, so
 * renaming a scene object breaks these lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's jobs through the example's scenes and loop, with the commands a player gives.
public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// Output is redirected before Start, so anything printed during setup is captured as well.
		Console.SetOut(output);
		Program.Start(1);
	}

	static void Play(params string[] commands)
	{
		foreach (string c in commands) Program.Command(c);
	}

	static GameObject O(string name) => Program.Scene[name];
	static T Get<T>(string name) where T : Component => O(name).GetComponent<T>();
	static string Text(string name) => Get<UILabel>(name).text;

	// From the menu through the objective panel and the countdown into play; the first press ends the tutorial. The
	// pointer rests above the launchers' reach, so that only the balls a test puts on the collider are hit.
	static void Round() => Play("press OnNewGame", "wait 0.1", "press CountDownFirst", "press CountDownFirst",
		"press CountDownFirst", "press CountDownFirst", "click 400 600", "wait 0.1");

	[Fact]
	public void MenuFollowsTheStoredSoundStateTogglesItAndStartsAGame()
	{
		PlayerPrefs.SetInt("SoundState", 1);
		Play("wait 0.1");
		// A stored SoundState of 1 means sound off: the sprite shows OFF and the listener volume
		// is 0, and the toggle flips both.
		Assert.Equal("Sound-OFF", Get<UISprite>("Sound").spriteName);
		Assert.Equal(0, AudioListener.volume);
		Play("press OnSoundToggle");
		Assert.Equal("Sound-ON", Get<UISprite>("Sound").spriteName);
		Assert.Equal(1, AudioListener.volume);
		Play("press OnGameCenter", "press OnNewGame", "wait 0.1");
		Assert.Contains("Leaderboard:", output.ToString());
		Assert.Equal("GamePlay", Application.loadedLevelName);
	}

	[Fact]
	public void RoundStartsAfterTheObjectivesAndTheCountdownAndTheTutorialHoldsTheClock()
	{
		// The objective panel opens with the clock stopped at time scale 0.
		Play("press OnNewGame", "wait 0.1");
		Assert.True(O("ObjectiveDisplayPanel").activeSelf);
		Assert.Equal(0, Time.timeScale);
		// Each countdown press steps the label: after the second it reads "30 SECONDS", after the
		// third "Go", and the fourth starts play.
		Play("press CountDownFirst", "press CountDownFirst");
		Assert.Equal("30 SECONDS", Text("OnStartLabelFirst"));
		Play("press CountDownFirst");
		Assert.Equal("Go", Text("OnStartLabelFirst"));
		Play("press CountDownFirst", "wait 3");
		Assert.Equal(1, Time.timeScale);
		Assert.False(O("ObjectiveDisplayPanel").activeSelf);
		Assert.True(O("mouseTrail").activeSelf);
		Assert.True(O("mouseCapsule").activeSelf);
		Assert.True(O("trailGameObjectForTutorial").activeSelf);
		// Three seconds into play the timer still reads 1:00, because the tutorial holds it until
		// the first click.
		Assert.Equal("1:00", Text("Timer"));
		Play("click 400 600", "wait 2.5");
		// Once the click ends the tutorial, 2.5 s bring the display to 0:58 and hide the tutorial
		// trail.
		Assert.Equal("0:58", Text("Timer"));
		Assert.False(O("trailGameObjectForTutorial").activeSelf);
	}

	[Fact]
	public void LaunchersKeepThrowingOnAShorteningInterval()
	{
		// Launcher 4 throws every 3 s for its first 10 s besides its own throws from 2 s on; between 5.5 and 9.5 s
		// that is the burst's throws at 6 and 9 and its own one at about 8, although launcher 2's burst ended at 5.
		Round();
		Play("wait 5.4");
		Vector3 spot = Get<GameHandler>("GameHandler").Launcher[4].positionOfLauncher;
		// Everything present at 5.4 s is marked as seen; HashSet.Add returns false for known
		// objects, so each new layer-8 object is counted at most once, and only if it is within 2
		// units of launcher 4 on the first frame it appears.
		var seen = new HashSet<GameObject>(Engine.scene);
		int thrown = 0;
		// 120 frames of 0.0333 s span about four seconds.
		for (int frame = 0; frame < 120; frame++)
		{
			Play("wait 0.0333");
			thrown += Engine.scene.Count(g => g.layer == 8 && seen.Add(g) && Vector3.Distance(g.transform.position, spot) < 2);
		}
		Assert.Equal(3, thrown);
		Play("wait 2.6");
		Assert.Contains(Engine.scene, g => g.layer == 8);
		BallLauncher first = Get<GameHandler>("GameHandler").Launcher[0];
		// By now the first launcher's interval has shrunk at least 0.1 below its maximum but not
		// below its minimum.
		Assert.InRange(first.timeInterval, first.minTimeInterval, first.maxTimeInterval - 0.1f);
	}

	[Fact]
	public void TrailAndColliderFollowThePointer()
	{
		Round();
		Play("move 700 450", "wait 0.1");
		// The pointer at 700,450 sits 300 px right of and 150 px above the 400,300 centre;
		// perPixel is the world distance per pixel these expected positions use.
		float perPixel = MathF.Tan(MathF.PI / 6) * 0.3f / 300 * 100;
		Vector3 trail = O("mouseTrail").transform.position;
		Assert.Equal(300 * perPixel, trail.x, 3);
		Assert.Equal(150 * perPixel, trail.y, 3);
		Assert.Equal(0.15f, trail.z, 3);
		// The capsule collider sits exactly on the trail.
		Assert.Equal(trail, O("mouseCapsule").transform.position);
	}

	[Fact]
	public void AHitScoresAndCountsTowardItsObjectiveAndTheAnyBallOne()
	{
		Round();
		int hits = CubeTrigger.hitCount;
		Play("hit 1Ball", "wait 0.1");
		Assert.Equal("1", Text("Score"));
		Assert.Equal(hits + 1, CubeTrigger.hitCount);
		// A 1Ball hit counts toward objective 1 and the any-ball objective 3, but not toward
		// objective 0.
		Assert.Equal("0/5", Text("Objective0Label"));
		Assert.Equal("1/5", Text("Objective1Label"));
		Assert.Equal("1/20", Text("Objective3Label"));
		Assert.Contains("Audio: clip4 at volume 1", output.ToString());
	}

	[Fact]
	public void ABombCostsFiveOrInjuresClearsTheBallsShakesAndEndsThePowerUp()
	{
		Round();
		Play("hit PowerUp_2X", "wait 0.1", "hit 0Ball", "hit 0Ball", "hit 0Ball", "wait 0.1");
		// With 2X active, the power-up and three ball hits leave the score at 7.
		Assert.Equal(7, CubeTrigger.score);
		// Balls that still hold a collider are collected now, so the bomb's clearing can be
		// checked afterwards.
		GameObject[] balls = Engine.scene.Where(g => g.layer == 8 && g.GetComponent<Collider>()).ToArray();
		Play("hit Bomb", "wait 0.04");
		Assert.Equal(2, CubeTrigger.score);
		Assert.Equal("-5 Points", Text("PointsGameObject"));
		// Assert.False relies on a destroyed engine object converting to false.
		Assert.All(balls, b => Assert.False(b));
		Assert.Equal(0.08f, Get<CameraShake>("mouseCapsule").shake);
		// The bomb also ends 2X: the multiplier is back to 1 and the light at 0.5.
		Assert.Equal(1, Get<CubeTrigger>("mouseCapsule").scoreMultiplier);
		Assert.Equal(0.5f, Get<Light>("DirectionalLight").intensity);
		Assert.Contains("Audio: clip7 at volume 0.4", output.ToString());
		Play("wait 0.2", "hit Bomb", "wait 0.04");
		// A second bomb with the score at 2 leaves it there and shows "Injured" in place of -5
		// Points.
		Assert.Equal(2, CubeTrigger.score);
		Assert.Equal("Injured", Text("PointsGameObject"));
	}

	[Fact]
	public void PowerUpsRunOneAtATimeForEightSeconds()
	{
		Round();
		Play("hit PowerUp_SlowDown", "wait 0.1");
		// SlowDown halves the time scale, turns on the frost effect and shows the label "Freezed".
		Assert.Equal(0.5f, Time.timeScale);
		Assert.True(Get<FrostEffect>("MainCamera").enabled);
		Assert.Equal("Freezed", Text("TwoXGameObject"));
		Play("hit PowerUp_2X", "wait 0.1");
		// A 2X picked up while SlowDown runs has no effect: the light stays at 0.5 instead of the
		// 0.1 that 2X sets.
		Assert.Equal(0.5f, Get<Light>("DirectionalLight").intensity);
		Play("wait 8");
		Assert.Equal(1, Time.timeScale);

		Play("hit PowerUp_2X", "wait 0.1");
		Assert.Equal(0.1f, Get<Light>("DirectionalLight").intensity);
		int score = CubeTrigger.score;
		Play("hit 0Ball", "wait 0.1");
		// Under 2X a 0Ball hit scores 2.
		Assert.Equal(score + 2, CubeTrigger.score);
		Play("wait 8");
		Assert.Equal(0.5f, Get<Light>("DirectionalLight").intensity);
		Assert.Equal(1, Get<CubeTrigger>("mouseCapsule").scoreMultiplier);
		int twoXHits = Get<CubeTrigger>("mouseCapsule").TwoXHitCount;
		Play("hit 0Ball", "wait 0.1");
		// Once 2X has ended, further hits leave TwoXHitCount unchanged.
		Assert.Equal(twoXHits, Get<CubeTrigger>("mouseCapsule").TwoXHitCount);

		Play("hit PowerUp_LR", "wait 0.1");
		Assert.True(O("LLL").activeSelf && O("RRR").activeSelf);
		Play("wait 8");
		Assert.False(O("LLL").activeSelf || O("RRR").activeSelf);
	}

	[Fact]
	public void AHitAtFiftyReportsOneAchievement()
	{
		Round();
		CubeTrigger.score = 50;
		CubeTrigger.hitCount = 0;
		EventManagerScript.bestScoreCounter = 0;
		Play("hit 0Ball", "wait 0.1");
		// A single hit from 50 reports exactly one achievement, at progress 100.
		Assert.Equal(100, Assert.Single(Social.progress).Value);
	}

	[Fact]
	public void ClockCountsDownRaisesTheBestAndTurnsColourAtFive()
	{
		Round();
		Assert.Equal("1:00", Text("Timer"));
		Play("wait 15", "hit 0Ball", "hit 0Ball", "wait 0.2");
		Assert.Equal("0:45", Text("Timer"));
		// Two hits raise the best to 2.
		Assert.Equal("BEST: 2", Text("Best"));
		Assert.False(Get<TweenColor>("Timer").enabled);
		Play("wait 40");
		// At 15.2 s the timer's colour tween was off; after 55.2 s, with about five seconds left,
		// it is on.
		Assert.True(Get<TweenColor>("Timer").enabled);
	}

	[Fact]
	public void TimeUpThenGameOverFailedOrClearedRetryAndQuit()
	{
		Round();
		Play("hit 0Ball", "wait 60");
		Assert.True(O("TimeupPanel").activeSelf);
		// With the objectives unmet the time-up comment is "Try Again !", and the game-over panel
		// follows only after a further 4.5 s.
		Assert.Equal("Try Again !", Text("CommentTimeUP"));
		Assert.False(O("GameOverPanel").activeSelf);
		Play("wait 4.5");
		Assert.True(O("GameOverPanel").activeSelf);
		Assert.Equal("Level Failed", Text("GameOverPanelHeader"));
		Assert.Contains("Ad: interstitial asked for", output.ToString());
		// The round's score of 1 is the only value sent to the leaderboard.
		Assert.Equal(1, Social.scores.Values.Single());

		Round();
		// A second Round, started from the game-over screen, begins with the score and the timer
		// reset.
		Assert.Equal(0, CubeTrigger.score);
		Assert.Equal("1:00", Text("Timer"));
		// Meeting every objective with a score of 65 gives "Excellent !", "Level Cleared" and a
		// "next" sprite on the retry button.
		foreach (Objective o in Get<ObjectiveHandler>("ObjectHandler").Objective) o.earnedPoint = o.targetPoint;
		CubeTrigger.score = 65;
		Play("wait 64.5");
		Assert.Equal("Excellent !", Text("CommentTimeUP"));
		Assert.Equal("Level Cleared", Text("GameOverPanelHeader"));
		Assert.Equal("next", Get<UISprite>("GameOverPanelRetry").spriteName);
		Play("press OnQuit", "wait 0.1");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PauseFreezesTheClockResumesThroughTheCountdownAndFocusLossPauses()
	{
		Round();
		Play("wait 8", "press OnPauseClick", "wait 3");
		Assert.Equal(0, Time.timeScale);
		Assert.True(O("PausePanel").activeSelf);
		// Pausing 8 s in stops time, so 3 s later both the pause panel and the timer still read
		// 52.
		Assert.Equal("52", Text("PausePanelTime"));
		Assert.Equal("0:52", Text("Timer"));
		Assert.Contains(Text("PausePanelTips"), Get<EventManagerScript>("MainCamera").TipsMessage);
		// A second pause press resumes through a countdown: three presses reach "Go" with time
		// still stopped, and the fourth restarts play and hides the counter.
		Play("press OnPauseClick", "press CountDown", "press CountDown", "press CountDown");
		Assert.Equal("Go", Text("OnStartCounter"));
		Assert.Equal(0, Time.timeScale);
		Play("press CountDown", "wait 0.1");
		Assert.Equal(1, Time.timeScale);
		Assert.False(O("OnStartCounter").activeSelf);
		Assert.True(O("mouseCapsule").activeSelf);
		// Losing focus pauses the game in the same way as the pause button.
		Play("focus off", "wait 0.1");
		Assert.True(O("PausePanel").activeSelf);
		Assert.Equal(0, Time.timeScale);
	}
}
