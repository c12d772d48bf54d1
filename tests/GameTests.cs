/*
 * xUnit tests that drive Program with the same typed moves as its console, then check the one-line
 * status it returns, the lines the scripts print, the PlayerPrefs file and the scripts' own
 * fields. Every test begins a fresh launch through Play or Program.Begin, which resets the shared
 * engine, while the constructor removes the PlayerPrefs file and captures console output. Under,
 * ClearTrees and Fall set up the ground before a run: a tile slid under the runner with a chosen
 * item, trees moved aside, or the first tile dragged away so that the runner falls. Times are
 * given in seconds and run as frames of 1/60 s.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The engine's state is shared, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// Everything printed since the constructor ran, unless a test clears it.
	/// </summary>
	private readonly StringWriter output = new StringWriter();

	// Each test starts the program afresh, with no PlayerPrefs file, and keeps what it prints.
	public GameTests () {
		File.Delete(PlayerPrefs.file);
		Console.SetOut(output);
	}

	private string Printed { get { return output.ToString(); } }
	private static Vector3 PlayerAt { get { return PlayerMovement.MyInstance.transform.position; } }
	private static string Score { get { return UIScoreControl.MyInstance.scoreTest.text; } }

	// Launches, and waits through Intro for the Play scene.
	private static string Play () {
		Program.Begin();
		// 5.1 s is 306 frames; IntroFadesOutAndInThenLoadsPlay shows that Play is active by then.
		return Program.Move("wait 5.1");
	}

	// Drags the tile of the row under the player, with no item on it but the one asked for, laid on the path.
	private static void Under (int row, int item = -1) {
		Transform tile = Program.Tile(row);
		// The pointer travel in pixels is the gap in units times 100: a runner at x 0 and a tile
		// at x -0.73 give 73.0, which moves the tile 0.73 so that it lies under the runner.
		Program.Move($"drag {row} {(PlayerAt.x - tile.position.x) * 100:F1}");
		for (int i = 4; i < 11; i++) {
			// Every item is hidden except the one asked for; -1 hides them all.
			tile.GetChild(i).gameObject.SetActive(i == item);
		}
		if (item >= 0) {
			// The item is set right on the runner's path, at its X and the row's Z.
			tile.GetChild(item).position = new Vector3(PlayerAt.x, 0, row);
		}
	}

	// Trees stand where the tiles were first laid; these are moved off the path.
	private static void ClearTrees () {
		foreach (DalReSet tree in Object.FindObjectsOfType<DalReSet>()) {
			// Five units aside puts a tree far beyond the contact radius and out of the trees list
			// of Status.
			tree.transform.position += new Vector3(5, 0, 0);
		}
	}

	// Drags the first tile away: the runner falls off the start block.
	private static string Fall () {
		ClearTrees();
		// 300 pixels slide row 1's tile 3 units aside; two seconds are 120 frames.
		Program.Move("drag 1 300");
		return Program.Move("wait 2");
	}

	[Fact]
	public void IntroFadesOutAndInThenLoadsPlay () {
		PlayerPrefs.SetInt("adShowCount", 1);
		Program.Begin();
		// Fade alpha is 0.50 after 1 s and 0 after 2.5 s, back between 0.1 and 0.5 at 3.5 s, and
		// Play is active by 5.1 s.
		Assert.EndsWith("fade=0.50", Program.Move("wait 1"));
		Assert.EndsWith("fade=0.00", Program.Move("wait 1.5"));
		Assert.InRange(float.Parse(Program.Move("wait 1").Split("fade=")[1]), 0.1f, 0.5f);
		Assert.StartsWith("Play", Program.Move("wait 1.6"));
		Assert.Equal(0, PlayerPrefs.GetInt("adShowCount"));
		Assert.True(PlayerPrefs.HasKey("adTimeCount"));
	}

	[Fact]
	public void PlayWaitsFrozenUntilTheFirstTap () {
		Assert.Contains("score='0' final='' top='' message=on button=off:SoundOn", Play());
		LightControl lights = Object.FindObjectsOfType<LightControl>().Single();
		Color[] shown = new[] { lights.light01, lights.light02, lights.light03 }.Select(l => l.GetComponent<Light>().color).ToArray();
		// Either of LightControl's two color sets may be on the lights.
		Assert.True(shown.SequenceEqual(new[] { lights.color11, lights.color21, lights.color31 }) || shown.SequenceEqual(new[] { lights.color12, lights.color22, lights.color32 }));
		Program.Move("wait 1");
		Assert.Equal(0, PlayerAt.z);

		Assert.Contains("message=off", Program.Move("tap"));
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("animator Player isRun=True", Printed);
		Assert.Contains("music volume 0.05", Printed);
	}

	[Fact]
	public void RunnerGoesForwardWithCameraAndFollower () {
		Play();
		Program.Move("tap");
		Program.Move("wait 0.4");
		Vector3 runner = PlayerAt;
		// 0.4 s at speed 1 is 0.4 units; the range leaves room for the frames of the tap.
		Assert.InRange(runner.z, 0.4f, 0.43f);
		Assert.Equal(runner, Camera.main.transform.position);
		Assert.Equal(new Vector3(runner.x, 0.05f, runner.z + 6), Object.FindObjectsOfType<FollowPlayer>().Single().transform.position);
	}

	[Fact]
	public void PathIsLaidAheadAndTreesGoBackToTheirPool () {
		Play();
		RoadTouchControl[] tiles = Object.FindObjectsOfType<RoadTouchControl>().OrderBy(t => t.transform.position.z).ToArray();
		// Eight tiles at z 1 to 8, each with one effect child shown and at most one item.
		Assert.Equal(Enumerable.Range(1, 8).Select(z => (float)z), tiles.Select(t => t.transform.position.z));
		Assert.All(tiles, t => {
			Assert.InRange(t.transform.position.x, -1.5f, 1.5f);
			Assert.Single(Enumerable.Range(0, 4), i => t.transform.GetChild(i).gameObject.activeSelf);
			Assert.InRange(Enumerable.Range(4, 7).Count(i => t.transform.GetChild(i).gameObject.activeSelf), 0, 1);
		});
		GameObject[] trees = Object.FindObjectsOfType<DalReSet>().Select(t => t.gameObject).ToArray();
		Assert.Equal(16, trees.Length);

		Fall();
		Program.Move("wait 16.2");
		Assert.All(trees, t => Assert.False(t.activeSelf));
		Assert.Subset(LandControll.MyInstance.DalStack.ToHashSet(), trees.ToHashSet());
	}

	[Fact]
	public void DraggedTileMovesSidewaysByThePointersTravel () {
		Play();
		Vector3 before = Program.Tile(2).position;
		Program.Move("drag 2 50");
		Vector3 after = Program.Tile(2).position;
		// 50 pixels at 100 a unit is 0.5, checked to three decimals.
		Assert.Equal(before.x + 0.5f, after.x, 3);
		Assert.Equal(before.z, after.z);
		Assert.Equal(0, after.y);
	}

	[Fact]
	public void PassingScoresAndLaysTilesThatGoBackToThePool () {
		Play();
		ClearTrees();
		Under(1);
		Under(2);
		// Rows 1 and 2 lie under the runner, and row 3 is moved 3 units away.
		Program.Move("drag 3 300");
		Program.Move("wait 0.9");
		Assert.Equal("2", Score);
		GameObject first = Program.Tile(1).gameObject;
		Assert.Contains(" 9:", Program.Move("wait 0.5"));
		Assert.Equal("4", Score);
		Assert.True(first.activeSelf);

		Program.Move("wait 2");
		Assert.False(first.activeSelf);
		Assert.Contains(first, LandControll.MyInstance.LandStack);
		Assert.Single(Enumerable.Range(0, 4), i => first.transform.GetChild(i).gameObject.activeSelf);

		// Recycled many times, the tile keeps its obstacle and fruits on it.
		for (int i = 0; i < 300; i++) {
			first.SendMessage("FuncObjectReset");
			LandControll.MyInstance.LandStack.Pop();
		}
		foreach (Transform item in Enumerable.Range(4, 7).Select(first.transform.GetChild)) {
			Assert.InRange(Math.Abs(item.position.x - first.transform.position.x), 0, 0.3f);
			Assert.InRange(Math.Abs(item.position.z - first.transform.position.z), 0, 0.2f);
		}
	}

	[Fact]
	public void FruitSpinsScoresAndLeavesAShortEffect () {
		Play();
		ClearTrees();
		Under(1, 5);
		Program.Move("drag 2 300");
		GameObject fruit = Program.Tile(1).GetChild(5).gameObject;
		Quaternion before = fruit.transform.rotation;
		Program.Move("wait 0.4");
		Assert.NotEqual(before, fruit.transform.rotation);
		Assert.True(fruit.activeSelf);

		Program.Move("wait 0.3");
		Assert.False(fruit.activeSelf);
		// The fruit is gone within 0.7 s, leaving one effect that is gone 1.1 s later.
		Assert.Equal("7", Score);
		Assert.Contains("sound bonus 1", Printed);
		Assert.Single(Object.FindObjectsOfType<PSDestroyed>());
		Program.Move("wait 1.1");
		Assert.Empty(Object.FindObjectsOfType<PSDestroyed>());
	}

	[Fact]
	public void SpeedRisesPastFiftyHundredAndHundredFifty () {
		Play();
		Program.Move("tap");
		PlayerMovement runner = PlayerMovement.MyInstance;
		// Adds 2 at a time, so each check reads the speed at the first even score at or above the
		// one asked: 1 up to 50, then 0.1 more past each of 50, 100 and 150.
		float SpeedAt (int score) {
			while (UIScoreControl.MyInstance.FuncGetScore() < score) {
				UIScoreControl.MyInstance.FuncAddScore(2);
			}
			return runner.speed;
		}
		Assert.Equal(1f, SpeedAt(50));
		Assert.Equal(1.1f, SpeedAt(52));
		Assert.Equal(1.1f, SpeedAt(100));
		Assert.Equal(1.2f, SpeedAt(102));
		Assert.Equal(1.2f, SpeedAt(150));
		Assert.Equal(1.3f, SpeedAt(152));
		float z = PlayerAt.z;
		Program.Move("wait 0.1");
		// 0.1 s at speed 1.3 is 0.13 units over 6 frames.
		Assert.Equal(z + 0.13f, PlayerAt.z, 3);
	}

	[Fact]
	public void FallEndsTheRunWithScoresMenuFadeAndAnAd () {
		Play();
		string status = Fall();
		// The live score text empties, and both final and top show 2.
		Assert.Contains("score='' final='Your Score: 2' top='Top Score: 2' message=off button=on", status);
		Assert.Equal(2, PlayerPrefs.GetInt("TopScore"));
		Assert.Contains("animator Menu MenuOpen", Printed);
		Assert.Contains("music volume 0.35", Printed);
		Assert.Contains("ad interstitial shown", Printed);
		float z = PlayerAt.z;
		Program.Move("wait 1");
		Assert.Equal(z, PlayerAt.z);
		// The runner stays put, and the long sound plays only once.
		Assert.Single(Regex.Matches(Printed, "sound ohhhh 1.5"));

		// A relaunch keeps the top score, read back from the file.
		Play();
		Assert.Equal(2, PlayerPrefs.GetInt("TopScore"));
	}

	[Fact]
	public void RestartBringsAFreshWaitingPlaySceneWithNoNewAd () {
		Play();
		Fall();
		// Cleared so that the checks below see only what restart and later moves print.
		output.GetStringBuilder().Clear();
		Program.Move("restart");
		Assert.Contains("animator Menu MenuExit", Printed);
		Assert.DoesNotContain("scene Play loaded", Printed);
		Assert.Contains("score='0' final='' top='' message=on", Program.Move("wait 1.1"));
		Assert.Contains("scene Play loaded", Printed);
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(2, PlayerPrefs.GetInt("TopScore"));

		Assert.Contains("final='Your Score: 2'", Fall());
		// The second run's fall shows no ad and sets up none.
		Assert.DoesNotContain("ad init", Printed);
		Assert.DoesNotContain("ad interstitial shown", Printed);
	}

	[Fact]
	public void SoundButtonSwitchesSoundOffAndOnAndIsRemembered () {
		Play();
		Assert.Contains("button=off:SoundOff", Program.Move("sound"));
		Program.Move("tap");
		Assert.DoesNotContain("music volume 0.05", Printed);

		// The sound choice outlives a relaunch, and sound turns it back on.
		Assert.Contains("button=off:SoundOff", Play());
		Assert.Contains("button=off:SoundOn", Program.Move("sound"));
		Program.Move("tap");
		Assert.Contains("music volume 0.05", Printed);
	}

	[Fact]
	public void KeysPauseResumeAndQuitOnADoubleEscape () {
		Play();
		Program.Move("tap");
		Program.Move("key A");
		float z = PlayerAt.z;
		Program.Move("wait 0.2");
		Assert.Equal(z, PlayerAt.z);
		Program.Move("key S");
		Program.Move("wait 0.1");
		Assert.True(PlayerAt.z > z);

		Program.Move("key Escape");
		Assert.False(Engine.quit);
		Program.Move("key Escape");
		Assert.True(Engine.quit);
		Assert.Contains("application quit", Printed);
	}

	[Theory]
	[InlineData(4)]
	[InlineData(-1)]
	public void ObstacleOrTreeEndsTheRunWithTheOhSound (int obstacle) {
		Play();
		ClearTrees();
		Under(1, obstacle);
		// -1 lays no item, so instead a tree is set at row 1 on the runner's X, 0.02 up.
		if (obstacle < 0) {
			Object.FindObjectsOfType<DalReSet>()[0].transform.position = new Vector3(PlayerAt.x, 0.02f, 1);
		}
		Program.Move("wait 1");
		Assert.Contains("sound oh 2", Printed);
		Assert.Contains("final='Your Score: 2'", Program.Status());
		Assert.True(PlayerMovement.MyInstance.GetComponent<Rigidbody>().isKinematic);
	}

	[Fact]
	public void TopScoreIsKeptWhenNotBeaten () {
		PlayerPrefs.SetInt("TopScore", 9);
		Play();
		Assert.Contains("final='Your Score: 2' top='Top Score: 9'", Fall());
		Assert.Equal(9, PlayerPrefs.GetInt("TopScore"));
	}

	[Fact]
	public void NoSoundOrFadeWhileSoundActionIsZero () {
		PlayerPrefs.SetInt("SoundAction", 0);
		Play();
		ClearTrees();
		Under(1, 5);
		Program.Move("drag 2 300");
		// The fruit still scores, but no sound line and no music volume starting with 0. is
		// printed.
		Assert.Contains("final='Your Score: 9'", Program.Move("wait 3"));
		Assert.DoesNotContain("sound ", Printed);
		Assert.DoesNotMatch(@"music volume 0\.", Printed);
	}

	[Fact]
	public void EscapeCountResetsAfterAPauseLongerThanThreeTenths () {
		Play();
		Program.Move("tap");
		Program.Move("key Escape");
		// With 0.4 s between the two presses, they do not count as a double Escape.
		Program.Move("wait 0.4");
		Program.Move("key Escape");
		Assert.False(Engine.quit);
	}
}
