/*
 * Sets up a time-attack scene in code, drives it frame by frame with EngineHost.Step and prints
 * what the scripts produced. The run goes: countdown, a mouse drag of the IK chain's head, ten
 * seconds of play, FinishLevel and the results screen, then stat, achievement and leaderboard
 * calls whose effect is read back from SteamUserStats.
 */
using System;
using System.Linq;
using Steamworks;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part for one time-attack level. It builds the scene in code, steps
/// frames and prints what the game's scripts made of it.
/// </summary>
public static class Program
{
	public static void Main()
	{
		EngineHost.NewScene("first_steps");
		var camera = Scenes.Add<Camera>("Main Camera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.orthographicSize = 54;
		Scenes.Add<SteamManager>("SteamManager");
		Scenes.Add<AchievementManager>("AchievementManager");
		Scenes.Add<SettingsManager>("SettingsManager").CurrentGameMode = GameMode.TimeAttack;
		Scenes.Add<ScoreManager>("ScoreManager").DiamondsFoundInLevel = 12;
		Scenes.LevelGenerator(new Rect(-40, -30, 80, 60), 5);

		var galaxy = Scenes.Add<Renderer>("Galaxy");
		galaxy.material = new Material(Shader.Find("Default"));
		galaxy.material.SetTextureScale("_MainTex", Vector2.one);
		galaxy.transform.localScale = new Vector3(100, 100, 1);
		galaxy.gameObject.AddComponent<GalaxyManager>().Galaxy = galaxy;
		var moveGalaxy = galaxy.gameObject.AddComponent<MoveGalaxy>();
		EngineHost.Deserialize(moveGalaxy, "BaseSpeed", 0.1f);
		EngineHost.Deserialize(moveGalaxy, "BaseHorizontalMovement", 1f);
		EngineHost.Deserialize(moveGalaxy, "_starParticleSystems", new ParticleSystem[0]);

		var chain = new IKMember[3];
		for (int i = 0; i < chain.Length; i++)
		{
			chain[i] = Scenes.Add<IKMember>("Chain" + i);
			chain[i].transform.position = new Vector3(i * 20, 0, 0);
		}
		for (int i = 0; i < chain.Length; i++)
		{
			// Each member's nnb holds the members one index away: Chain0 gets Chain1, Chain1 gets
			// Chain0 and Chain2, and Chain2 gets Chain1.
			chain[i].nnb = chain.Where((m, j) => Math.Abs(i - j) == 1).ToArray();
		}
		chain[0].gameObject.AddComponent<DraggableIKMember>().GetComponent<BoxCollider>().size = new Vector3(4, 4, 4);

		var level = new Scenes.TimeAttack();

		// 35 frames of 0.1 s are 3.5 s of game time, more than the countdown's three one-second
		// waits, so the clock has started before these lines print.
		EngineHost.Step(0.1f, 35);
		Console.WriteLine("Rocks made: " + GameObject.FindObjectsOfType(typeof(SphereCollider)).Count(c => c.name.StartsWith("Rock")));
		Console.WriteLine("Planets made: " + string.Join(", ", GameObject.FindObjectsOfType(typeof(Atmosphere)).Select(a => ((Atmosphere)a).transform.parent.name + " at " + ((Atmosphere)a).transform.position)));
		Console.WriteLine("Galaxy shader: " + galaxy.material.shader.name + ", scale " + galaxy.transform.localScale);
		Console.WriteLine("Countdown done, clock shows " + level.View.ScoreLabel.text + ", best " + level.View.BestScoreLabel.text);

		// The player drags the chain's head from the screen centre to the upper right.
		Input.mousePosition = new Vector3(960, 540, 0);
		// With orthographicSize 54 over a 1080-pixel screen, one pixel is 0.1 units, so the press
		// at the centre aims at (0, 0) inside Chain0's 4-unit box, and the 300-pixel move each way
		// is (30, 30) in the world.
		Input.ButtonsDown.Add(0);
		EngineHost.Step(0.1f);
		Input.mousePosition = new Vector3(1260, 840, 0);
		EngineHost.Step(0.1f);
		Input.ButtonsUp.Add(0);
		EngineHost.Step(0.1f);
		Console.WriteLine("Chain after the drag: " + string.Join(" ", chain.Select(m => m.transform.position)));

		EngineHost.Step(0.1f, 100);
		Console.WriteLine("Clock after 10 more seconds: " + level.View.ScoreLabel.text);
		// NewScene cleared PlayerPrefs, so no best time is saved and BeatsBestTime is true when
		// FinishLevel opens the results.
		level.State.FinishLevel();
		EngineHost.Step(0.1f, 100);
		Console.WriteLine("Results: score " + level.Results.Score.text + ", diamonds " + level.Results.DiamondsLabel.text + ", badge " + (level.Results.HighscoreSprite.enabled ? "shown" : "hidden"));

		// NewScene set Application.isEditor to false, so AchievementManager's Awake picked
		// SteamAchievements for these calls.
		AchievementManager.Instance.AddStat(AchievementManager.StatType.DiamondsCollected, 12);
		AchievementManager.Instance.Achievements.SetAchievementProgress(AchievementType.Pickup_Diamond_10_Times, 1);
		AchievementManager.Instance.Achievements.SubmitTime(LeaderboardId.first_steps__best_time, ScoreManager.Instance.CurrentTime);
		Console.WriteLine("Steam got stats " + string.Join(", ", SteamUserStats.Stats.Select(s => s.Key + "=" + s.Value)) +
			"; achievements " + string.Join(", ", SteamUserStats.Achievements) +
			"; scores " + string.Join(", ", SteamUserStats.Uploads.Select(u => u.Key + "=" + u.Value)) +
			"; stats stored " + SteamUserStats.StoreCount + " times");
	}
}
