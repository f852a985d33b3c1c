// A test for each thing the scripts do, on the scenes that the example builds, then the rules they rest on.
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScriptTests {
	static GameObject Find(string name) => GameObject.Find(name);
	static bool Plays(string name, string clip) => Find(name).animation.IsPlaying(clip);
	static bool Heard(string line) => Engine.log.Contains(line);
	static bool Shown(string gui) => Find(gui).GetComponent<GUITexture>().enabled;
	static bool Emits(string name) => Find(name).GetComponent<ParticleEmitter>().emit;

	/// <summary>
	/// Resets the statics that the scripts and the input keep between tests, then loads the level.
	/// It steps one frame so each new behaviour's Main and Start have run, and clears the log so
	/// Heard sees only what comes after. Time.time is never reset, so waits count from wherever the
	/// clock stands.
	/// </summary>
	static GameObject Load(string level) {
		Engine.levels = Stage.Levels;
		Engine.builder = Stage.Build;
		Time.timeScale = 1;
		Input.mousePosition = Input.acceleration = Vector3.zero;
		IchiFuji.jumpCount = 0;
		GameGUI.ButtonOsitenai = true;
		PlayerPrefs.SetInt("Score", 0);
		Engine.Load(level);
		Engine.Step();
		Engine.log.Clear();
		return Find("IchiFuji");
	}

	/// <summary>
	/// Steps at most 2000 frames, which at timeScale 1 is 2000 × 0.02 = 40 seconds of game time,
	/// and less while slowed. The condition must hold at the end.
	/// </summary>
	static void Until(System.Func<bool> done) {
		for (int i = 0; i < 2000 && !done(); i++) Engine.Step();
		Assert.True(done());
	}

	[Fact]
	public void TitleLoadsMap000OnAClickAndPropeAfterItsWait() {
		Load("title");
		Stage.Click(Vector3.zero);
		Assert.Equal("map000", Application.loadedLevelName);
		Load("title");
		// The switch to PROPE must come more than 146.2 seconds of game time after loading and
		// within about 0.2 more. The click above shows that a left-button press on the title loads
		// map000 in the same frame.
		Stage.Wait(146.2f);
		Assert.Equal("title", Application.loadedLevelName);
		Stage.Wait(0.2f);
		Assert.Equal("PROPE", Application.loadedLevelName);
	}

	[Fact]
	public void PlayerRunsJumpsTwiceNotThriceAndLands() {
		var p = Load("map000");
		Stage.Wait(0.5f);
		Assert.True(p.transform.position.z > 4 && Plays("IchiFuji", "Run_Dup") && Plays("Nasu", "Idle"));
		// Clicking the player puts the pointer on its screen point through the main camera. The
		// third click follows a cleared log, so only a third jump would be heard.
		Stage.Click(p);
		// Heard matches the "name sound clip" line that AudioSource.PlayOneShot logs.
		Assert.True(IchiFuji.jumpCount == 1 && Plays("IchiFuji", "Jump") && Plays("Nasu", "Jump") && Heard("IchiFuji sound jumpSE"));
		Stage.Wait(0.2f);
		Stage.Click(p);
		Assert.True(IchiFuji.jumpCount == 2 && Plays("IchiFuji", "wJump") && Heard("IchiFuji sound wjumpSE"));
		Engine.log.Clear();
		Stage.Click(p);
		Assert.False(Heard("IchiFuji sound wjumpSE"));
		Until(() => IchiFuji.jumpCount == 0);
		Assert.True(Heard("IchiFuji sound touchSE") && Find("MainCamera").GetComponent<iTween>() != null);
	}

	[Fact]
	public void SpikesHurtInSlowMotion() {
		Load("map000");
		Until(() => IchiFuji.health < 5);
		Assert.Equal(0.8f, Find("HPbar").transform.localScale.x);
		Assert.True(Shown("DamageGUI") && Time.timeScale == 0.3f && Heard("IchiFuji sound hidameVoice") && Heard("IchiFuji sound hidameSound"));
		// Wait counts scaled time, so while timeScale is 0.3 each frame adds only 0.006 seconds.
		Stage.Wait(0.15f);
		Assert.True(!Shown("DamageGUI") && Time.timeScale == 1);
	}

	[Fact]
	public void FallingIntoTheGapOrLosingAllHealthRestarts() {
		Load("map000").SendMessage("ApplyDamage", 5);
		Assert.True(IchiFuji.FinishFlg && Shown("GameOverGUI"));
		var p = Load("map000");
		Until(() => IchiFuji.FinishFlg);
		// The gap's box spans z 40 to 44 and the player's box is 1 deep, so they overlap once the
		// player passes z 39.5. Health is still 5, so the fall ends the run without taking health.
		Assert.True(p.transform.position.z > 39 && Shown("GameOverGUI") && Plays("Nasu", "Die") && IchiFuji.health == 5);
		Assert.True(Heard("MainCamera sound stops") && Heard("IchiFuji sound DeathVoice"));
		Stage.Wait(3.5f);
		// The reload makes a new player, so Find is called again; the one Stage.Build makes starts
		// at the origin.
		Assert.True(Heard("level map000") && Find("IchiFuji").transform.position.z < 1);
	}

	[Fact]
	public void JumpingTheGapClearsTheStage() {
		var p = Load("map000");
		// The jump starts at z 37.5, while the player's box is still 2 short of the gap's.
		Until(() => p.transform.position.z > 37.5f);
		Stage.Click(p);
		Until(() => IchiFuji.FinishFlg);
		Assert.Equal(1, PlayerPrefs.GetInt("Score"));
		Stage.Wait(0.5f);
		Assert.True(Shown("ClearGUI") && Heard("MainCamera sound stops") && Heard("IchiFuji sound CleaVoice"));
		Stage.Wait(3.5f);
		Assert.Equal("Upgrade1", Application.loadedLevelName);
	}

	[Fact]
	public void DamageUpMultipliesTheAttackPower() {
		Load("map000").SendMessage("DamageUP", 2.5f);
		// The 2.5f reaches DamageUP through Convert.ChangeType in Engine.Call.
		Assert.Equal(IchiFuji.attackPower * 2.5f, IchiFuji.attackPowerNow);
	}

	[Fact]
	public void RunClipPlaysFootstepsAndTheEffect() {
		Load("map000");
		Stage.Wait(0.5f);
		// The run clip's events at 0.15 and 0.45 seconds both fire within the half-second wait.
		Assert.True(Heard("IchiFuji sound asiotoSound") && Heard("IchiFuji sound asiotoSound1") && Emits("JumpEffect"));
	}

	[Fact]
	public void ArcherLocksOnOnceThenShootsAtTheTarget() {
		Load("map000");
		Stage.Wait(1);
		var target = Find("Target");
		// The second click, on the miss object, must not change the target locked by the first.
		Stage.Click(target);
		Stage.Click(Find("Miss"));
		Assert.Same(target, Arrow.G_matoObject);
		Assert.Same(target.transform, Find("LockOn(Clone)").transform.parent);
		Assert.True(Heard("Nasu sound yumiKamaeSound") && Plays("Nasu", "Attack_Dup") && !Arrow.HasshaOKFlg);
		Until(() => Arrow.HasshaOKFlg);
		var arrow = Find("Arrow(Clone)").transform;
		Assert.True(Heard("Nasu sound yaFlySound") && Emits("ShotEffect"));
		// A dot product above 0.999 keeps the arrow's heading within about 2.6 degrees of the line
		// to the target.
		Assert.True(Vector3.Dot(arrow.forward, (target.transform.position - arrow.position).normalized) > 0.999f);
		Stage.Wait(0.5f);
		Assert.False(Emits("ShotEffect"));
	}

	[Fact]
	public void StartAndKeysSetTheFireSpeed() {
		Load("map000");
		var clips = Find("Nasu").animation;
		// Layers 2, 2 and 3 and a speed of 3 are what loading sets. The key then sets both the
		// fire speed and the clip speed to 7.
		Assert.Equal((2, 2, 3, 3f), (clips["Attack_Dup"].layer, clips["AttackCansel"].layer, clips["Die"].layer, clips["Attack_Dup"].speed));
		Input.keys.Add("7");
		Engine.Step();
		Assert.Equal((7f, 7f), (Arrow.G_RnshaSpeed, clips["Attack_Dup"].speed));
	}

	[Fact]
	public void OnlyAnArrowBreaksTheTarget() {
		var p = Load("map000");
		var target = Find("Target");
		target.SendMessage("OnTriggerEnter", p.collider);
		// Destroy only marks the object, and Engine.Step removes it at the end of the frame, so a
		// step must pass before target is tested.
		Engine.Step();
		Assert.True(target);
		// The arrow copy is a trigger box placed on the target. The next Physics.Step moves it
		// only 0.04 (a force of 100 for 0.02 s gives a speed of 2), so it still overlaps and the
		// target gets OnTriggerEnter.
		UnityEngine.Object.Instantiate(Find("Nasu").GetComponent<Arrow>().ya_00_model, target.transform.position, Quaternion.identity);
		Engine.Step();
		Assert.False(target);
		Assert.Equal(target.transform.position, Find("BrokenTarget(Clone)").transform.position);
	}

	[Fact]
	public void PlayerBreaksTheHurdle() {
		Load("map000");
		var hurdle = Find("Hurdle");
		// The player reaches the hurdle at z 8 with no input.
		Until(() => !hurdle);
		Assert.Equal(hurdle.transform.position, Find("BrokenHurdle(Clone)").transform.position);
	}

	[Fact]
	public void SkillButtonsArePressedWithoutAJump() {
		Load("map000");
		// GUI y is 640 − 70 = 570, inside the right button (x 835 to 945, y 515 to 625). x 765
		// falls inside the left one (710 to 820), and x 600 is in neither, so only that click
		// jumps.
		Stage.Click(new Vector3(890, 70, 0));
		Assert.True(!GameGUI.ButtonOsitenai && GUI_Hover.GUIHover);
		GameGUI.ButtonOsitenai = true;
		Stage.Click(new Vector3(765, 70, 0));
		Assert.True(!GameGUI.ButtonOsitenai && GUI_Hover.GUIHover && IchiFuji.jumpCount == 0);
		Stage.Click(new Vector3(600, 70, 0));
		Assert.True(!GUI_Hover.GUIHover && IchiFuji.jumpCount == 1);
	}

	[Fact]
	public void FollowerCopiesPositionAndForward() {
		var p = Load("map000");
		Find("Nasu").GetComponent<FollowTransform>().faceForward = true;
		p.transform.forward = new Vector3(1, 0, 0);
		Stage.Wait(0.3f);
		Assert.Equal(p.transform.position, Find("Nasu").transform.position);
		// Compared as text, which rounds to two decimals, so rounding noise in the rotation does
		// not fail the test.
		Assert.Equal("(1, 0, 0)", Find("Nasu").transform.forward.ToString());
	}

	[Fact]
	public void MirrorPlaneBecomesTheNearClipPlane() {
		Load("map000");
		var cam = Find("MirrorCamera").camera;
		var clip = cam.projectionMatrix * cam.worldToCameraMatrix * new Vector4(-15, 1, -5, 1);
		// A clip-space z/w of −1 puts the point on the near plane; the third argument compares to
		// three decimals.
		Assert.Equal(-1, clip.z / clip.w, 3);
	}

	[Fact]
	public void BallRollsWithTheTilt() {
		Load("map000");
		var ball = Find("Ball").transform;
		Vector3 start = ball.position;
		Input.acceleration = new Vector3(0, 1, 0);
		Stage.Wait(1);
		Vector3 moved = ball.position - start;
		// The ball is 1 wide, so its radius is 0.5 and rolling a distance d turns it d / 0.5
		// radians, which is what −moved.x × 2 gives. Rolling 1 unit toward −x turns it 2 radians
		// and tips its up vector toward −x.
		float turn = -moved.x / Mathf.PI * 2 * Mathf.PI;
		Assert.True(moved.x < 0 && moved.z == 0);
		Assert.Equal(new Vector3(-System.MathF.Sin(turn), System.MathF.Cos(turn), 0).ToString(), (ball.rotation * Vector3.up).ToString());
	}

	[Theory]
	[InlineData("map000", "Upgrade1"), InlineData("map002", "Upgrade2"), InlineData("map003", "Upgrade3")]
	[InlineData("map010", "Upgrade4"), InlineData("map020", "Upgrade5"), InlineData("map030", "PROPE")]
	public void FinishLoadsTheUpgradeOfTheMap(string map, string next) {
		// The goal's collider is sent straight to the player, so each map finishes at once. 4.1
		// seconds later, the level paired with it must be loaded.
		Load(map).SendMessage("OnTriggerEnter", Find("Goal").collider);
		Stage.Wait(4.1f);
		Assert.Equal(next, Application.loadedLevelName);
	}

	[Fact]
	public void AfterTheFinishNoDamageJumpOrLockOn() {
		var p = Load("map000");
		// After the finish, damage, a jump click and a lock-on click must leave health at 5, no
		// jump, and the archer ready to fire.
		p.SendMessage("OnTriggerEnter", Find("Goal").collider);
		p.SendMessage("ApplyDamage", 1);
		Stage.Click(p);
		Stage.Click(Find("Target"));
		Assert.True(IchiFuji.health == 5 && IchiFuji.jumpCount == 0 && Arrow.HasshaOKFlg);
	}

	[Fact]
	public void ShotAtADestroyedTargetIsCancelled() {
		Load("map000");
		Stage.Wait(1);
		Stage.Click(Find("Target"));
		// The target is destroyed after the lock-on click, so the shot must end in AttackCansel
		// with no arrow spawned.
		UnityEngine.Object.Destroy(Find("Target"));
		Until(() => Arrow.HasshaOKFlg);
		Assert.True(Plays("Nasu", "AttackCansel") && Find("Arrow(Clone)") == null);
	}

	[Fact]
	public void ClickOnAMissObjectPlaysTheMissEffect() {
		Load("map000");
		Stage.Wait(1);
		Stage.Click(Find("Miss"));
		// A click on the miss object spawns the miss effect and no lock-on.
		Assert.True(Heard("Nasu sound yumiHazureSound") && Find("MissEffect(Clone)") != null && Find("LockOn(Clone)") == null);
	}
}
