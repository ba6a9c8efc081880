/*
 * Drives the game host as a child process: each test lists commands such as wait, click, send,
 * set, enter and show, and Play feeds them all at once to host.dll on standard input. Tests then
 * assert on the blocks that show commands print to standard output and on the log read from
 * standard error. ToLevel builds the command prefix that reaches a level, and the other helpers
 * pull values out of blocks and log. Block indices follow the order of show commands in a test, so
 * inserting a show shifts every later index.
 */
using System.Diagnostics;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh game as `dotnet run --project host` does, types its commands and reads
/// what `show` printed, one block a show, and the log.
/// </summary>
public class GameTests
{
	/// <summary>
	/// Waits 17 s of game time to pass the loading panel (the menu test sees the menu appear
	/// between 16.26 and 16.28 s), then clicks Play and Level1, each followed by a 1.3 s wait for
	/// the scene change.
	/// </summary>
	static readonly string[] ToLevel1 = { "wait 17", "click Play", "wait 1.3", "click Level1", "wait 1.3" };

	/// <summary>
	/// Appends level - 1 pairs of GoToNextLevel and a 1.3 s wait to ToLevel1: ToLevel (3) gives 5 +
	/// 4 = 9 commands, ToLevel (1) only the ToLevel1 commands, and a level below 1 makes
	/// Enumerable.Repeat throw.
	/// </summary>
	static string[] ToLevel (int level) => ToLevel1.Concat (Enumerable.Repeat (new[] { "send Gameplay GoToNextLevel", "wait 1.3" }, level - 1).SelectMany (c => c)).ToArray ();

	/// <summary>
	/// Flattens every command group into one script, so splitting commands into several Do groups
	/// only affects layout; each call starts a new game process.
	/// </summary>
	static (string[] shows, string log) Play (params IEnumerable<string>[] commands)
	{
		// host.dll is looked up in the test's own output folder, so the host must be built or
		// copied there.
		ProcessStartInfo start = new ProcessStartInfo ("dotnet", "host.dll") {
			WorkingDirectory = AppContext.BaseDirectory,
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
			RedirectStandardError = true,
		};
		using Process game = Process.Start (start);
		// Standard error is drained asynchronously while standard output is read synchronously, so
		// neither pipe can fill up and stall the host.
		Task<string> log = game.StandardError.ReadToEndAsync ();
		game.StandardInput.Write (string.Join ("\n", commands.SelectMany (c => c)) + "\n");
		// Closing input marks the end of the script; ReadToEnd below returns only once the host
		// closes its output.
		game.StandardInput.Close ();
		string output = game.StandardOutput.ReadToEnd ();
		game.WaitForExit ();
		// Splits before each newline not followed by a space, so indented lines stay with the line
		// above: "Gameplay\n  PauseBtn\nMenu: active=True" gives two blocks. TrimEnd keeps a
		// trailing newline from adding an empty block.
		return (Regex.Split (output.TrimEnd (), "\n(?! )"), log.Result);
	}

	/// <summary>
	/// Returns its arguments unchanged, so command groups can be passed as separate params
	/// arguments of Play.
	/// </summary>
	static string[] Do (params string[] commands) => commands;

	/// <summary>
	/// Reads the list after name= and an optional word: "color=RGBA(0.500, 0.500, 0.500, 1.000)"
	/// gives [0.5, 0.5, 0.5, 1]. The invariant culture keeps the dot a decimal point on any
	/// machine; if name is absent, float.Parse throws a FormatException.
	/// </summary>
	static float[] Numbers (string block, string name) => Regex.Match (block, name + @"=\w*\(([^)]*)\)").Groups[1].Value.Split (", ").Select (s => float.Parse (s, CultureInfo.InvariantCulture)).ToArray ();

	/// <summary>
	/// Takes the text after name= up to a comma or whitespace, so "curEngineForce=9, " gives 9; the
	/// leading \b stops name from matching the tail of a longer word.
	/// </summary>
	static float Number (string block, string name) => float.Parse (Regex.Match (block, @"\b" + name + "=([^,\\s]*)").Groups[1].Value, CultureInfo.InvariantCulture);

	/// <summary>
	/// Counts only exact whole-line matches.
	/// </summary>
	static int Count (string log, string line) => log.Split ('\n').Count (l => l == line);

	/// <summary>
	/// Keeps blocks whose first line is exactly root, that is listings from a bare show, not "root:
	/// active=..." blocks from a named show.
	/// </summary>
	static string[] Trees (string[] shows, string root) => shows.Where (s => s.StartsWith (root + "\n")).ToArray ();

	[Fact]
	public void MenuShowsAfterTheLoadingPanel ()
	{
		// The seven active flags: panel up and menu hidden at 14.9 s, panel still up 1.36 s later,
		// gone 0.02 s after that with the menu up, level select hidden, Fade active.
		var (shows, log) = Play (Do ("wait 14.9", "show LoadingPanel", "show MenuUI", "wait 1.36", "show LoadingPanel", "wait 0.02", "show LoadingPanel", "show MenuUI", "show LevelSelect", "show Fade"));
		Assert.Equal (1, Count (log, "Interstitial ad asked for: MainMenu"));
		Assert.Equal (new[] { "True", "False", "True", "False", "True", "False", "True" }, shows.Select (s => Regex.Match (s, "active=(\\w+)").Groups[1].Value));
		// The fourth colour component of the last block, Fade, must be 1.
		Assert.Equal (1f, Numbers (shows[^1], "color")[3]);
	}

	[Fact]
	public void LevelSelectUnlocksStoredLevels ()
	{
		// The first group reaches level 2 and quits to the menu; the second opens level select and
		// reads its buttons; the third clicks Level3, goes back, then opens Level2.
		var (shows, _) = Play (ToLevel1, Do ("send Gameplay GoToNextLevel", "wait 8.3", "click Continue", "click PauseBtn", "click Quit", "wait 1.3", "show Menu"),
			Do ("wait 17", "click Play", "wait 1.3", "show Level1", "show Level2", "show Lock2", "show Level3", "show Label3", "show Label9"),
			Do ("click Level3", "wait 1.3", "show Menu", "click Back", "wait 1.3", "show MenuUI", "show LevelSelect", "click Play", "wait 1.3", "click Level2", "wait 1.3", "show Loading"));
		Assert.Contains ("Menu: active=True", shows[0]);
		// Blocks 1 to 6 are Level1, Level2, Lock2, Level3, Label3 and Label9.
		Assert.Contains ("interactable=True", shows[1]);
		Assert.Contains ("interactable=True", shows[2]);
		Assert.Contains ("active=False", shows[3]);
		Assert.Contains ("interactable=False", shows[4]);
		Assert.Contains ("color=RGBA(0.500, 0.500, 0.500, 1.000)", shows[5]);
		Assert.Contains ("color=RGBA(1.000, 1.000, 1.000, 1.000)", shows[6]);
		// Clicking Level3, which is not interactable, leaves the menu up.
		Assert.Contains ("Menu: active=True", shows[7]);
		Assert.Contains ("MenuUI: active=True", shows[8]);
		Assert.Contains ("LevelSelect: active=False", shows[9]);
		Assert.Contains ("text=\"Level 2\"", shows[10]);
	}

	[Fact]
	public void RateUsAndMoreAppsOpenTheStore ()
	{
		var (_, log) = Play (Do ("wait 17", "click RateUs", "click MoreApps"));
		// The trailing newline makes the logged address end exactly there.
		Assert.Contains ("OpenURL: market://details?id=com.example.escapegame\n", log);
		Assert.Contains ("OpenURL: https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en\n", log);
	}

	[Fact]
	public void SplashFillsTheScreenWithOneGlobal ()
	{
		var (shows, _) = Play (Do ("wait 0.1", "show Menu", "show"));
		// The splash inset must start at the origin and span 1280 by 720.
		Assert.Contains ("pixelInset=(x:0.00, y:0.00, width:1280.00, height:720.00)", shows[0]);
		// Exactly one block of the bare show equals the single line Global(Clone).
		Assert.Single (shows, "Global(Clone)");
	}

	[Fact]
	public void LevelStartsWithWelcomeThenTypedInstructions ()
	{
		// Blocks: loading text, Welcome at 4.9 s, Fade, Welcome again, Welcome 0.7 s later,
		// Instructions, the text after 16 s, then the tree after Continue.
		var (shows, _) = Play (ToLevel1, Do ("show Loading", "wait 4.9", "show Welcome", "wait 0.7", "show Fade", "show Welcome", "wait 0.7", "show Welcome"),
			Do ("show Instructions", "wait 16", "show InstructionsText", "click Continue", "wait 0.1", "show"));
		Assert.Contains ("text=\"Level 1\"", shows[0]);
		Assert.Contains ("active=True", shows[1]);
		// Alpha strictly between 0.1 and 0.9 catches the fade partway.
		Assert.InRange (Numbers (shows[2], "color")[3], 0.1f, 0.9f);
		Assert.Contains ("active=True", shows[3]);
		Assert.Contains ("active=False", shows[4]);
		Assert.Contains ("active=True", shows[5]);
		// The quadrupled backslash yields a regex matching the two characters backslash and n,
		// which is how the block prints a newline; the escaped asterisk is literal.
		Assert.Matches ("text=\"\\\\n  \\* A maintenance guy .* hit the door with the wrench 2 3 times to unlock it.\"", shows[6]);
		Assert.Contains ("isPlaying=False", shows[6]);
		Assert.Equal ("Gameplay\n  PauseBtn\n  Controls\n  Minimap\n  HealthBar\n    bar", Trees (shows, "Gameplay")[0]);
	}

	[Fact]
	public void PauseStopsGameTimeAndHidesTheHud ()
	{
		// Blocks: text right after pausing, the same text 5 s later, the pause panel's
		// instructions, the paused tree, then after Resume the running tree and the text again.
		var (shows, _) = Play (ToLevel1, Do ("wait 7", "click Continue", "click PauseBtn", "show InstructionsText", "wait 5", "show InstructionsText", "show GameInstructions", "show"),
			Do ("click Resume", "wait 0.1", "show", "show InstructionsText"));
		// The third line of both paused blocks must match, so 5 s of waiting while paused changes
		// nothing there.
		Assert.Equal (shows[0].Split ('\n')[2], shows[1].Split ('\n')[2]);
		Assert.Contains ("text=\"\\n  * A maintenance guy just left a wrench", shows[2]);
		Assert.Equal ("Gameplay\n  PauseBtn\n  ResumeMenu\n    GameInstructions\n    Resume\n    Quit", Trees (shows, "Gameplay")[0]);
		Assert.Equal ("Gameplay\n  PauseBtn\n  Controls\n  Minimap\n  HealthBar\n    bar", Trees (shows, "Gameplay")[1]);
		// The text read after Resume must be longer than the one read while paused.
		Assert.True (shows.Last ().Length > shows[1].Length);
	}

	[Fact]
	public void HealthBarFollowsHitPoints ()
	{
		var (shows, _) = Play (ToLevel1, Do ("wait 7", "click Continue", "set \"FPS Player\" hitPoints 40", "wait 0.1", "show bar"));
		// The trailing comma rejects values such as 0.45.
		Assert.Contains ("fillAmount=0.4,", shows[0]);
	}

	[Fact]
	public void CameraSeeingThePlayerEndsTheGame ()
	{
		// A non-player object in the detector leaves GameOver hidden; the player then brings up
		// the GameOver panel, one video ad request, and Home returns to the menu.
		var (shows, log) = Play (ToLevel1, Do ("wait 7", "click Continue", "enter ObjectDetector Exit", "wait 0.1", "show GameOver"),
			Do ("enter ObjectDetector \"FPS Player\"", "wait 1", "show", "click Home", "wait 1.3", "show Menu"));
		Assert.Contains ("active=False", shows[0]);
		Assert.Equal ("Gameplay\n  GameOver\n    Home", Trees (shows, "Gameplay")[0]);
		Assert.Equal (1, Count (log, "Video ad asked for"));
		Assert.Contains ("Menu: active=True", shows.Last ());
	}

	[Fact]
	public void DestroyedCameraExplodesAndBreaks ()
	{
		// The explosion and broken camera must both sit at (30, 4, 0), and CCTV keeps only
		// ExplosionPoint.
		var (shows, _) = Play (ToLevel1, Do ("send Camera DestroyCamera", "wait 0.1", "show Explosion(Clone)", "show BrokenCCTV(Clone)", "show CCTV", "show"));
		Assert.Contains ("position=(30.00, 4.00, 0.00)", shows[0]);
		Assert.Contains ("position=(30.00, 4.00, 0.00)", shows[1]);
		Assert.Contains ("Animator: bools=[], enabled=False", shows[2]);
		Assert.Equal ("CCTV\n  ExplosionPoint", Trees (shows, "CCTV")[0]);
	}

	[Fact]
	public void AppleDropsAtOnceAndBeefOnTheFourthHit ()
	{
		// The apple appears at once at the given point with scale 2 and the tree goes; three
		// DropBeef calls leave no beef, the fourth spawns it 0.2 higher and removes Lion.
		var (shows, _) = Play (ToLevel1, Do ("send AppleTree DropApple 1 2 3", "send Lion DropBeef 1 2 3", "send Lion DropBeef 1 2 3", "send Lion DropBeef 1 2 3", "wait 0.1"),
			Do ("show Apple(Clone)", "show AppleTree", "show Beef(Clone)", "send Lion DropBeef 1 2 3", "wait 0.1", "show Beef(Clone)", "show Lion"));
		Assert.Contains ("position=(1.00, 2.00, 3.00) rotation=(0.00, 0.00, 0.00, 1.00) scale=(2.00, 2.00, 2.00)", shows[0]);
		// These two blocks are read after only three DropBeef calls.
		Assert.Equal (new[] { "No object AppleTree", "No object Beef(Clone)" }, shows[1..3]);
		Assert.Contains ("position=(1.00, 2.20, 3.00)", shows[3]);
		Assert.Equal ("No object Lion", shows[4]);
	}

	[Fact]
	public void WolfPlaysItsAnimationsNearThePlayer ()
	{
		// Wolf's player is switched between a non-player object, the player and CCTV, and its
		// Animator bools are read after each step.
		var (shows, _) = Play (ToLevel1, Do ("set Wolf player Exit", "set Wolf Run true", "wait 0.1", "show Wolf", "set Wolf player \"FPS Player\"", "wait 0.1", "show Wolf"),
			Do ("set Wolf Shoot true", "wait 0.1", "show Wolf", "send Wolf TakeHit", "wait 0.5", "show Wolf", "wait 0.6", "show Wolf"),
			Do ("set Wolf player CCTV", "wait 0.1", "send Wolf TakeHit", "wait 0.1", "show Wolf"));
		Assert.Contains ("bools=[]", shows[0]);
		Assert.Contains ("bools=[[Running, True], [Hitting, False]]", shows[1]);
		Assert.Contains ("bools=[[Running, False], [Hitting, True]]", shows[2]);
		// TakeHit is on 0.5 s after the hit and off again 1.1 s after it.
		Assert.Contains ("[TakeHit, True]", shows[3]);
		Assert.Contains ("[TakeHit, False]", shows[4]);
		// With CCTV as player, a hit leaves TakeHit off.
		Assert.Contains ("[Hitting, True], [TakeHit, False]", shows[5]);
	}

	[Fact]
	public void AnalyticsLogsStartAndEachEnd ()
	{
		// Setting levelEnded twice must log one start and two ends.
		var (_, log) = Play (ToLevel1, Do ("set Gameplay levelEnded true", "wait 0.1", "set Gameplay levelEnded true", "wait 0.1"));
		Assert.Equal (1, Count (log, "Analytics screen: Level1 Started"));
		Assert.Equal (2, Count (log, "Analytics screen: Level1 Ended"));
	}

	[Fact]
	public void ExitCarriesHealthToTheNextLevel ()
	{
		var (shows, _) = Play (ToLevel1, Do ("set \"FPS Player\" hitPoints 40", "enter Exit \"FPS Player\"", "wait 1.3", "show Loading", "show \"FPS Player\""));
		Assert.Contains ("text=\"Level 2\"", shows[0]);
		Assert.Contains ("hitPoints=40,", shows[1]);
	}

	[Fact]
	public void LastLevelAndPlayerTagLeadToTheMenu ()
	{
		// On level 15 the player reaching Exit returns to the menu within 1.3 s, and Heli within
		// 0.02 s.
		Assert.Contains ("Menu: active=True", Play (ToLevel (15), Do ("enter Exit \"FPS Player\"", "wait 1.3", "show Menu")).shows[0]);
		Assert.Contains ("Menu: active=True", Play (ToLevel (15), Do ("enter Exit Heli", "wait 0.02", "show Menu")).shows[0]);
	}

	[Fact]
	public void SoldierTriggerGoesAtFullHealthInItsLevels ()
	{
		// Blocks: trigger on level 2, on level 3 after exiting at 50 hit points, gone at 100, the
		// level 6 loading text after three skips, trigger there, gone again at 100.
		var (shows, _) = Play (ToLevel (2), Do ("wait 0.1", "show SoldierTrigger", "set \"FPS Player\" hitPoints 50", "enter Exit \"FPS Player\"", "wait 1.3", "show SoldierTrigger"),
			Do ("set \"FPS Player\" hitPoints 100", "wait 0.1", "show SoldierTrigger"),
			Do ("send Gameplay GoToNextLevel", "wait 1.3", "send Gameplay GoToNextLevel", "wait 1.3", "send Gameplay GoToNextLevel", "wait 1.3", "show Loading", "show SoldierTrigger"),
			Do ("set \"FPS Player\" hitPoints 100", "wait 0.1", "show SoldierTrigger"));
		// Only each block's first line is compared.
		Assert.Equal (new[] { "SoldierTrigger: active=True", "SoldierTrigger: active=True", "No object SoldierTrigger" }, shows[0..3].Select (s => s.Split ('\n')[0]));
		Assert.Contains ("text=\"Level 6\"", shows[3]);
		Assert.Equal (new[] { "SoldierTrigger: active=True", "No object SoldierTrigger" }, shows[4..].Select (s => s.Split ('\n')[0]));
	}

	[Fact]
	public void LockPanelHidesThePlayerUntilTheLockOpens ()
	{
		// On level 4 a pause and resume precedes each read; the player, Controls and Minimap stay
		// hidden until LockHasOpened.
		var (shows, log) = Play (ToLevel (4), Do ("wait 7", "click Continue", "send Gameplay InstantiatePanelLock", "click PauseBtn", "click Resume", "wait 0.1"),
			Do ("show \"FPS Player\"", "show Controls", "show Minimap", "set Gameplay LockHasOpened true", "wait 0.1", "click PauseBtn", "click Resume", "wait 0.1", "show \"FPS Player\"", "show Controls", "show Minimap"),
			Do ("show SoldierTrigger", "show LHPanelLockMedium", "set Gameplay MissionCompleted true", "wait 0.1", "show HealthBar"));
		Assert.Equal (new[] { "FPS Player: active=False", "Controls: active=False", "Minimap: active=False", "FPS Player: active=True", "Controls: active=True", "Minimap: active=True" },
			shows[..6].Select (s => s.Split ('\n')[0]));
		Assert.Equal (new[] { "No object SoldierTrigger", "LHPanelLockMedium: active=False", "HealthBar: active=False" }, shows[6..].Select (s => s.Split ('\n')[0]));
		// The log must contain no exception text.
		Assert.DoesNotContain ("Exception", log);
	}

	[Fact]
	public void HelicopterFliesOnTheSticksAndKeys ()
	{
		// Groups: climb on Y, with control enabled only by 0.6 s; strafe on J and G; pitch on the
		// right stick's vertical axis; yaw on its horizontal axis, then descend on H.
		var (shows, _) = Play (ToLevel (15), Do ("wait 1", "show Heli", "hold Y", "wait 0.3", "show Heli", "wait 0.3", "show Heli", "release Y"),
			Do ("hold J", "wait 1", "release J", "show Heli", "show helibody", "hold G", "wait 2", "release G", "show Heli", "show helibody"),
			Do ("stick right Vertical 1", "wait 1", "stick right Vertical -1", "show Heli", "show helibody", "wait 2", "show Heli", "show helibody", "stick right Vertical 0"),
			Do ("stick right Horizontal 1", "wait 1", "stick right Horizontal 0", "show Heli", "wait 1", "show Heli", "hold H", "wait 1.5", "show Heli"));
		Assert.Contains ("position=(0.00, 2.00, 20.00)", shows[0]);
		Assert.Contains ("centerOfMass=(0.00, -0.50, 0.00)", shows[0]);
		Assert.Equal (new[] { "False", "False", "True" }, shows[..3].Select (s => Regex.Match (s, "enable_control=(\\w+)").Groups[1].Value));
		Assert.True (Numbers (shows[1], "position")[1] > 2);
		Assert.True (Numbers (shows[3], "velocity")[0] > 0 && Numbers (shows[4], "rotation")[2] < 0, "strafe right banks right");
		Assert.True (Numbers (shows[5], "velocity")[0] < 0 && Numbers (shows[6], "rotation")[2] > 0, "strafe left banks left");
		// Blocks 7 and 8 are read right after the stick flips to -1, so they still reflect the
		// forward push; blocks 9 and 10 come 2 s later.
		Assert.True (Numbers (shows[7], "velocity")[2] > 0 && Numbers (shows[8], "rotation")[0] > 0, "forward pitches down");
		Assert.True (Numbers (shows[9], "velocity")[2] < 0 && Numbers (shows[10], "rotation")[0] < 0, "back pitches up");
		// After 1 s of full yaw the y rotation lies in 0.15 to 0.25, and 1 s after release it must
		// have grown by more than 0.05.
		Assert.InRange (Numbers (shows[11], "rotation")[1], 0.15f, 0.25f);
		Assert.True (Numbers (shows[12], "rotation")[1] > Numbers (shows[11], "rotation")[1] + 0.05f, "yaw eases out");
		Assert.True (Numbers (shows[13], "velocity")[1] < 0, "descends");
	}

	[Fact]
	public void HelicopterCeilingAndEngineForce ()
	{
		var (shows, _) = Play (ToLevel (15), Do ("hold Y", "wait 20", "show Heli", "send Heli EngineSlowDown 5", "show Heli", "release Y", "wait 10", "show Heli"),
			Do ("hold H", "wait 3", "show Heli", "send Heli EngineSlowDown 5", "show Heli"));
		Assert.InRange (Numbers (shows[0], "position")[1], 125f, 137f);
		// One EngineSlowDown 5 call drops force from 10 to 9.
		Assert.Equal (new[] { 10f, 9f }, shows[..2].Select (s => Number (s, "curEngineForce")));
		Assert.InRange (Numbers (shows[2], "position")[1], 129.4f, 130f);
		// After 3 s on H force lies in 5 to 5.5, and EngineSlowDown 5 then leaves it unchanged.
		Assert.InRange (Number (shows[3], "curEngineForce"), 5f, 5.5f);
		Assert.Equal (Number (shows[3], "curEngineForce"), Number (shows[4], "curEngineForce"));
	}

	[Fact]
	public void HelicopterCrashes ()
	{
		// A 2 s descent after a 1 s climb, then hitting Ground, kills the helicopter and spawns
		// fire.
		var fall = Play (ToLevel (15), Do ("hold Y", "wait 1", "release Y", "hold H", "wait 2", "collide Heli Ground", "wait 0.1", "show Heli", "show FireOnImpact(Clone)")).shows;
		Assert.Contains ("dead=True", fall[0]);
		Assert.Contains ("FireOnImpact(Clone): active=True", fall[1]);
		// After only 0.6 s of climb, landing makes it kinematic but alive; LOC shows a boundary
		// mark gone by 1.1 s; pointCol drops force to 0; Rock then kills it.
		var soft = Play (ToLevel (15), Do ("hold Y", "wait 0.6", "release Y", "wait 2", "collide Heli Ground", "wait 0.1", "show Heli", "collide Heli LOC", "wait 0.5", "show BoundaryMark(Clone)"),
			Do ("wait 0.6", "show BoundaryMark(Clone)", "enter Heli pointCol", "hold H", "wait 3", "show Heli", "collide Heli Rock", "wait 0.1", "show Heli", "show FireOnImpact(Clone)")).shows;
		Assert.Contains ("isKinematic=True", soft[0]);
		Assert.Contains ("dead=False", soft[0]);
		Assert.Equal (new[] { "BoundaryMark(Clone): active=True", "No object BoundaryMark(Clone)" }, soft[1..3].Select (s => s.Split ('\n')[0]));
		Assert.Equal (0, Number (soft[3], "curEngineForce"));
		Assert.Contains ("dead=True", soft[4]);
		Assert.Contains ("FireOnImpact(Clone): active=True", soft[5]);
		// Entering Rock kills it between 0.2 and 0.4 s later.
		var rock = Play (ToLevel (15), Do ("enter Heli Rock", "wait 0.2", "show Heli", "wait 0.2", "show Heli", "show Fire(Clone)")).shows;
		Assert.Equal (new[] { "False", "True" }, rock[..2].Select (s => Regex.Match (s, "dead=(\\w+)").Groups[1].Value));
		Assert.Contains ("Fire(Clone): active=True", rock[2]);
		// Water kills it within 0.4 s with a splash but no fire.
		var water = Play (ToLevel (15), Do ("enter Heli \"Nighttime Water\"", "wait 0.4", "show Heli", "show Splash(Clone)", "show Fire(Clone)")).shows;
		Assert.Contains ("dead=True", water[0]);
		Assert.Contains ("Splash(Clone): active=True", water[1]);
		Assert.Equal ("No object Fire(Clone)", water[2]);
	}
}
