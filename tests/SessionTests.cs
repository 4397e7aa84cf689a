/*
 * Checks the game session: the scripted job covers loading, music, pause, resume and end, and
 * direct GameMaster calls cover a double pause and a restart. The constructor clears the static
 * game state and pause flag, which would otherwise carry over between tests.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class SessionTests {
	public SessionTests() {
		Host.Reset();
		PuppetMaster.gameState = GameState.None;
		GameMaster.paused = false;
	}

	[Fact]
	public void SessionJobLoadsTheLevelPausesResumesRestartsAndEnds() {
		// pauseTwice makes the job pause a second time. The expected timer reads 10 while paused
		// and has reached 20 after resume with state None.
		var run = JobRunner.Run("session", "level=Level2", "pauseTwice");
		Assert.Equal("main,mainBG,comicStrips", run["groups hidden"]);
		Assert.Equal("Level2 at frame 4", run["scene loaded"]);
		Assert.StartsWith("fight at frame 6", run["music"]);
		Assert.Equal("10 (state Paused)", run["timer while paused"]);
		Assert.Equal("20 (state None, paused False)", run["timer after resume"]);
		Assert.Equal("Dummy, run puppet reset", run["after end"]);
	}

	[Fact]
	public void ASecondPauseIsIgnoredAndResumeRestoresTheStateBefore() {
		PuppetMaster.gameState = GameState.Debrief;
		GameMaster.Pause();
		// The second Pause must not overwrite the saved Debrief state with Paused, or the Resume
		// below would bring back Paused.
		GameMaster.Pause();
		Assert.Equal(GameState.Paused, PuppetMaster.gameState);
		GameMaster.Resume();
		Assert.Equal(GameState.Debrief, PuppetMaster.gameState);
		// Resume restores the state at once, but the paused flag stays true until two more frames
		// have run.
		Assert.True(GameMaster.paused);
		Host.Frame(2);
		Assert.False(GameMaster.paused);
	}

	[Fact]
	public void RestartEndsTheRunThenBeginsANewOne() {
		new GameObject("boot").AddComponent<FPI>();
		Host.Scene("L", () => new GameObject("level").AddComponent<GameHelper>());
		GameMaster.sessionStats.currentLevel = "L";
		GameMaster.BeginSession();
		Host.Frame(4);
		Puppet firstRun = GameMaster.allPlaysPuppet;
		Assert.NotNull(firstRun);
		FPI.inst.CustomLoginCallback = () => { };
		// Restart clears the run puppet and the custom login callback before any frame runs. The
		// scene is Dummy one frame later and L four frames after that, now holding a new puppet.
		GameMaster.Restart();
		Assert.Null(GameMaster.allPlaysPuppet);
		Assert.Null(FPI.inst.CustomLoginCallback);
		Host.Frame();
		Assert.Equal("Dummy", SceneManager.GetActiveScene().name);
		Host.Frame(4);
		Assert.Equal("L", SceneManager.GetActiveScene().name);
		Assert.NotNull(GameMaster.allPlaysPuppet);
		Assert.NotSame(firstRun, GameMaster.allPlaysPuppet);
	}
}
