// Each test plays the game as the example does: the same scenes, and typed lines a frame at a time.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Xunit makes a new instance for each test, so each test gets its own prefs file, and Dispose
/// deletes it. The engine keeps all its state in static fields, which is why tests run one at a
/// time.
/// </summary>
public class GameTests : IDisposable {
	private readonly string prefs = Path.GetTempFileName();
	private checkListScript check;
	private playerControl player;

	private void Start(int best = 0) {
		// The saved best goes under the key hp. Setting path afterwards drops any cached values,
		// so the next read loads this file.
		File.WriteAllText(prefs, "hp=" + best + "\n");
		PlayerPrefs.path = prefs;
		// Seed 1 makes the shopping lists and barrier draws the same in every run.
		UnityEngine.Random.seed = 1;
		Program.Start();
	}

	/// <summary>From the title into the mall, where the shopping list shows.</summary>
	private void Mall(int best = 0) {
		Start(best);
		// The scene switch lands at the end of the sixth frame after the click, as the title test
		// shows, so the click plus five idle frames reach the mall.
		Play("click 634 171", "wait 5");
		check = GameObject.Find("GUIcheckList").GetComponent<checkListScript>();
		player = check.cube.GetComponent<playerControl>();
	}

	/// <summary>Then into a run: hide the tutorial, OK, and one frame of play.</summary>
	private void Run(int best = 0) {
		Mall(best);
		Play("Space", "click 634 150", "");
	}

	private static void Play(params string[] lines) {
		foreach (string line in lines) Program.Step(line);
	}

	/// <summary>A barrier carrying the given item reaches the player's lane, then is moved on if it is still there.</summary>
	private void Hit(int item) {
		// The clone starts far ahead at z 100. Its first frame runs its Awake and Start before the
		// item and position are set.
		Transform barrier = (Transform)UnityEngine.Object.Instantiate(player.GetComponent<sceneSpin>().barrierList[0], new Vector3(0, 0.5f, 100), Quaternion.identity);
		Play("");
		barrier.GetComponent<itemCreate>().itemID = item;
		barrier.position = player.transform.position + new Vector3(0, 0.5f, 0);
		Play("");
		barrier.position = new Vector3(0, 0.5f, 100);
	}

	private static string Digits(GUITexture[] slots) {
		// Slot 0 holds the ones digit, so the slots are reversed. Since the digit textures are
		// named "0" to "9", the result is the number as text, for example "00000300".
		return string.Concat(slots.Reverse().Select(s => s.texture.name));
	}

	public void Dispose() {
		File.Delete(prefs);
	}

	[Fact]
	public void TitleShowsTheBestAndItsButtonStartsTheMall() {
		Start(12345678);
		titleScript title = GameObject.Find("background").GetComponent<titleScript>();
		// 12345678 fills all eight slots, so every digit gets checked.
		Assert.Equal("12345678", Digits(title.pointSpace));
		Play("move 634 171");
		Assert.Equal("startPressed", title.buttonStart.texture.name);
		Play("move 10 10");
		Assert.Equal("start", title.buttonStart.texture.name);
		// The click frame plus four more still shows the title. The next frame has the mall.
		Play("click 634 171", "wait 4");
		Assert.Equal("title", Application.loadedLevelName);
		Play("");
		Assert.Equal("mall", Application.loadedLevelName);
	}

	[Fact]
	public void ShoppingListIsDrawnAndOnlyOkStartsTheRun() {
		Mall();
		Assert.True(check.itemNeeded.Sum() > 0);
		Assert.Equal(check.itemNeeded.Select(n => n.ToString()), check.itemSpace.Select(s => s.texture.name));
		Play("click 634 150");
		Assert.DoesNotContain("tutorial", Application.Show());
		Play("click 100 100");
		// A click away from OK leaves the cube inactive, so Find, which sees only active objects,
		// returns null.
		Assert.Null(GameObject.Find("Cube"));
		Play("click 634 150");
		Assert.NotNull(GameObject.Find("Cube"));
		Assert.DoesNotContain("buttonOK", Application.Show());
	}

	[Fact]
	public void PlatesComeEverFasterAndComeBackAheadWithBarriers() {
		Run();
		Transform[] plates = player.GetComponent<sceneSpin>().Plate;
		float z = plates[1].position.z;
		Play("wait 10");
		float first = z - plates[1].position.z;
		Play("wait 10");
		// first is how far plate 1 moved in the first ten frames, and z - first is where it stood
		// after them. The left side is therefore its travel in the next ten frames, which must be
		// larger.
		Assert.True(z - first - plates[1].position.z > first);
		Play("wait 700");
		// After 700 more frames, plate 0 has come round again ahead of plate 4, 9 units beyond it.
		Assert.Equal(9, plates[0].position.z - plates[4].position.z, 3);
		GameObject[] barriers = GameObject.FindGameObjectsWithTag("barrier").Where(b => b.transform.parent == plates[0]).ToArray();
		Assert.InRange(barriers.Length, 0, 3);
		Assert.Equal(barriers.Length, barriers.Select(b => b.transform.position.x).Distinct().Count());
		Transform[] items = (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform));
		// Each barrier on plate 0 has exactly one child transform, its item.
		Assert.All(barriers, b => Assert.Single(items, t => t.parent == b.transform));
	}

	[Fact]
	public void KeysAndTouchesMoveJumpAndResetTheBest() {
		Run(500);
		Play("A", "A");
		// Two left presses from the middle lane stop at the left lane, -1. Three right presses
		// from there stop at 1.
		Assert.Equal(-1, player.transform.position.x);
		Play("D", "D", "D");
		Assert.Equal(1, player.transform.position.x);
		Play("touch began 100 100", "touch ended 100 100");
		Assert.Equal(0, player.transform.position.x);
		// A touch moved from y 100 to y 400 sets the same dodge flag that a jump sets.
		Play("touch began 600 100", "touch ended 600 400");
		Assert.True(player.dodgeBool);
		Play("Q");
		// Q writes a best of 0 straight to the prefs file.
		Assert.Contains("hp=0", File.ReadAllText(prefs));
	}

	[Fact]
	public void GoodsAreBoughtObstaclesHurtAndJumpsPassThrough() {
		Run();
		Hit(5);
		// Item 5 is good 1. It takes 50 of the 200 the run starts with and scores 150 points.
		Assert.Equal((150, 150, 1), (player.moneyCurrent, player.pointCurrent, check.itemBought[1]));
		Hit(0);
		Assert.Equal(2, player.playerLife);
		Assert.Contains("Hurt", player.Anita.animation.clip);
		Hit(1);
		// A second obstacle while hurt takes no life, and Anita is at y -1.
		Assert.Equal(2, player.playerLife);
		Assert.Equal(-1, player.Anita.position.y);
		Play("wait 13");
		Assert.False(player.statusHurt);
		// Thirteen frames later the hurt state is over and Anita is back at her starting y of
		// 0.855.
		Assert.Equal(0.855f, player.Anita.position.y);
		Play("W");
		Hit(2);
		// Jumping with W before the obstacle keeps the life count at 2.
		Assert.Equal(2, player.playerLife);
	}

	[Fact]
	public void TreasureShowsItsBannersThenStartsABuffThatATimerEnds() {
		Run();
		buffEffect buff = player.GetComponent<buffEffect>();
		Hit(11);
		// The treasure hides the cube and brings the anita banner into the range Show draws.
		Assert.Null(GameObject.Find("Cube"));
		Assert.Contains("anitaBanner", Application.Show());
		Play("wait 30");
		Assert.True(buff.buffWork);
		Assert.Equal("buff" + (buff.statusAnita - 1), buff.guiStatusAnita.texture.name);
		Assert.DoesNotContain("anitaBanner", Application.Show());
		buff.buffBegin(1);
		Assert.Equal((2, 3), (buff.statusAnita, player.GetComponent<hitTest>().freeTimer));
		Play("wait 447");
		Assert.True(buff.buffWork);
		Play("");
		// Buff 1 still works after 447 frames and has ended one frame later.
		Assert.False(buff.buffWork);
		player.playerLife = 2;
		buff.buffBegin(4);
		buff.buffBegin(4);
		// Two uses of buff 4 from two lives give three lives, not four.
		Assert.Equal(3, player.playerLife);
	}

	[Fact]
	public void CompleteListBringsTheNextStageWithMoneyAndPoints() {
		Run();
		check.stageLevel = 3;
		for (int i = 0; i < 7; i++)
			for (int n = 0; n < check.itemNeeded[i]; n++) Hit(4 + i);
		int money = player.moneyCurrent, points = player.pointCurrent;
		Play("");
		Assert.Equal(4, check.stageLevel);
		// Completing the list moves the stage from 3 to 4, adds 50 money for each item the list
		// needed, and adds 1500 points.
		Assert.Equal(money + 50 * check.itemNeeded.Sum(), player.moneyCurrent);
		Assert.Equal(points + 1500, player.pointCurrent);
		Assert.All(check.itemBought, n => Assert.Equal(0, n));
		Assert.Contains("buttonOK", Application.Show());
		Assert.Null(GameObject.Find("Cube"));
	}

	[Fact]
	public void HudCountsTowardMoneyAndPointsAndShowsLives() {
		Run();
		Play("wait 80");
		Assert.Equal("00200", Digits(player.moneySpace));
		Hit(5);
		int[] shown = Enumerable.Range(0, 6).Select(i => { Play(""); return int.Parse(Digits(player.pointSpace)); }).ToArray();
		// The HUD points count toward 150 over six frames, stepping +50, +50, +24, +24, +1, +1.
		Assert.Equal(new[] { 50, 100, 124, 148, 149, 150 }, shown);
		// Meanwhile the money display is still on its way from 200 down to 150, at 182.
		Assert.Equal("00182", Digits(player.moneySpace));
		Hit(0);
		Assert.Equal(new[] { "lifeFull", "lifeFull", "lifeEmpty" }, player.lifeSpace.Select(s => s.texture.name));
	}

	[Theory]
	[InlineData(100, true)]
	[InlineData(1000, false)]
	public void GameOverShowsTheScoreSavesANewBestAndGoesBack(int best, bool newBest) {
		Run(best);
		// Two goods at 150 points each make the 300 that is compared with the saved best.
		Hit(5);
		Hit(5);
		player.playerLife = 1;
		Hit(0);
		Play("");
		string screen = Application.Show();
		Assert.Contains("gameOver", screen);
		Assert.Equal(newBest, screen.Contains("bestBadge"));
		Assert.NotNull(GameObject.Find(newBest ? "soundha(Clone)" : "soundOhya(Clone)"));
		Assert.Equal("00000300", Digits(GameObject.Find("gameOver").GetComponent<backtomenuScript>().pointSpace));
		Assert.Contains("hp=" + (newBest ? 300 : best), File.ReadAllText(prefs));
		// The panel's back button returns to the title, whose eight slots show the best now saved.
		Play("click 634 260");
		Assert.Equal("title", Application.loadedLevelName);
		Assert.Equal((newBest ? 300 : best).ToString("00000000"), Digits(GameObject.Find("background").GetComponent<titleScript>().pointSpace));
	}

	[Fact]
	public void ListRangesWidenWithTheStageAndAListIsNeverEmpty() {
		Run();
		for (int draw = 0; draw < 50; draw++) {
			Array.Clear(check.itemNeeded);
			check.stageLevel = 0;
			check.lastCheck();
			// Over fifty draws, stage 0 asks for 1 to 3 of the first good and nothing else.
			Assert.InRange(check.itemNeeded[0], 1, 3);
			Assert.Equal(0, check.itemNeeded.Skip(1).Sum());
		}
		foreach ((int stage, int wide, int wideMax, int restMax) in new[] { (3, 4, 3, 3), (9, 3, 6, 3), (16, 3, 9, 6) }) {
			int[] highest = new int[7];
			for (int draw = 0; draw < 60; draw++) {
				// Every count starts at 8, so a good that the stage does not redraw keeps 8. Per
				// stage, the first wide goods reach wideMax, and from stage 7 on the rest reach
				// restMax.
				Array.Fill(check.itemNeeded, 8);
				Array.Fill(check.itemBought, 8);
				check.stageLevel = stage;
				check.lastCheck();
				for (int i = 0; i < 7; i++) highest[i] = Math.Max(highest[i], check.itemNeeded[i]);
			}
			Assert.All(highest.Take(wide), n => Assert.Equal(wideMax, n));
			Assert.All(highest.Skip(wide), n => Assert.Equal(stage < 7 ? 8 : restMax, n));
		}
	}

	[Theory]
	[InlineData(0, 200, 3, 450, true)]
	[InlineData(1, 200, 3, 450, false)]
	[InlineData(2, 50, 3, 450, true)]
	[InlineData(3, 50, 4, 900, false)]
	public void BuffsChangeHowGoodsAreBought(int buffID, int money, int bought, int points, bool stillWorking) {
		Run();
		buffEffect buff = player.GetComponent<buffEffect>();
		buff.buffBegin(buffID);
		Hit(5);
		Hit(5);
		Hit(5);
		// Across the buffs: buffs 0 and 1 leave the 200 untouched, buff 2 takes the full 150, and
		// buff 3 counts three goods as four for 900 points. Only buff 1 has ended by then.
		Assert.Equal((money, bought, points, stillWorking), (player.moneyCurrent, check.itemBought[1], player.pointCurrent, buff.buffWork));
	}

	[Fact]
	public void ShieldBlocksAnObstacle() {
		Run();
		player.GetComponent<buffEffect>().buffBegin(2);
		Hit(0);
		// With buff 2, the obstacle takes no life and a soundYa clone is made.
		Assert.Equal(3, player.playerLife);
		Assert.NotNull(GameObject.Find("soundYa(Clone)"));
	}

	[Fact]
	public void ScoreFillsEightDigitSlotsOnHudAndPanel() {
		Run();
		player.pointCurrent = 12345678;
		// pointShown is private, so reflection sets it to the score, leaving the HUD nothing to
		// count toward. A life count of 0 and two frames then fill the game-over slots too.
		typeof(playerControl).GetField("pointShown", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(player, 12345678);
		player.playerLife = 0;
		Play("", "");
		Assert.Equal("12345678", Digits(player.pointSpace));
		Assert.Equal("12345678", Digits(GameObject.Find("gameOver").GetComponent<backtomenuScript>().pointSpace));
	}

	[Fact]
	public void JumpDodgesForAboutTwoSecondsAndTheNextWaitsForThree() {
		Run();
		Play("W", "wait 25");
		Assert.True(player.dodgeBool);
		// By frame count, the jump holds on the 26th frame after the first W and is over by the
		// 28th, where W is ignored. W is still ignored on frame 45 and works again on frame 46.
		Play("", "W");
		Assert.False(player.dodgeBool);
		Play("wait 16", "W");
		Assert.False(player.dodgeBool);
		Play("W");
		Assert.True(player.dodgeBool);
	}

	[Fact]
	public void GameOverWaitsOnLastCheck() {
		Run();
		// With money set to 50, buying the whole list reaches stage 2 with no game-over panel.
		// Only after OK and money set to 0 do two frames bring the panel, and plate 0 stays still
		// during them.
		player.moneyCurrent = 50;
		for (int n = 0; n < check.itemNeeded[0]; n++) Hit(4);
		Assert.Equal(2, check.stageLevel);
		Assert.Null(GameObject.Find("gameOver"));
		Play("click 634 150", "");
		float z = player.GetComponent<sceneSpin>().Plate[0].position.z;
		player.moneyCurrent = 0;
		Play("", "");
		Assert.NotNull(GameObject.Find("gameOver"));
		Assert.Equal(z, player.GetComponent<sceneSpin>().Plate[0].position.z);
	}
}
