/*
 * Checks where the level map's draggable panel ends up once FocusOnLastLevel runs, and that the
 * level generator builds a walled galaxy with spread-out planets. FocusMap sets the game mode and
 * the last played and last unlocked levels, places a button for each of three levels, adds the
 * panel and steps frames; each test first marks levels as unlocked, completed, previous or parent.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
	private readonly Level _parent = new Level { HasBeenUnlocked = true, HasBeenCompleted = true };
	private readonly Level _first = new Level { HasBeenUnlocked = true, HasBeenCompleted = true };
	private readonly Level _second = new Level { HasBeenUnlocked = true };

	/// <summary>The map holds a button for each level, ten units apart; returns the panel after a second.</summary>
	private UIDraggablePanel FocusMap(GameMode mode, Level lastPlayed, Level lastUnlocked, int framesToWatch = 10)
	{
		Add<SettingsManager>().CurrentGameMode = mode;
		var levels = Add<LevelSelectManager>();
		levels.LastPlayedAdventureLevel = levels.LastPlayedTimeAttackLevel = lastPlayed;
		levels.LastUnlockedLevel = lastUnlocked;
		var map = new[] { _parent, _first, _second };
		for (int i = 0; i < map.Length; i++)
		{
			var button = Add<UILevelButton>("Level" + i);
			button.Level = map[i];
			// Buttons sit at x = 0, 10 and 20, so focusing a level moves the panel to minus that
			// x, such as -20 for the second level.
			button.transform.position = new Vector3(10 * i, 0, 0);
		}
		var panel = Add<UIDraggablePanel>("Map");
		panel.gameObject.AddComponent<FocusOnLastLevel>();
		Frames(framesToWatch);
		return panel;
	}

	[Fact]
	public void MapSlidesFromThePreviousLevelToTheNewlyUnlockedOne()
	{
		_second.Previous = _first;
		var panel = FocusMap(GameMode.Adventure, _first, _second, 1);
		// After one 0.1 s frame the panel is still within a unit of the first level's -10; nine
		// more frames finish the slide to -20.
		Assert.InRange(panel.transform.localPosition.x, -11, -10);
		Frames(9);
		Near(new Vector3(-20, 0, 0), panel.transform.localPosition);
	}

	[Fact]
	public void FirstVisitSlidesFromTheParentWithoutAPreviousLevel()
	{
		_first.HasBeenCompleted = false;
		_first.Parent = _parent;
		Near(new Vector3(-10, 0, 0), FocusMap(GameMode.Adventure, null, _second).transform.localPosition);
	}

	[Fact]
	public void NothingToSlideFromLeavesTheMapStill()
	{
		_first.HasBeenCompleted = false;
		Near(Vector3.zero, FocusMap(GameMode.Adventure, null, _second).transform.localPosition);
	}

	[Theory]
	[InlineData(GameMode.Adventure)]
	[InlineData(GameMode.TimeAttack)]
	public void WithNothingNewTheMapShowsTheLastPlayedLevel(GameMode mode)
	{
		_second.HasBeenUnlocked = false;
		// Both last-played fields hold the first level, so either mode lands on its -10.
		Near(new Vector3(-10, 0, 0), FocusMap(mode, _first, _second).transform.localPosition);
	}

	[Fact]
	public void LevelGetsARockRingAndSeparatePlanets()
	{
		var level = Scenes.LevelGenerator(new Rect(0, 0, 28, 30), 10);
		Frames(30);

		Assert.Equal(new Vector3(14, 15, 0), level.GalaxyBoundery.center);
		Assert.Equal(new Vector3(28, 30, 1), level.GalaxyBoundery.size);
		var rocks = GameObject.FindObjectsOfType(typeof(SphereCollider)).Where(r => r.name == "Rock(Clone)").Select(r => ((Component)r).transform.position).ToList();
		// 58 fits 15 rocks on each 30-unit side and 14 on each 28-unit side, every one exactly on
		// a boundary edge.
		Assert.Equal(58, rocks.Count);
		Assert.All(rocks, r => Assert.True(r.x == 0 || r.x == 28 || r.y == 0 || r.y == 30, "off the ring: " + r));
		Assert.Equal(15, rocks.Count(r => r.x == 0));

		var planets = GameObject.FindObjectsOfType(typeof(Atmosphere)).Cast<Atmosphere>().ToList();
		Assert.Equal(10, planets.Count);
		Assert.Equal(10, planets.Select(p => p.transform.parent.name).Distinct().Count());
		foreach (var planet in planets)
		{
			var p = planet.transform.position;
			// Planets keep 4 units from every edge and from each other, and each has its own
			// parent object.
			Assert.InRange(p.x, 4, 24);
			Assert.InRange(p.y, 4, 26);
			Assert.All(planets.Where(other => other != planet), other => Assert.True(Vector3.Distance(p, other.transform.position) >= 4, p + " " + other.transform.position));
		}
	}
}
