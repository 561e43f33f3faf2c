/*
 * Scene tests for the game's visual effect scripts. Each builds GameObjects through the SceneTest
 * helpers and sets the fields a scene would. It then runs frames, some with a given frame time,
 * and checks what the effect left behind: transforms, widget alpha, material offsets and scales,
 * or particle positions. Expected values are worked out from the numbers each test sets.
 */
using UnityEngine;
using Xunit;

public class EffectTests : SceneTest
{
	[Fact]
	public void CinematicBarsStartRewoundShowAndHide()
	{
		var cinematic = Add<CinematicManager>("Cinematic");
		TweenRelativeSize Bar(string name)
		{
			var bar = Add<TweenRelativeSize>(name);
			bar.gameObject.AddComponent<UIStretch>();
			bar.to = new Vector2(1, 0.2f);
			return bar;
		}
		TweenAlpha Fade(Component bar)
		{
			bar.gameObject.AddComponent<UIWidget>();
			var fade = bar.gameObject.AddComponent<TweenAlpha>();
			fade.from = 0;
			return fade;
		}
		cinematic.Top = Bar("Top");
		cinematic.AlphaTweenTop = Fade(cinematic.Top);
		cinematic.Bottom = Bar("Bottom");
		cinematic.AlphaTweenBottom = Fade(cinematic.Bottom);
		// After one frame both bars must already be rewound to zero size and zero alpha. UIStretch
		// starts at (1, 1) and a UIWidget at alpha 1, so the rewind comes from the cinematic code.
		Frames(1);
		foreach (var bar in new[] { cinematic.Top, cinematic.Bottom })
		{
			Assert.Equal(Vector2.zero, bar.GetComponent<UIStretch>().relativeSize);
			Assert.Equal(0, bar.GetComponent<UIWidget>().alpha);
		}

		cinematic.Show();
		// Eleven frames after Show, the bars stand at their end values: the bars' to size (1, 0.2)
		// and full alpha.
		Frames(11);
		Assert.Equal(new Vector2(1, 0.2f), cinematic.Bottom.GetComponent<UIStretch>().relativeSize);
		Assert.Equal(1, cinematic.Top.GetComponent<UIWidget>().alpha);

		cinematic.Hide();
		// Five frames into the hide, the top bar's height must lie between 0.05 and 0.15, so it is
		// under way from 0.2 but not done. Six more frames must finish it at zero size and zero
		// alpha.
		Frames(5);
		Assert.InRange(cinematic.Top.GetComponent<UIStretch>().relativeSize.y, 0.05f, 0.15f);
		Frames(6);
		Assert.Equal(Vector2.zero, cinematic.Top.GetComponent<UIStretch>().relativeSize);
		Assert.Equal(0, cinematic.Bottom.GetComponent<UIWidget>().alpha);
	}

	[Fact]
	public void FingerRingStartsAfterTheDelayLoopsAndStopsAtTheEndOfACycle()
	{
		var ring = Add<FingerRingHit>("Ring");
		var sprite = ring.gameObject.AddComponent<UISprite>();
		ring.MinScale = 10;
		ring.MaxScale = 100;
		ring.Delay = 0.5f;
		// Before any key the ring holds its minimum scale of 10.
		Frames(1, 0.25f);
		Assert.Equal(Vector3.one * 10, ring.transform.localScale);

		// S starts the ring. It still holds 10 through three 0.25 s frames, inside the 0.5 s
		// delay, and the fourth frame shows it moving.
		Input.KeysDown.Add(KeyCode.S);
		Frames(3, 0.25f);
		Assert.Equal(Vector3.one * 10, ring.transform.localScale);
		// 24.0625 is 10 + (100 − 10) × 0.15625, where 0.15625 = 0.25² × (3 − 2 × 0.25) is the
		// smooth step the stub's EaseInOut gives a quarter of the way in.
		Frames(1, 0.25f);
		// A quarter through the cycle both ease-in-out curves stand at 0.15625.
		Assert.Equal(Vector3.one * 24.0625f, ring.transform.localScale);
		Assert.Equal(0.15625f, sprite.alpha);
		// After four more 0.25 s frames the ring is back at the same value, which shows the cycle
		// loops.
		Frames(4, 0.25f);
		Assert.Equal(Vector3.one * 24.0625f, ring.transform.localScale);

		// D asks the ring to stop, but it runs on past 90 toward the top of the cycle. Only at the
		// cycle's end does it rest at scale 10 with alpha 0, and it stays there for the following
		// frames.
		Input.KeysDown.Add(KeyCode.D);
		Frames(1, 0.25f);
		Frames(1, 0.3f);
		Assert.True(ring.transform.localScale.x > 90);
		Frames(1, 0.3f);
		Assert.Equal(Vector3.one * 10, ring.transform.localScale);
		Assert.Equal(0, sprite.alpha);
		Frames(3, 0.25f);
		Assert.Equal(Vector3.one * 10, ring.transform.localScale);
	}

	[Fact]
	public void GalaxyGetsTheShaderOfThisPlatformsSpeed()
	{
		var galaxy = Add<Renderer>("Galaxy");
		galaxy.material = new Material(Shader.Find("Default"));
		Add<GalaxyManager>().Galaxy = galaxy;
		// The default platform is not a slow device, and the test checks the shader name the
		// manager picked for that case.
		Frames(1);
		Assert.False(Multiplatform.Current.IsSlowDevice);
		Assert.Equal("Rejected/Galaxy", galaxy.material.shader.name);
	}

	[Theory]
	[InlineData(GameMode.TimeAttack, "clock")]
	[InlineData(GameMode.Adventure, "map")]
	public void ModeSpriteShowsTheCurrentMode(GameMode mode, string expected)
	{
		Add<SettingsManager>().CurrentGameMode = mode;
		var sprite = Add<UISprite>("Mode");
		sprite.transform.localPosition = new Vector3(1.4f, 2.6f, 0);
		var modeSprite = sprite.gameObject.AddComponent<GameModeSprite>();
		modeSprite.AdventureSprite = "map";
		modeSprite.TimeAttackSprite = "clock";
		Frames(1);
		Assert.Equal(expected, sprite.spriteName);
		// The sprite snaps from (1.4, 2.6) to (1, 3), the rounding UISprite.MakePixelPerfect does.
		Assert.Equal(new Vector3(1, 3, 0), sprite.transform.localPosition);
	}

	[Fact]
	public void SpeedStripesTurnScaleInScrollWrapAndHide()
	{
		var stripes = Add<GoFasterStripes>("Stripes");
		var stripe = Add<SSESprite>("Stripe", stripes);
		var renderer = stripe.gameObject.AddComponent<Renderer>();
		Frames(1);
		Assert.False(renderer.enabled);

		stripe.transform.localPosition = new Vector3(0, -2700, 0);
		// Show turns the group so its x axis points along the normalized direction: (0, 3, 0)
		// gives (0, 1, 0). It also switches the stripe's renderer on at once, before any frame.
		stripes.Show(new Vector3(0, 3, 0), 1000);
		Assert.True(renderer.enabled);
		Near(new Vector3(0, 1, 0), stripes.transform.localRotation * Vector3.right);
		Frames(5);
		Assert.Equal(Vector3.one, stripe.transform.localScale);
		Near(new Vector3(0, 2400, 0), stripe.transform.localPosition);

		stripes.Hide();
		// After Hide, the stripe ends at zero scale with its renderer off.
		Frames(3);
		Assert.False(renderer.enabled);
		Assert.Equal(Vector3.zero, stripe.transform.localScale);
	}

	[Fact]
	public void CloudsDriftAndFollowTheCameraDirection()
	{
		var camera = Add<Camera>("Camera");
		var clouds = Add<MoveClouds>("Clouds");
		clouds.CloudsMaterial = new Material(Shader.Find("Clouds"));
		clouds.Speed = 2;
		clouds.HorizontalMovement = 1;
		Frames(1);
		// With the camera still, each frame adds 0.2 to the x offset. The frame in which the
		// camera moves adds 0.32 in x and 0.16 in y, so the camera's move supplies 0.12 and 0.16
		// once. The next frame adds only the 0.2 drift again.
		Near(new Vector2(0.2f, 0), clouds.CloudsMaterial.GetTextureOffset("_MainTex"));
		camera.transform.position = new Vector3(30, 40, 0);
		Frames(1);
		Near(new Vector2(0.52f, 0.16f), clouds.CloudsMaterial.GetTextureOffset("_MainTex"));
		Frames(1);
		Near(new Vector2(0.72f, 0.16f), clouds.CloudsMaterial.GetTextureOffset("_MainTex"));
	}

	[Fact]
	public void GalaxyBackgroundFitsTheScreenAndRefitsOnRotation()
	{
		Add<Camera>("Camera");
		Application.isMobilePlatform = true;
		var stars = Add<ParticleSystem>("Stars");
		var box = stars.shape;
		box.box = new Vector3(10, 10, 1);
		var emission = stars.emission;
		emission.rate = new ParticleSystem.MinMaxCurve { constant = 50 };
		var galaxy = Add<Renderer>("Galaxy");
		galaxy.material = new Material(Shader.Find("Galaxy"));
		galaxy.material.SetTextureScale("_MainTex", new Vector2(2, 1));
		galaxy.material.SetTextureScale("_DetailTex", new Vector2(4, 1));
		galaxy.transform.localScale = new Vector3(10, 10, 1);
		var move = galaxy.gameObject.AddComponent<MoveGalaxy>();
		EngineHost.Deserialize(move, "BaseSpeed", 1f);
		EngineHost.Deserialize(move, "BaseHorizontalMovement", 1f);
		EngineHost.Deserialize(move, "_starParticleSystems", new[] { stars });
		Frames(1);
		// Each landscape value is the start value times 16/9: 10 → 17.778, 50 → 88.889, 2 → 3.556,
		// 4 → 7.111.
		Assert.Equal(17.778f, galaxy.transform.localScale.x, 3);
		Assert.Equal(88.889f, stars.emission.rate.constant, 3);
		Assert.Equal(3.556f, galaxy.material.GetTextureScale("_MainTex").x, 3);
		Assert.Equal(7.111f, galaxy.material.GetTextureScale("_DetailTex").x, 3);
		Near(new Vector2(0.1f, 0), galaxy.material.GetTextureOffset("_MainTex"));

		Screen.orientation = ScreenOrientation.Portrait;
		Frames(1);
		// After the turn to portrait, the values are the original start values times 9/16 (10 →
		// 5.625, 50 → 28.125, 2 → 1.125), not the landscape results scaled again.
		Assert.Equal(5.625f, galaxy.transform.localScale.x, 3);
		Assert.Equal(28.125f, stars.emission.rate.constant, 3);
		Assert.Equal(1.125f, galaxy.material.GetTextureScale("_MainTex").x, 3);
	}

	[Fact]
	public void ParallaxParticlesMoveAlongTheVelocityDirection()
	{
		var system = Add<ParticleSystem>("Particles");
		system.SetParticles(new[] { new ParticleSystem.Particle(), new ParticleSystem.Particle { position = Vector3.one } }, 2);
		var parallax = system.gameObject.AddComponent<ParalaxParticles>();
		parallax.SetVelocity(new Vector3(0, 10, 0));
		Frames(1, 0.5f);
		var particles = new ParticleSystem.Particle[2];
		Assert.Equal(2, system.GetParticles(particles));
		// Both particles move by the same (0, 1, 0), the unit direction of the velocity (0, 10,
		// 0). The particle at the origin ends at (0, 1, 0), the one at (1, 1, 1) at (1, 2, 1).
		Near(new Vector3(0, 1, 0), particles[0].position);
		Near(new Vector3(1, 2, 1), particles[1].position);
	}

	[Fact]
	public void ParallaxCameraFollowsAFractionOfTheTargetAndItsZoom()
	{
		var target = Add<Camera>("Target");
		target.transform.position = new Vector3(0, 0, -10);
		target.orthographicSize = 10;
		var parallax = Add<Parallax2D>("Parallax");
		parallax.transform.position = new Vector3(0, 0, 5);
		parallax.gameObject.AddComponent<Camera>();
		parallax.Target = target;
		parallax.ZoomScale = 0.5f;
		parallax.OrthographicOffset = 0;
		Frames(1);
		target.transform.position = new Vector3(10, 20, -10);
		target.orthographicSize = 14;
		Frames(1);
		// The parallax camera moves 0.6 of the target's (10, 20) move and keeps its own z of 5.
		Near(new Vector3(6, 12, 5), parallax.transform.position);
		Assert.Equal(12, parallax.GetComponent<Camera>().orthographicSize, 3);
	}

	[Fact]
	public void ParallaxElementFollowsAFractionOfTheTarget()
	{
		var target = new GameObject("Target").transform;
		target.position = new Vector3(0, 0, -10);
		var element = Add<ParallaxElement>("Element");
		element.transform.position = new Vector3(0, 0, 5);
		element.Target = target;
		element.ParallaxScale = new Vector2(0.5f, 0.25f);
		Frames(1);
		target.position = new Vector3(10, 20, -10);
		Frames(1);
		// The element moves by the target's (10, 20) move times the scale (0.5, 0.25), giving (5,
		// 5), and keeps z at 5.
		Near(new Vector3(5, 5, 5), element.transform.position);
	}

	[Fact]
	public void WidgetAlphaForcesTheAlphaOrItsOverride()
	{
		var widget = Add<UIWidget>("Widget");
		var forced = widget.gameObject.AddComponent<WidgetAlpha>();
		forced.widget = widget;
		forced.alpha = 0.3f;
		forced.overrideAlpha = 0.8f;
		Frames(1);
		Assert.Equal(0.3f, widget.alpha);
		// With the flag set, the override value 0.8 is forced in place of the plain alpha 0.3.
		forced.overrride = true;
		Frames(1);
		Assert.Equal(0.8f, widget.alpha);
	}
}
