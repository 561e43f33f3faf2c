/*
 * Builds scene pieces from plain GameObjects. Add makes one named object with one component,
 * optionally under a parent. LevelGenerator gives a GenerateLevel its box, a boundary collider and
 * rock and planet prefabs. TimeAttack builds both time-attack screens and links each state to its
 * view, and the running state to the finished one. The results screen is left inactive, so nothing
 * on it runs until the level is finished.
 */
using UnityEngine;

/// <summary>
/// Parts of a time-attack level's scene, made in code as the engine would load them from the scene
/// file: objects, components and their inspector values. The tests build their scenes from them too.
/// </summary>
public static class Scenes
{
	public static T Add<T>(string name, Component parent = null) where T : Component
	{
		var go = new GameObject(name);
		// The parent is set before AddComponent, so the new component already sits in its final
		// hierarchy, as EngineHost.Prefab asks of a prefab's children.
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	/// <summary>A GenerateLevel with rock and planet prefabs; each planet's Atmosphere sits on a child.</summary>
	public static GenerateLevel LevelGenerator(Rect box, int planets)
	{
		var generator = Add<GenerateLevel>("Level");
		generator.Box = box;
		generator.RockBorderSize = 2;
		generator.NumberOfPlanets = planets;
		generator.GalaxyBoundery = Add<BoxCollider>("Boundary");
		var rock = EngineHost.Prefab("Rock");
		rock.AddComponent<SphereCollider>().radius = 1;
		generator.RockPrefabs = new[] { rock };
		generator.PlanetPrefabs = EngineHost.Prefab("Planet");
		// Parented before its components are added, for the same reason; once a copy of this child
		// runs Start, its Atmosphere.Radius is 2 times that child's x scale, so 2 at scale 1.
		var atmosphere = new GameObject("Atmosphere");
		atmosphere.transform.parent = generator.PlanetPrefabs.transform;
		atmosphere.AddComponent<SphereCollider>().radius = 2;
		atmosphere.AddComponent<Atmosphere>();
		return generator;
	}

	/// <summary>The TimeAttackState with its view, and its TimeAttackFinishedState with the results view.</summary>
	public class TimeAttack
	{
		public readonly TimeAttackState State;
		public readonly TimeAttackView View;
		public readonly TimeAttackFinishedState Finished;
		public readonly TimeAttackFinishedView Results;
		public readonly GameObject DefaultButton;

		public TimeAttack()
		{
			View = Add<TimeAttackView>("TimeAttackView");
			View.ScoreLabel = Add<UILabel>("Time", View);
			View.BestScoreLabel = Add<UILabel>("BestTime", View);
			View.MoveInAnimation = Tween("MoveIn", View);
			View.PauseMoveInAnimation = Tween("PauseMoveIn", View);
			View.Count321Label = Add<UILabel>("Count", View);
			View.Count321Label.gameObject.AddComponent<TweenScale>().to = Vector3.one * 2;
			View.TimerMinutesTween = Tween("Minutes", View);
			View.TimerSecondsTween = Tween("Seconds", View);
			// State and view are linked both ways here; State.Enter and Exit use State.View to
			// open and close it.
			State = View.State = Add<TimeAttackState>("TimeAttackState");
			State.View = View;

			Results = Add<TimeAttackFinishedView>("TimeAttackFinishedView");
			Results.ShineTweens = new UITweener[] { Tween("Shine", Results) };
			Results.FinishedLabelTween = Tween("Finished", Results);
			Results.MoveInAnimation = Tween("MoveIn", Results);
			Results.HighscoreSprite = Add<UISprite>("Highscore", Results);
			Results.HighscoreSpriteAnimation = Tween("HighscorePop", Results);
			Results.MoveScoreUpAnimation = Tween("ScoreUp", Results);
			Results.MenuButtonsAnimation = Tween("MenuButtons", Results);
			Results.Score = Add<UILabel>("Score", Results);
			Results.DiamondFades = new UITweener[] { Tween("Diamond", Results) };
			Results.DiamondsLabel = Add<UILabel>("Diamonds", Results);
			Results.SocialGrid = Add<UIGrid>("Social", Results);
			Results.ShareScoreSprite = Add<UISprite>("Share", Results.SocialGrid).gameObject;
			Results.VideoButton = Add<UISprite>("Video", Results.SocialGrid).gameObject;
			Results.GameCenterButton = Add<UISprite>("GameCenter", Results).gameObject;
			Add<UISprite>("Twitter", Results.SocialGrid).transform.localPosition = new Vector3(400, 0, 0);
			Results.Counter = new AudioClip { name = "Counter" };
			Results.HighscorePing = new AudioClip { name = "HighscorePing" };
			Results.DiamondSounds = new[] { new AudioClip { name = "Diamond" } };
			Results.Woeshj = new AudioClip { name = "Woeshj" };
			Results.MainButtonParent = Add<UISprite>("MainButtons", Results).transform;
			Results.MainButtonGraphic = Add<UISprite>("MainButtonGraphic", Results.MainButtonParent).transform;
			DefaultButton = Add<UISprite>("Restart", Results.MainButtonParent).gameObject;
			// _defaultSelected is private, so it is set by reflection as a loaded scene would set
			// it; it points at the Restart button.
			EngineHost.Deserialize(Results, "_defaultSelected", DefaultButton);
			Finished = Results.State = Add<TimeAttackFinishedState>("TimeAttackFinishedState");
			Finished.View = Results;
			State.FinishedState = Finished;
			// Until TimeAttackFinishedState.Enter opens it again through GUIView.Open, EngineHost
			// runs nothing on the results objects.
			Results.gameObject.SetActive(false);
		}

		private static TweenScale Tween(string name, Component parent)
		{
			// Every tween lasts 0.5 s and scales from zero to twice the normal size.
			var tween = Add<TweenScale>(name, parent);
			tween.duration = 0.5f;
			tween.from = Vector3.zero;
			tween.to = Vector3.one * 2;
			return tween;
		}
	}
}
