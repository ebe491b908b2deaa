using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Shared layout, tween, particle and colour behaviours (A0) as host/Scenes/*.A0Layout.scene place them: in-process
// after the host's start, since what they set (positions, scales, alphas, colours, particles) is not what `show` prints.
public class A0LayoutTests
{
	static readonly StringWriter output = new StringWriter();

	static GameObject Go(string path) { return Engine.SceneObjects().First(g => GameHost.PathOf(g) == path); }
	static T Get<T>(string path) where T : Component { return Go(path).GetComponent<T>(); }
	static void Run(params string[] commands) { foreach (string c in commands) GameHost.Execute(c, output); }
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", was " + actual); }

	static void InGame(Action lobby, Action machine = null)
	{
		HostRun.BootInProcess(HostRun.NewDataDir());
		try
		{
			lobby();
			if (machine == null) return;
			Run("wait 5");
			machine();
		}
		finally
		{
			HostRun.ShutdownInProcess();
		}
	}

	// Anchors and positions: a corner anchored to the camera, an upright icon under a tilted parent, a follower of a
	// mesh, the beacon taking its tagged object, the panel clip of the screen's ratio, panels shown one by one, pages
	// snapped, scroll arrows, the dragged camera's snap, sliders; in the machine the bottom bar's anchors, the flying
	// coin's path, the saved layout's grid and panel, and the reels camera fitted between its corners.
	[Fact]
	public void AnchorsAndPositionsFollowTheirTargetsAndTheLayout()
	{
		InGame(() =>
		{
			Near(new Vector3(492, 374, 0), Go("Anchors/Corner").transform.position);
			Assert.True(Quaternion.Angle(Quaternion.identity, Go("Anchors/Tilted/Upright").transform.rotation) < 0.01f);
			Near(new Vector3(100, 50, 0), Go("Anchors/MeshLabel").transform.position);
			Near(new Vector3(0, 40, 0), Go("Anchors/Holder/A0Beckoned").transform.localPosition);
			Assert.Contains(Engine.SceneObjects(), g => GameHost.PathOf(g) == "Anchors/Padding/offset/Icon");
			Near(new Vector3(10, 20, 0), Go("Anchors/Placed").transform.position);
			Transform reset = Go("Anchors/Reset").transform;
			reset.localPosition = reset.localScale = Vector3.one;
			reset.gameObject.SetActive(false);
			reset.gameObject.SetActive(true);
			Near(new Vector3(5, 6, 0), reset.localPosition);
			Near(new Vector3(2, 2, 1), reset.localScale);
			Assert.Equal(new Vector4(0, 10, 900, 700), Get<UIPanel>("Anchors/Resolution").clipRange);
			Assert.True(Get<UIPanel>("Anchors/Panels/First").enabled && Get<UIPanel>("Anchors/Panels/Second").enabled);

			// Pages of 320 from page 2 to 6: the default page 3, the nearest page on release, the first page when dragged past it.
			Transform pages = Go("Anchors/Pages").transform;
			Assert.Equal(-960f, pages.localPosition.x, 1);
			pages.localPosition = new Vector3(-1300, 0, 0);
			Run("tap Anchors/Pages", "wait 2");
			Assert.Equal(-1280f, pages.localPosition.x, 1);
			pages.localPosition = new Vector3(500, 0, 0);
			Run("tap Anchors/Pages", "wait 2");
			Assert.Equal(-640f, pages.localPosition.x, 1);

			// The arrows: items past both edges show the left one (the right one shows from the start); a page right
			// brings the last item in, and its arrow fades out.
			var arrows = Get<DragPanelScrollArrows>("Anchors/Scroller");
			Assert.Equal("A", arrows.firstItem.name);
			Assert.Equal("C", arrows.lastItem.name);
			Assert.Equal(1f, Get<UIWidget>("Anchors/LeftArrow").alpha, 2);
			arrows.ScrollRight();
			Run("wait 2");
			Assert.Equal(-500f, Go("Anchors/Scroller").transform.localPosition.x, 1);
			Assert.Equal(0f, Get<UIWidget>("Anchors/RightArrow").alpha, 2);

			Run("tap Anchors/CameraArea", "wait 2");
			Assert.Equal(-160f, Go("Anchors/DragCamera").transform.localPosition.x, 1);

			Vector3 lag = Get<LagPosition>("Anchors/Lag").speed;
			Assert.True(lag.x >= 10f && lag.x <= 18f && lag.y >= 10f && lag.y <= 18f && lag.x + lag.y > 20f && lag.z == 10f, "lag " + lag);

			NGUITools.AddChild(Go("Anchors/Grow"));
			Run("wait 0.5");
			Assert.Equal(100f, Go("Anchors/Grow").transform.GetChild(1).localPosition.x, 1);

			Get<UILabel>("Anchors/Stretch/Text").text = "1\n2\n3";
			Run("wait 0.5");
			Assert.Equal(40f + 2 * 24f, Go("Anchors/Stretch").transform.localScale.y, 1);

			var plates = Get<UIPlateGridBase>("Anchors/Plates");
			plates.EditList(3);
			Run("wait 0.5");
			Assert.Equal(3, Go("Anchors/Plates/Grid").transform.childCount);
			plates.EditList(0);
			Run("wait 0.5");
			Assert.Equal(0, Go("Anchors/Plates/Grid").transform.childCount);

			Assert.True(Get<UISprite>("Anchors/Inverted/Fill").invert);
			Go("Anchors/Inverted").GetComponent<InvertSlider>().sliderValue = 0.25f;
			Assert.Equal(0.75f, Get<UISlider>("Anchors/Inverted").sliderValue, 3);
			var limited = Get<UISlider>("Anchors/Limited");
			limited.sliderValue = 0.5f;
			Assert.Equal(0.5f, Go("Anchors/Limited/Bar").transform.localScale.x, 3);
			limited.sliderValue = 1f;
			Assert.Equal(0.8f, Go("Anchors/Limited/Bar").transform.localScale.x, 3);
			Assert.Equal(Mathf.Abs(Mathf.Sin(Time.time)), Get<UISlider>("Anchors/Oscillating").sliderValue, 3);

			var smooth = Get<SmoothUISlider>("Anchors/Smooth");
			smooth.SetSliderValue(0.6f);
			Run("wait 0.3");
			float rising = Get<UISlider>("Anchors/Smooth").sliderValue;
			Assert.True(rising > 0.01f && rising < 0.6f, "rising " + rising);
			Run("wait 2");
			Assert.Equal(0.6f, Get<UISlider>("Anchors/Smooth").sliderValue, 3);
			smooth.SetSliderValue(0.2f);
			Assert.Equal(0.2f, Get<UISlider>("Anchors/Smooth").sliderValue, 3);

			// Leaving the lobby hides the arrows and keeps the index of the level being loaded.
			Run("tap MachineDisplayRoot_ReelsOne", "wait 0.2");
			Assert.False(Go("Anchors/LeftArrow").activeSelf || Go("Anchors/RightArrow").activeSelf);
			Assert.True(LevelManager.Instance.GetLevelIndex("ReelsOne") >= 0);
			Assert.Equal(LevelManager.Instance.GetLevelIndex("ReelsOne"), PlayerPrefs.GetInt("levelIndex", -1));
		}, () =>
		{
			Near(new Vector3(0, -384, 0), Go("Layout/Footer").transform.position);
			Near(new Vector3(-512, -284, 0), Go("Layout/Corner").transform.position);

			GameObject flying = Go("Flying");
			flying.SetActive(true);
			var tween = flying.GetComponent<TweenPosition>();
			Vector3 from = TransformPositionManager.Instance.GetPosition("Button_DoubleUp").position;
			Vector3 to = TransformPositionManager.Instance.GetPosition("CoinDestination").position;
			Near(new Vector3(from.x, from.y, 0), tween.from);
			Near(tween.from, flying.transform.localPosition);
			Near(new Vector3(to.x, to.y, 0), tween.to);

			var grid = Get<UIGrid>("Layout/Grid");
			Assert.Equal(3, grid.maxPerLine);
			Near(new Vector3(0, -100, 0), Go("Layout/Grid/D").transform.localPosition);
			Assert.Equal(new Vector4(0, -20, 900, 200), Get<UIPanel>("Layout/Clipped").clipRange);
			UISavedLayoutsManager.Instance.ToggleLayouts(UISavedLayoutType.Portrait);
			try
			{
				Run("wait 0.1");
				Assert.Equal(UIGrid.Arrangement.Vertical, grid.arrangement);
				Near(new Vector3(900, 0, 0), Go("Layout/Grid/D").transform.localPosition);
				Assert.Equal(new Vector4(0, 0, 300, 800), Get<UIPanel>("Layout/GridPanel").clipRange);
				Assert.Equal(new Vector4(0, 40, 300, 800), Get<UIPanel>("Layout/Clipped").clipRange);
				Assert.Equal(new Vector2(8, 8), Get<UIPanel>("Layout/Clipped").clipSoftness);
			}
			finally { UISavedLayoutsManager.Instance.ToggleLayouts(UISavedLayoutType.Landscape); }

			// The reels camera shows the quarter to three quarters of the source's view; CLASSIC is no portrait game.
			var reels = Get<Camera>("Layout/ReelsCamera");
			Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), reels.rect);
			Assert.Equal(0.5f, reels.orthographicSize, 3);
			Assert.False(Get<UIViewportByWidth>("Layout/ReelsCamera").sizeByWidth);
		});
	}

	// Tweens and animation: the intermittent animation plays again after its interval, glows fade to their alpha (the
	// second when its neighbour is made pixel perfect), a count-up restarts the pulse, a release becomes a tween's start,
	// the sign sways between its ends, the loop replays with its particles, the mover follows its path and goes back,
	// the timed effect is gone, the texture scrolls, and saved alphas come back on enable.
	[Fact]
	public void TweensAndAnimationsRunOverTime()
	{
		InGame(() =>
		{
			var blink = Get<Animation>("Tweens/Blink");
			blink.Stop();
			Assert.False(blink.isPlaying);
			Run("wait 2.1");
			Assert.True(blink.isPlaying);

			Assert.Equal(0.8f, Get<UIWidget>("Tweens/Glow").alpha, 3);
			Assert.Equal(0.6f, Get<UIWidget>("Tweens/SecondGlow").alpha, 3);
			Get<ButtonGlow>("Tweens/Glow").GlowOff();
			Run("wait 0.6");
			Assert.Equal(0f, Get<UIWidget>("Tweens/Glow").alpha, 3);

			var pulse = Get<TweenScale>("Tweens/Pulse");
			Assert.False(pulse.enabled);
			Get<CountUpLabel>("Tweens/Count").SetText(100);
			Run("wait 0.1");
			Assert.True(pulse.enabled);
			Assert.True(pulse.transform.localScale.x < 1.1f, "pulse " + pulse.transform.localScale);

			Run("tap Tweens/Release");
			Assert.Same(Go("Tweens/Release").transform, Get<TweenTransform>("Tweens/Mover").from);

			Transform sign = Go("Tweens/Sign").transform;
			float toLeft = 99, toRight = 99, widest = 0;
			for (int i = 0; i < 60; i++)
			{
				Engine.Step();
				toLeft = Mathf.Min(toLeft, Quaternion.Angle(sign.localRotation, Quaternion.Euler(0, 0, -10)));
				toRight = Mathf.Min(toRight, Quaternion.Angle(sign.localRotation, Quaternion.Euler(0, 0, 10)));
				widest = Mathf.Max(widest, Quaternion.Angle(sign.localRotation, Quaternion.identity));
			}
			Assert.True(toLeft < 0.1f && toRight < 0.1f && widest < 10.1f, "sway " + toLeft + " " + toRight + " " + widest);

			Assert.True(Get<ParticleSystem>("Tweens/Loop").isPlaying);
			Assert.True(Get<TweenAlpha>("Tweens/Loop").enabled);

			GameObject flyer = Go("Tweens/Flyer");
			flyer.SetActive(true);
			Run("wait 0.25");
			float x = flyer.transform.localPosition.x;
			Assert.True(x > 10f && x < 90f, "flyer at " + x);
			Run("wait 0.5");
			Assert.False(flyer.activeSelf);
			Near(Vector3.zero, flyer.transform.localPosition);

			Assert.DoesNotContain(Engine.SceneObjects(), g => GameHost.PathOf(g) == "Tweens/Burst");

			Material water = Get<MeshRenderer>("Tweens/Water").sharedMaterial;
			float offset = water.mainTextureOffset.x;
			Run("wait 1");
			Assert.Equal(offset + 0.5f, water.mainTextureOffset.x, 2);

			// Nothing in the game sends SaveAlpha its Save; sent here as a message would be.
			var scrap = Get<UITexture>("Tweens/Scratch/Scrap");
			var chest = Get<UISprite>("Tweens/Scratch/ChestSprite");
			scrap.alpha = 0.3f;
			chest.alpha = 0.7f;
			Go("Tweens/Scratch").SendMessage("Save");
			scrap.alpha = chest.alpha = 1f;
			Go("Tweens/Scratch").SetActive(false);
			Go("Tweens/Scratch").SetActive(true);
			Assert.Equal(0.3f, scrap.alpha, 3);
			Assert.Equal(0.7f, chest.alpha, 3);
		});
	}

	// Particles: cleared when their holder is disabled, pulled toward the attractor, lighting while alive, fired above
	// their height, sorted and queued for drawing, played and stopped by buttons, made from a sprite's opaque texels, and
	// coins in the store currency's mesh and gravity.
	[Fact]
	public void ParticleBehavioursPlayClearPullAndTheme()
	{
		InGame(() =>
		{
			var inner = Get<ParticleSystem>("Particles/Sparks/Inner");
			inner.Emit(3);
			Assert.Equal(3, inner.particleCount);
			Go("Particles/Sparks").SetActive(false);
			Assert.Equal(0, inner.particleCount);

			var pulled = Get<ParticleSystem>("Particles/Pulled");
			Vector3 attractor = Go("Particles/Attractor").transform.position;
			pulled.Emit(attractor + new Vector3(5, 0, 0), Vector3.zero, 1f, 10f, Color.white);
			Run("wait 0.5");
			var particles = new ParticleSystem.Particle[1];
			pulled.GetParticles(particles);
			Assert.True(particles[0].velocity.x < 0f, "velocity " + particles[0].velocity);

			var lit = Get<ParticleSystem>("Particles/Lit");
			var light = Get<Light>("Particles/Lit/Light");
			Assert.False(light.enabled);
			lit.Play();
			Engine.Step();
			Assert.True(light.enabled);
			lit.Stop();
			Engine.Step();
			Assert.False(light.enabled);

			var rocket = Get<ParticleSystem>("Particles/Rocket");
			Run("wait 0.2");
			Assert.False(rocket.isPlaying);
			rocket.transform.position = new Vector3(0, 1, 0);
			Run("wait 0.1");
			Assert.True(rocket.isPlaying);
			Assert.Null(rocket.GetComponent<ParticleFireAtHeight>());

			Assert.Equal("foreground", Get<Renderer>("Particles/Sorted").sortingLayerName);
			Assert.Equal(2, Get<Renderer>("Particles/Sorted").sortingOrder);
			Assert.Equal(2999, Get<Renderer>("Particles/Queued").sharedMaterial.renderQueue);

			pulled.Stop();
			Run("tap Particles/PlayEffect");
			Assert.True(pulled.isPlaying);
			Run("tap Particles/StopEffect");
			Assert.False(pulled.isPlaying);

			// A sprite whose atlas texture has three opaque texels of four gives three particles.
			var texture = new Texture2D(2, 2);
			texture.SetPixel(0, 0, Color.red);
			texture.SetPixel(1, 0, Color.green);
			texture.SetPixel(1, 1, Color.blue);
			Get<UIAtlas>("Particles/FromSprite/Atlas").spriteMaterial = new Material { mainTexture = texture };
			Go("Particles/FromSprite").SetActive(true);
			Engine.Step();
			Assert.Equal(3, Get<ParticleSystem>("Particles/FromSprite/Emitter").particleCount);

			var coins = Get<ParticleSystemRenderer>("Particles/CoinParticles");
			Assert.Equal(ParticleSystemRenderMode.Mesh, coins.renderMode);
			Assert.Equal("Coin", coins.mesh.name);
			Assert.Equal("CoinParticle3D", coins.sharedMaterial.name);
			Assert.Equal(2f, Get<ParticleSystem>("Particles/CoinParticles").gravityModifier);
		});
	}

	// Colours: the strobe's lights share a colour that turns black and back, a widget takes its colour on each enable, a
	// mesh takes the store's currency colour; in the machine, tweens take the level's button colour (keeping their alpha),
	// magenta for a theme colour the level lacks, the game theme's colour halved, and the machine level colour.
	[Fact]
	public void ColourBehavioursTakeThemesAndTheirSetColours()
	{
		InGame(() =>
		{
			var one = Get<UITexture>("Colours/Strobe/One");
			var two = Get<UITexture>("Colours/Strobe/Two");
			int black = 0, lit = 0;
			for (int i = 0; i < 30; i++)
			{
				Engine.Step();
				Assert.Equal(one.color, two.color);
				if (one.color == Color.black) black++; else lit++;
			}
			Assert.True(black >= 5 && lit >= 5, "black " + black + ", lit " + lit);

			var tinted = Get<UIWidget>("Colours/Tinted");
			Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), tinted.color);
			tinted.color = Color.white;
			tinted.gameObject.SetActive(false);
			tinted.gameObject.SetActive(true);
			Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1f), tinted.color);

			Assert.Equal(new Color(1f, 0.84f, 0f, 1f), Get<MeshRenderer>("Colours/Currency").sharedMaterial.color);
			Run("tap MachineDisplayRoot_ReelsOne");
		}, () =>
		{
			Color buttons = LevelManager.CurrentLevel.buttons;
			Assert.Equal(new Color(buttons.r, buttons.g, buttons.b, 0.5f), Get<TweenColor>("Themed/Buttons").to);
			Assert.Equal(Color.magenta, Get<TweenColor>("Themed/Background").from);
			Color theme = GameColorTheme.currentGameColorTheme.GetColor(GameColorTheme.GameColorThemeSettings.ButtonDefault);
			Assert.Equal(new Color(theme.r * 0.5f, theme.g * 0.5f, theme.b * 0.5f, theme.a), Get<TweenColor>("Themed/Trough").to);
			Color level = LevelManager.getLevelDefinition("ReelsOne").machineLevelColor;
			Assert.Equal(new Color(level.r, level.g, level.b, 0.25f), Get<TweenColor>("Themed/LevelColour").from);
		});
	}
}
