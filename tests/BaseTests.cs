// B1 to B16: the Base library run on the engine stand-in as its callers use it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Base;
using Game;
using Xunit;

namespace Tests
{
	public class BaseTests
	{
		/// <summary>
		/// Every test starts from a fresh stage and a camera tagged "MainCamera", the tag Unity
		/// uses to find Camera.main. The Camera is returned for tests that set its size or
		/// position.
		/// </summary>
		static Camera NewStage()
		{
			Stage.New();
			GameObject cam = Stage.Make("Main Camera", typeof(Camera));
			cam.tag = "MainCamera";
			return cam.GetComponent<Camera>();
		}

		/// <summary>
		/// Gives the object a 1×1 sprite, so size-based extensions measure exactly the transform's
		/// scale. For example, a scale of (2, 4) reads as a size of (2, 4).
		/// </summary>
		static GameObject Sprite(string name, float x = 0, float y = 0)
		{
			GameObject g = Stage.Make(name, typeof(SpriteRenderer));
			g.GetComponent<SpriteRenderer>().sprite = new Sprite(name, 1, 1);
			g.transform.position = new Vector3(x, y, 0);
			return g;
		}

		/// <summary>Whether an in-transition of that type (fade, left, right, down, up, grow, rotate) has g off its start half-way.</summary>
		static bool MidWay(int type, GameObject g, Vector3 start, float alpha) => new[] { alpha < 1,
			g.transform.position.x != start.x, g.transform.position.x != start.x, g.transform.position.y != start.y, g.transform.position.y != start.y,
			g.transform.localScale.x < 1, g.transform.localEulerAngles.z != 0 }[type];

		/// <summary>
		/// The panel has only a RectTransform, yet the asserts read a CanvasGroup, so the test
		/// expects the transitions to add one. The waits straddle the 0.2 and 0.5 passed in: 0.3 s
		/// lands past the first and inside their sum of 0.7, and a further 0.5 s (0.8 in all) lands
		/// past the end.
		/// </summary>
		[Fact]
		public void UITransitionsOfEveryTypeEndWhereTheyStarted()
		{
			NewStage();
			GameObject panel = Stage.Make("Panel", typeof(RectTransform));
			panel.transform.position = new Vector3(100, 50, 0);
			foreach (BaseTransitionUI.TransitionUIInType type in Enum.GetValues(typeof(BaseTransitionUI.TransitionUIInType)))
			{
				BaseTransitionUI.StartTransitionIn(panel, type, 0.2f, 0.5f);
				Stage.Wait(0.3f);
				// The type name is the assert message, so a failure says which transition did not
				// move the panel.
				Assert.True(MidWay((int)type, panel, new Vector3(100, 50, 0), panel.GetComponent<CanvasGroup>().alpha), type.ToString());
				Stage.Wait(0.5f);
				// Each in-transition must leave the position, scale and interactable flag exactly
				// as they were, because the next loop pass starts from them.
				Assert.Equal(new Vector3(100, 50, 0), panel.transform.position);
				Assert.Equal(Vector3.one, panel.transform.localScale);
				Assert.True(panel.GetComponent<CanvasGroup>().interactable);
			}
			foreach (BaseTransitionUI.TransitionUIOutType type in Enum.GetValues(typeof(BaseTransitionUI.TransitionUIOutType)))
			{
				// Reactivated on each pass, since every out-transition is expected to leave the
				// panel inactive.
				panel.SetActive(true);
				BaseTransitionUI.StartTransitionOut(panel, type, 0, 0.5f, false);
				Stage.Wait(0.6f);
				Assert.False(panel.activeSelf);
				Assert.Equal(new Vector3(100, 50, 0), panel.transform.position);
				// An out-transition hides the panel but must put back what it animated, so rotate
				// leaves no angle behind.
				Assert.Equal(Vector3.zero, panel.transform.localEulerAngles);
			}
			panel.SetActive(true);
			// An out-left cut short after 0.2 s by a fade in. The fade moves nothing, so the
			// in-transition itself must restore the original position (100, 50).
			BaseTransitionUI.StartTransitionOut(panel, BaseTransitionUI.TransitionUIOutType.left, 0, 0.5f, false);
			Stage.Wait(0.2f);
			BaseTransitionUI.StartTransitionIn(panel, BaseTransitionUI.TransitionUIInType.fade, 0, 0.5f);
			Stage.Wait(0.6f);
			Assert.Equal(new Vector3(100, 50, 0), panel.transform.position);
		}

		/// <summary>Starts an in-transition from the right, an out-transition to the left 0.2 s later, and a fade in 0.2 s after that.</summary>
		static void InOutIn(GameObject g, Vector3 start, Action inLeft, Action outLeft, Action fadeIn)
		{
			g.SetActive(true);
			inLeft();
			Stage.Wait(0.2f);
			outLeft();
			Stage.Wait(0.2f);
			Assert.True(g.transform.position.x < start.x);
			fadeIn();
			Stage.Wait(0.6f);
			Assert.Equal(start, g.transform.position);
		}

		[Fact]
		public void Transitions2DAnd3DRunEveryTypeAutoStartAndDestroyAtTheEnd()
		{
			// The sprite starts at (1, 2). With no wait and 0.5 s of motion, 0.2 s is mid-way and
			// 0.6 s in all is past the end.
			NewStage();
			GameObject g2 = Sprite("Sprite", 1, 2);
			GameObject g3 = Stage.Make("Mesh", typeof(MeshRenderer));
			foreach (BaseTransition2D.Transition2DInType type in Enum.GetValues(typeof(BaseTransition2D.Transition2DInType)))
			{
				BaseTransition2D.StartTransitionIn(g2, type, 0, 0.5f);
				Stage.Wait(0.2f);
				Assert.True(MidWay((int)type, g2, new Vector3(1, 2, 0), g2.GetColor2DAlpha()), type.ToString());
				Stage.Wait(0.4f);
				Assert.Equal(new Vector2(1, 2), (Vector2)g2.transform.position);
				// The in-transition must leave the sprite fully opaque.
				Assert.Equal(1, g2.GetColor2DAlpha());
			}
			foreach (BaseTransition2D.Transition2DOutType type in Enum.GetValues(typeof(BaseTransition2D.Transition2DOutType)))
			{
				g2.SetActive(true);
				BaseTransition2D.StartTransitionOut(g2, type, 0, 0.5f, false);
				Stage.Wait(0.6f);
				Assert.False(g2.activeSelf);
				// After hiding, the renderer's alpha is expected back at 1, so a later
				// in-transition starts from a clean colour.
				Assert.Equal(1, g2.GetComponent<SpriteRenderer>().color.a);
			}
			foreach (BaseTransition.TransitionOutType type in Enum.GetValues(typeof(BaseTransition.TransitionOutType)))
			{
				g3.SetActive(true);
				BaseTransition.StartTransitionOut(g3, type, 0, 0.5f, false);
				// Checked at 0.3 s, inside the 0.5 s out, and again at 0.6 s, after it. The scale
				// and the "_TintColor" alpha are expected restored once hidden.
				Stage.Wait(0.3f);
				Assert.True(g3.activeSelf);
				Stage.Wait(0.3f);
				Assert.False(g3.activeSelf);
				Assert.Equal(Vector3.one, g3.transform.localScale);
				Assert.Equal(1, g3.GetComponent<MeshRenderer>().material.GetColor("_TintColor").a);
			}
			// Out asked for during an in-transition, then in again during that out: both end where they began.
			InOutIn(g2, new Vector3(1, 2, 0), () => BaseTransition2D.StartTransitionIn(g2, BaseTransition2D.Transition2DInType.left, 0, 0.5f),
				() => BaseTransition2D.StartTransitionOut(g2, BaseTransition2D.Transition2DOutType.left, 0, 0.5f, false),
				() => BaseTransition2D.StartTransitionIn(g2, BaseTransition2D.Transition2DInType.fade, 0, 0.5f));
			// g3 was never moved, so the test takes its start to be the origin.
			InOutIn(g3, Vector3.zero, () => BaseTransition.StartTransitionIn(g3, BaseTransition.TransitionInType.left, 0, 0.5f),
				() => BaseTransition.StartTransitionOut(g3, BaseTransition.TransitionOutType.left, 0, 0.5f, false),
				() => BaseTransition.StartTransitionIn(g3, BaseTransition.TransitionInType.fade, 0, 0.5f));

			// An object with only the component and its flags set, and no start calls. Its
			// in-transition runs alone, then its out-transition after transitionOutWait, then it
			// is destroyed. It is still active at 1.2 s and gone by 1.6 s.
			GameObject auto = Sprite("Auto");
			BaseTransition2D t = auto.AddComponent<BaseTransition2D>();
			t.transitionInAutoStart = t.transitionOutAutoStart = t.transitionOutDestroy = true;
			t.transitionOutWait = 0.5f;
			Stage.Wait(1.2f);
			Assert.True(auto.activeSelf);
			Stage.Wait(0.4f);
			// Compared with == because a destroyed object is expected to compare equal to null
			// while the variable still holds it.
			Assert.True(auto == null);
		}

		[Fact]
		public void TransitionExtensionsAndBaseQuickShowAndRemoveAll()
		{
			NewStage();
			GameObject parent = Stage.Make("Parent");
			// Three children: a with a 2D transition, b with a 3D one, and plain with none.
			GameObject a = Sprite("A"), b = Stage.Make("B", typeof(MeshRenderer), typeof(BaseTransition)), plain = Stage.Make("Plain");
			a.AddComponent<BaseTransition2D>().transitionOutTime = 1;
			a.transform.parent = b.transform.parent = plain.transform.parent = parent.transform;
			// TransitionOut returns the time to wait, here a's transitionOutTime of 1, which the
			// 1.1 s wait then covers.
			Assert.Equal(1f, a.TransitionOut());
			Stage.Wait(1.1f);
			Assert.False(a.activeSelf);
			a.TransitionIn();
			Stage.Wait(0.6f);
			Assert.True(a.activeSelf);
			Assert.Equal(0.5f, BaseQuick.ShowAllWithTransition(parent));
			Stage.Wait(0.6f);
			// The remove reports 1, matching a's out time. The true argument destroys the children
			// afterwards, plain included, even though plain has no transition.
			Assert.Equal(1f, BaseQuick.RemoveAllWithTransition(parent, true));
			Stage.Wait(1.1f);
			Assert.True(a == null && b == null && plain == null);
		}

		[Fact]
		public void SimpleEffectsRunCountedOrEndlessAndRestoreOnStop()
		{
			NewStage();
			GameObject g2 = Sprite("Sprite");
			bool ended = false;
			// Two flashes of 0.5 s take 1 s. At 0.2 s the alpha is part-way down, and by 1.2 s the
			// callback has run and the alpha is back at 1.
			BaseSimpleEffects2D.StartEffect(g2, BaseSimpleEffects2D.EffectType.flash, 2, 0.5f, () => ended = true);
			Stage.Wait(0.2f);
			Assert.InRange(g2.GetColor2DAlpha(), 0.5f, 0.9f);
			Stage.Wait(1);
			Assert.True(ended);
			Assert.Equal(1, g2.GetColor2DAlpha(), 2);
			BaseSimpleEffects2D.StartEffect(g2, BaseSimpleEffects2D.EffectType.fadeout, 1, 0.5f);
			Stage.Wait(0.6f);
			Assert.Equal(0, g2.GetColor2DAlpha(), 2);
			BaseSimpleEffects2D.StartEffect(g2, BaseSimpleEffects2D.EffectType.fadein, 1, 0.5f);
			Stage.Wait(0.6f);
			Assert.Equal(1, g2.GetColor2DAlpha(), 2);
			// A count of 0 runs without end, as the test name says. At 1 s per turn, 0.25 s gives
			// about 90°, hence the 80–100 range.
			BaseSimpleEffects2D spin = BaseSimpleEffects2D.StartEffect(g2, BaseSimpleEffects2D.EffectType.spin, 0, 1);
			Stage.Wait(0.25f);
			Assert.InRange(g2.transform.localEulerAngles.z, 80, 100);
			spin.Stop();
			// Stop is expected to restore the rotation at once, with no wait.
			Assert.Equal(0, g2.transform.localEulerAngles.z);

			GameObject g3 = Stage.Make("Mesh", typeof(MeshRenderer));
			BaseSimpleEffects.StartEffect(g3, BaseSimpleEffects.EffectType.pulse, 1, 0.5f);
			Stage.Wait(0.2f);
			Assert.True(g3.transform.localScale.x > 1);
			Stage.Wait(0.4f);
			Assert.Equal(Vector3.one, g3.transform.localScale);
			// An endless shake, stopped after 1 s. The object must be back at its unmoved
			// position.
			BaseSimpleEffects shake = BaseSimpleEffects.StartEffect(g3, BaseSimpleEffects.EffectType.shake, 0, 0.1f);
			Stage.Wait(1);
			shake.Stop();
			Assert.Equal(Vector3.zero, g3.transform.position);

			GameObject ui = Stage.Make("Panel", typeof(RectTransform));
			BaseSimpleEffectsUI.StartEffect(ui, BaseSimpleEffectsUI.EffectUIType.fadeout, 1, 0.5f);
			Stage.Wait(0.6f);
			// As with the UI transitions, the effect is expected to add the CanvasGroup whose
			// alpha it fades.
			Assert.Equal(0, ui.GetComponent<CanvasGroup>().alpha, 2);
		}

		[Fact]
		public void TravelReachesPositionsAndTargetsInTimeOrAtSpeed()
		{
			NewStage();
			GameObject g = Stage.Make("Traveller");
			GameObject target = Stage.Make("Target");
			target.transform.position = new Vector3(4, 0, 0);
			bool ended = false;
			// The target moves from (4, 0) to (4, 4) half-way through the 2 s travel. Arriving
			// within 0.01 of the new spot at 2.05 s shows the travel tracks the target rather than
			// a fixed point.
			BaseTravel.ToTargetInTime(g, target, 2, () => ended = true);
			Stage.Wait(1);
			target.transform.position = new Vector3(4, 4, 0);
			Stage.Wait(1.05f);
			Assert.True(ended);
			Assert.InRange(Vector3.Distance(g.transform.position, target.transform.position), 0, 0.01f);

			// From (4, 4) to (4, 0) is 4 units at speed 2, so about 2 s. The position is rounded
			// to one place at 2.1 s.
			BaseTravel.ToPositionWithSpeed(g, new Vector3(4, 0, 0), 2);
			Stage.Wait(2.1f);
			Assert.Equal(new Vector3(4, 0, 0), new Vector3((float)Math.Round(g.transform.position.x, 1), (float)Math.Round(g.transform.position.y, 1), 0));

			ended = false;
			// Speed 2 for 1 s to the left takes x from 4 to 2, and the callback must fire.
			BaseTravel2D.WithSpeedInTime(g, Vector2.left, 2, 1, () => ended = true);
			Stage.Wait(1.1f);
			Assert.True(ended);
			Assert.Equal(2, g.transform.position.x, 1);
			BaseTravel2D.ToTargetInTime(g, target, 1);
			Stage.Wait(0.5f);
			target.transform.position = new Vector3(4, 0, 0);
			Stage.Wait(0.55f);
			Assert.InRange(Vector3.Distance(g.transform.position, target.transform.position), 0, 0.01f);
			target.transform.position = new Vector3(4, 4, 0);
			// From (4, 0) to (4, 4) at speed 3 takes about 1.33 s, well within the 2 s wait.
			BaseTravel2D.ToTargetWithSpeed(g, target, 3);
			Stage.Wait(2);
			Assert.True(Vector3.Distance(g.transform.position, target.transform.position) < 0.2f);

			// Homing at 0.25 a frame ends; the callback chains a travel of no distance, which ends too.
			int ends = 0;
			// From about (4, 4) the target is 3.88 away. At 15 a second, 0.25 a frame at 1/60 s,
			// that is 15.52 steps, not a whole number. The homing must still finish, and the
			// zero-length travel chained from its callback must end too, for two ends.
			target.transform.position = new Vector3(0.12f, 4, 0);
			BaseTravel2D.ToTargetWithSpeed(g, target, 15, () => { ends++; BaseTravel2D.ToPositionWithSpeed(g, g.transform.position, 2, () => ends++); });
			Stage.Wait(1);
			Assert.Equal(2, ends);
			// A direction travel replaces a target travel, and keeps unscaled time while paused.
			BaseTravel2D.ToTargetWithSpeed(g, target, 1).useScaledTime = false;
			BaseTravel2D.WithSpeedInTime(g, Vector2.right, 2, 0.5f);
			Time.timeScale = 0;
			Stage.Wait(0.6f);
			// Restored so the waits in the rest of the test run in scaled time again.
			Time.timeScale = 1;
			Assert.InRange(g.transform.position.x, 1, 1.15f);
			// 3D: a position travel replaces a target travel, and its callback chains another.
			Vector3 turn = target.transform.position;
			BaseTravel.ToTargetWithSpeed(g, target, 1);
			BaseTravel.ToPositionInTime(g, Vector3.zero, 0.5f, () => { turn = g.transform.position; BaseTravel.ToPositionInTime(g, Vector3.one, 0.5f, () => ends++); });
			Stage.Wait(1.1f);
			Assert.InRange(turn.magnitude, 0, 0.2f);
			// Two ends from the homing chain above plus this one make 3.
			Assert.Equal(3, ends);
			Assert.InRange(Vector3.Distance(g.transform.position, Vector3.one), 0, 0.2f);
		}

		/// <summary>
		/// Subclass that exposes protected state for the asserts: the wall flags, and a setter for
		/// the invulnerable cooldown.
		/// </summary>
		class Player2D : BasePlayer2D
		{
			public bool Right => collidingRight;
			public bool Left => collidingLeft;
			public float InvulnerableTime { set => invulnerableCooldown = value; }
		}

		class Player3D : BasePlayer
		{
			public bool Right => collidingRight;
		}

		[Fact]
		public void Player2DWakesOnSpaceDiesAndRevivesAndSeesWalls()
		{
			NewStage();
			GameObject g = Stage.Make("Player", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Player2D));
			Player2D player = g.GetComponent<Player2D>();
			// If both boxes are one unit wide, the wall's left edge is 0.01 beyond the player's
			// right edge, so the right-side check must reach just past the body.
			Stage.Make("Wall", typeof(BoxCollider2D)).transform.position = new Vector3(1.01f, 0, 0);
			// Before Space is pressed the player is not playing.
			Stage.Wait(0.5f);
			Assert.False(player.playing);
			Input.PressKey(KeyCode.Space);
			Stage.Wait(0.1f);
			Assert.True(player.playing && !player.dead && !player.invulnerable);
			Assert.True(player.Right);
			Assert.False(player.Left);
			player.InvulnerableTime = 1;
			// 150 damage kills, but the lives count still reads 999 afterwards.
			player.TakeDamage(150);
			Assert.True(player.dead);
			Assert.Equal(999, player.lives);
			// After the 1 s cooldown set above, the player is revived at full health of 100,
			// invulnerable and drawn at half alpha.
			Stage.Wait(1.1f);
			Assert.False(player.dead);
			Assert.Equal(100, player.health);
			Assert.True(player.invulnerable);
			Assert.Equal(0.5f, g.GetComponent<SpriteRenderer>().color.a);
			// Damage while invulnerable is ignored, so health stays 100. One more second ends
			// invulnerability and restores full alpha.
			player.TakeDamage(150);
			Assert.Equal(100, player.health);
			Stage.Wait(1);
			Assert.Equal(1, g.GetComponent<SpriteRenderer>().color.a);

			Gizmos.drawn.Clear();
			Gizmos.DrawSelected(g);
			// Drawing the selected player is expected to add exactly five gizmos.
			Assert.Equal(5, Gizmos.drawn.Count);
		}

		[Fact]
		public void Player3DSeesAWallBesideTheLowerPartOfATallBody()
		{
			NewStage();
			GameObject g = Stage.Make("Player", typeof(MeshRenderer), typeof(BoxCollider));
			// The position is set before the component is added, so (0, 0, 2) is the start that
			// Revive returns to later.
			g.transform.position = new Vector3(0, 0, 2);
			Player3D player = g.AddComponent<Player3D>();
			g.GetComponent<BoxCollider>().size = new Vector3(1, 2, 1);
			GameObject wall = Stage.Make("Wall", typeof(BoxCollider));
			// A box 2 tall spans y −1 to 1. The wall, 0.2 tall at y −0.5, spans −0.6 to −0.4,
			// beside only the lower half, so the side check must probe below the centre.
			wall.GetComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
			wall.transform.position = new Vector3(1.0f, -0.5f, 2);
			Input.PressKey(KeyCode.Space);
			Stage.Wait(0.1f);
			Assert.True(player.Right);
			g.transform.position = Vector3.one;
			player.Revive();
			Assert.Equal(new Vector3(0, 0, 2), g.transform.position);
		}

		class Camera2D : BaseCamera2D
		{
			public int swipes;
			/// <summary>
			/// Counts swipes so the test can see how many the camera reported.
			/// </summary>
			protected override void Swipe(Vector2 value) => swipes++;
		}

		class Listener : BaseInputListener
		{
			public int pressed;
			/// <summary>
			/// Not an override, so the base listener must reach it by name.
			/// </summary>
			void Press(int button) => pressed++;
		}

		[Fact]
		public void Camera2DFollowsBindsZoomsDragsAndPresses()
		{
			Camera cam = NewStage();
			Camera2D camera2D = cam.gameObject.AddComponent<Camera2D>();
			camera2D.canMove = camera2D.canZoom = camera2D.boundZoom = camera2D.boundX = camera2D.canDrag = camera2D.canPress = camera2D.canWheel = true;
			camera2D.zoomMax = 8;
			camera2D.rightBound = 40;
			// Zooms to 5 over 1 s. At 0.5 s the size is in between, and at 1.1 s it is exactly 5.
			camera2D.ZoomCamera(5, 1);
			Stage.Wait(0.5f);
			Assert.InRange(cam.orthographicSize, 3.7f, 4.9f);
			Stage.Wait(0.6f);
			Assert.Equal(5, cam.orthographicSize);
			// A zoom of 20 with no time is capped at zoomMax, 8.
			camera2D.ZoomCamera(20, 0);
			Assert.Equal(8, cam.orthographicSize);
			camera2D.MoveCamera(new Vector2(100, 3.6f), 0);
			// With boundX and rightBound 40, the right edge may reach 40 at most. At size 8 the
			// half-width is 8 × aspect, so x is 40 − 8 × aspect.
			Assert.Equal(40 - 8 * cam.aspect, cam.transform.position.x, 2);

			float x = cam.transform.position.x;
			Example.Runner.Command("drag 600 300 700 300");
			Assert.True(cam.transform.position.x < x);
			Input.mouseScrollDelta = new Vector2(0, 1);
			Stage.Wait(0.2f);
			// One scroll notch takes the size from 8 to 7.5.
			Assert.Equal(7.5f, cam.orthographicSize, 2);

			camera2D.canPinch = true;
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(600, 360), phase = TouchPhase.Began }, new Touch { fingerId = 1, position = new Vector2(680, 360), phase = TouchPhase.Began });
			Stage.Wait(0.01f);
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(500, 360), phase = TouchPhase.Moved }, new Touch { fingerId = 1, position = new Vector2(780, 360), phase = TouchPhase.Moved });
			Stage.Wait(0.01f);
			// The fingers go from 80 px apart to 280 px apart, a spread of 200. The expected size
			// is 7.5 − 200/720 × 0.5, about 7.36.
			Assert.Equal(7.5f - 200f / 720 * 0.5f, cam.orthographicSize, 2);

			GameObject button = Stage.Make("Target", typeof(BoxCollider2D), typeof(Listener));
			// Placed at the world point under the screen centre, so a tap at (640, 360) lands on
			// it.
			button.transform.position = cam.ScreenToWorldPoint(new Vector3(640, 360));
			Stage.Wait(0.1f);
			// A drag that starts and ends on one point counts as a press.
			Example.Runner.Command("drag 640 360 640 360");
			Assert.Equal(1, button.GetComponent<Listener>().pressed);
			// A second finger's press while the first is down is refused.
			Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(640, 360), phase = TouchPhase.Began });
			Stage.Wait(0.01f);
			Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(640, 360), phase = TouchPhase.Began });
			Stage.Wait(0.01f);
			Input.SetTouches(new Touch { fingerId = 1, position = new Vector2(640, 360), phase = TouchPhase.Ended });
			Stage.Wait(0.01f);
			Assert.Equal(1, button.GetComponent<Listener>().pressed);
			// A slow swipe with dragging off still adds up to a swipe.
			camera2D.canDrag = false;
			camera2D.canSwipe = true;
			Example.Runner.Command("drag 600 300 700 300");
			Assert.Equal(2, camera2D.swipes);

			GameObject p1 = Stage.Make("P1", typeof(SpriteRenderer), typeof(BasePlayer2D));
			GameObject p2 = Stage.Make("P2", typeof(SpriteRenderer), typeof(BasePlayer2D));
			p1.transform.position = new Vector3(10, 3.6f, 0);
			p2.transform.position = new Vector3(20, 3.6f, 0);
			// Both players were made at the origin and moved afterwards, so their start positions
			// are set to match.
			p1.GetComponent<BasePlayer2D>().startPos = p1.transform.position;
			p2.GetComponent<BasePlayer2D>().startPos = p2.transform.position;
			camera2D.players = new[] { p1.GetComponent<BasePlayer2D>(), p2.GetComponent<BasePlayer2D>() };
			camera2D.followX = true;
			Input.PressKey(KeyCode.Space);
			Stage.Wait(0.1f);
			// Following on x centres the camera between 10 and 20, at 15. The zoom must widen
			// enough for a half-width of at least 8.
			Assert.Equal(15, cam.transform.position.x, 1);
			Assert.True(cam.orthographicSize * cam.aspect >= 8);
			p2.transform.position = new Vector3(12, 3.6f, 0);
			Stage.Wait(0.1f);
			// Once the players are only 2 apart, the size settles at 3.6.
			Assert.Equal(3.6f, cam.orthographicSize, 2);
		}

		[Fact]
		public void FillBarsKeepTheirPercentFollowAndShow()
		{
			NewStage();
			GameObject holder = Stage.Make("Holder");
			GameObject bar = Sprite("Bar");
			bar.transform.parent = holder.transform;
			BaseFillBar2D fill = bar.AddComponent<BaseFillBar2D>();
			GameObject followed = Stage.Make("Followed");
			followed.transform.position = new Vector3(3, 2, 0);
			// The holder, the bar's parent, is what follows. With an offset of (0, 1) and the
			// object at (3, 2), it goes to (3, 3).
			fill.FollowObject(followed, new Vector2(0, 1));
			// Percent is clamped to 0..1 (1.5 reads back as 1, and −1 below gives 0), and the
			// bar's x scale equals it.
			fill.percent = 1.5f;
			Assert.Equal(1, fill.percent);
			fill.percent = 0.25f;
			Assert.Equal(0.25f, bar.transform.localScale.x);
			Stage.Wait(0.1f);
			Assert.Equal(new Vector3(3, 3, 0), holder.transform.position);
			// Show and Delete act on the holder, not on the bar itself. Delete needs a frame
			// before the holder compares null.
			fill.Show(false);
			Assert.False(holder.activeSelf);
			fill.Delete();
			Stage.Wait(0.1f);
			Assert.True(holder == null);

			GameObject holder3 = Stage.Make("Holder3");
			GameObject bar3 = Stage.Make("Bar3");
			bar3.transform.parent = holder3.transform;
			BaseFillBar fill3 = bar3.AddComponent<BaseFillBar>();
			fill3.percent = -1;
			Assert.Equal(0, bar3.transform.localScale.x);
			fill3.FollowObject(followed, Vector3.zero);
			Stage.Wait(0.1f);
			Assert.Equal(followed.transform.position, holder3.transform.position);
		}

		[Fact]
		public void FloatingTextsRiseAndRemoveThemselves()
		{
			NewStage();
			GameObject text2 = Stage.Make("Text2", typeof(TextMesh), typeof(SpriteRenderer), typeof(BaseTransition2D), typeof(BaseFloatingText2D));
			GameObject text3 = Stage.Make("Text3", typeof(TextMesh), typeof(MeshRenderer), typeof(BaseTransition), typeof(BaseFloatingText));
			GameObject plain2 = Stage.Make("Plain2", typeof(TextMesh), typeof(BaseFloatingText2D));
			GameObject plain3 = Stage.Make("Plain3", typeof(TextMesh), typeof(BaseFloatingText));
			// Only text2 is given a text. After 1 s both it and text3 have risen to about y = 3,
			// and by 3.2 s all four are removed, including those without a transition.
			text2.GetComponent<BaseFloatingText2D>().text = "+10";
			Stage.Wait(1);
			Assert.Equal("+10", text2.GetComponent<TextMesh>().text);
			Assert.InRange(text2.transform.position.y, 2.9f, 3.1f);
			Assert.InRange(text3.transform.position.y, 2.9f, 3.1f);
			Stage.Wait(2.2f);
			Assert.True(text2 == null && text3 == null && plain2 == null && plain3 == null);
		}

		[Fact]
		public void UILabelsCountShowTimeAndLives()
		{
			NewStage();
			BaseCounterLabelUI counter = Stage.Make("Counter", typeof(Text), typeof(BaseCounterLabelUI)).GetComponent<BaseCounterLabelUI>();
			BaseTimeLabelUI time = Stage.Make("Time", typeof(Text), typeof(BaseTimeLabelUI)).GetComponent<BaseTimeLabelUI>();
			BaseLivesCounterUI lives = Stage.Make("Lives", typeof(BaseLivesCounterUI)).GetComponent<BaseLivesCounterUI>();
			lives.activeLife = new Sprite("on");
			lives.inactiveLife = new Sprite("off");
			lives.lifeImages = Enumerable.Range(0, 4).Select(i => Stage.Make("Life" + i, typeof(Image)).GetComponent<Image>()).ToList();
			counter.count = 100;
			time.time = 75.5f;
			time.showMilliSeconds = true;
			// The counter runs up towards 100. At 0.05 s it shows a value in between, and by 0.15
			// s it shows "100".
			Stage.Wait(0.05f);
			Assert.InRange(int.Parse(counter.GetComponent<Text>().text), 1, 99);
			Stage.Wait(0.1f);
			Assert.Equal("100", counter.GetComponent<Text>().text);
			// 75.5 s with milliseconds reads as 01:15.500.
			Assert.Equal("01:15.500", time.GetComponent<Text>().text);
			Assert.Equal("on,on,on,off", string.Join(",", lives.lifeImages.Select(i => i.sprite.name)));
			// Setting currentLives updates the images at once: one "on", the rest "off".
			lives.currentLives = 1;
			Assert.Equal("on,off,off,off", string.Join(",", lives.lifeImages.Select(i => i.sprite.name)));
		}

		[Fact]
		public void RandomerGivesEachDivisionOnceBeforeRepeating()
		{
			var randomer = new BaseRandomer(5);
			// Each batch of five draws must hold 0 to 4 once each, so no division repeats before
			// all have come up.
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(i => randomer.GetRandomDivision()).OrderBy(i => i));
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(i => randomer.GetRandomDivision()).OrderBy(i => i));
			Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Enumerable.Range(0, 5).Select(i => randomer.GetRoundRobin()).OrderBy(i => i));
			int first = randomer.GetOrderedDivision();
			// Ordered draws step by one and wrap past 4 back to 0.
			Assert.Equal(new[] { (first + 1) % 5, (first + 2) % 5 }, new[] { randomer.GetOrderedDivision(), randomer.GetOrderedDivision() });
		}

		[Fact]
		public void QuickTimeStringsAndCameraWorld()
		{
			// 3665 s is 1 h 1 min 5 s. 86400 s is one whole day, shown as a fourth, leading field.
			Assert.Equal("01:01:05", BaseQuick.SecondsToTimeString(3665));
			Assert.Equal("-00:05.250", BaseQuick.SecondsToTimeString(-5.25f, false, false, true, true));
			Assert.Equal("01:00:00:00", BaseQuick.SecondsToTimeString(86400));
			Camera cam = NewStage();
			cam.orthographicSize = 2;
			cam.transform.position = new Vector3(10, 5, 0);
			// At orthographic size 2 the view is 4 high and 4 × aspect wide. With the camera at
			// (10, 5), the left edge is 10 − 2 × aspect, the top 7 and the bottom 3.
			Assert.Equal(new Vector2(4 * cam.aspect, 4), BaseQuick.GetCameraWorldSize(cam));
			Assert.Equal(10 - 2 * cam.aspect, BaseQuick.GetCameraWorldLeft(cam), 3);
			Assert.Equal(7, BaseQuick.GetCameraWorldTop(cam));
			Assert.Equal(3, BaseQuick.GetCameraWorldBottom(cam));
		}

		[Fact]
		public void ExtensionsMeasureAndPlaceSpritesImagesAndMeshes()
		{
			NewStage();
			GameObject s = Sprite("S", 2, 3);
			s.transform.localScale = new Vector3(2, 4, 1);
			// A 1×1 sprite at (2, 3) scaled (2, 4) is 2 wide, so its left edge is at 1. Putting
			// its bottom at 0 moves its centre to y = 2, half its height.
			Assert.Equal(new Vector2(2, 4), s.GetSize2D());
			Assert.Equal(1, s.GetLeft2D());
			s.SetBottom2D(0);
			Assert.Equal(2, s.transform.position.y);
			// The true argument adds −0.5 to the current alpha of 1, leaving 0.5.
			s.SetColor2DAlpha(-0.5f, true);
			Assert.Equal(0.5f, s.GetColor2DAlpha());
			GameObject ui = Stage.Make("UI", typeof(Image));
			ui.GetComponent<RectTransform>().sizeDelta = new Vector2(3, 3);
			ui.transform.position = new Vector3(1, 2, 0);
			// A UI box 3 high at y = 2 has its top at 3.5.
			Assert.Equal(3.5f, ui.GetTop2D());
			ui.SetCenter2D(0, 0);
			Assert.Equal(Vector3.zero, ui.transform.position);

			GameObject m = Stage.Make("M", typeof(MeshRenderer));
			m.SetScale(2, 2, 2);
			// After scaling by 2, a front at z = 1 is expected to leave the centre at z = 2.
			m.SetFront(1);
			Assert.Equal(2, m.GetPosZ());
			m.SetRot(10, 20, 30);
			// The true argument adds 5 to the z angle of 30, giving 35.
			m.SetRotZ(5, true);
			Assert.Equal(new Vector3(10, 20, 35), m.GetRot());

			s.transform.parent = m.transform;
			ui.transform.parent = m.transform;
			m.ActivateChilds(false);
			Assert.False(s.activeSelf || ui.activeSelf);
			m.RemoveChilds();
			// The children are destroyed, and a frame must pass before childCount reads 0.
			Stage.Wait(0.1f);
			Assert.Equal(0, m.transform.childCount);
		}

		[Fact]
		public void InputListenersFollowTheTopGroupUntilRemoved()
		{
			NewStage();
			BaseInputListener low = Stage.Make("Low", typeof(BaseInputListener)).GetComponent<BaseInputListener>();
			BaseInputListener any = Stage.Make("Any", typeof(BaseInputListener)).GetComponent<BaseInputListener>();
			BaseInputListener top = Stage.Make("Top", typeof(BaseInputListener)).GetComponent<BaseInputListener>();
			low.inputGroup = 1;
			top.inputGroup = 2;
			Stage.Wait(0.1f);
			// The highest group present is the top one. A listener in group 2 reacts, the listener
			// left at its default group reacts too, and group 1 does not.
			Assert.Equal(2, InputManager.instance.topGroup);
			Assert.True(top.ShouldReactToInput() && any.ShouldReactToInput());
			Assert.False(low.ShouldReactToInput());
			// Deactivating or destroying the top listener drops the top group back to 1 after a
			// frame, and reactivating it raises it again.
			top.gameObject.SetActive(false);
			Stage.Wait(0.1f);
			Assert.Equal(1, InputManager.instance.topGroup);
			Assert.True(low.ShouldReactToInput());
			top.gameObject.SetActive(true);
			Stage.Wait(0.1f);
			Assert.Equal(2, InputManager.instance.topGroup);
			UnityEngine.Object.Destroy(top.gameObject);
			Stage.Wait(0.1f);
			Assert.Equal(1, InputManager.instance.topGroup);
			Assert.True(low.ShouldReactToInput());
		}

		[Fact]
		public void SoundManagerFadesChangesAndMutesMusicAndEffects()
		{
			NewStage();
			SoundManager sound = Stage.Make("Sound", typeof(SoundManager)).GetComponent<SoundManager>();
			AudioSource music = sound.GetComponent<AudioSource>();
			AudioClip a = Example.Scenes.Clip("A", 30), b = Example.Scenes.Clip("B", 30), shot = Example.Scenes.Clip("Shot", 1);
			// The music fades in to 0.8. At 0.35 s it is part-way, and by 1.35 s it is at 0.8.
			sound.PlayMusic(a, 0.8f);
			Stage.Wait(0.35f);
			Assert.InRange(music.volume, 0.2f, 0.5f);
			Stage.Wait(1);
			Assert.Equal(0.8f, music.volume, 2);
			// Changing tracks is not instant: A is still on at 0.5 s and B is on by 2.7 s.
			sound.PlayMusic(b);
			Stage.Wait(0.5f);
			Assert.Equal("A", music.clip.name);
			Stage.Wait(2.2f);
			Assert.Equal("B", music.clip.name);
			sound.MuteMusic(true);
			Stage.Wait(1.2f);
			Assert.Equal(0, music.volume);
			sound.MuteMusic(false);
			sound.StopMusic();
			Stage.Wait(1.2f);
			Assert.False(music.isPlaying);
			sound.PlayMusic(b);
			Stage.Wait(0.1f);
			Assert.True(music.isPlaying);

			GameObject g = Stage.Make("Source");
			sound.PlaySound(g, shot, 0.5f, true);
			Assert.True(g.GetComponent<AudioSource>().isPlaying && g.GetComponent<AudioSource>().loop);
			// StopSound stops the looping source at once.
			sound.StopSound(g, shot);
			Assert.False(g.GetComponent<AudioSource>().isPlaying);
			// While effects are muted, a one-shot is still counted and a played sound starts
			// muted.
			sound.MuteEffects(true);
			sound.PlayOneShotSound(g, shot);
			sound.PlaySound(g, shot);
			Assert.True(g.GetComponent<AudioSource>().mute);
			Assert.Equal(1, g.GetComponent<AudioSource>().oneShots);
			sound.MuteEffects(false);
			sound.PlaySound(g, shot);
			Assert.False(g.GetComponent<AudioSource>().mute);
			Assert.Equal(0.5f, g.GetComponent<AudioSource>().volume);
			// Muting the master drops the volume to 0 within 0.1 s. Unmuting brings it back to 1
			// within 1.1 s.
			sound.MuteMaster(true, true);
			Stage.Wait(0.1f);
			Assert.Equal(0, AudioListener.volume);
			sound.MuteMaster(false);
			Stage.Wait(1.1f);
			Assert.Equal(1, AudioListener.volume);
			sound.masterVolume = 0.4f;
			Stage.Wait(1);
			Assert.Equal(0.4f, AudioListener.volume, 3);
			// A further frame must leave the master volume at 0.4, not moving past the value it
			// reached.
			Stage.Wait(1 / 60f);
			Assert.Equal(0.4f, AudioListener.volume, 3);
		}

		[Fact]
		public void StateManagerPausesAndLoadsScenesAfterRemovingWithTransitions()
		{
			NewStage();
			// The "Next" builder makes another StateManager, so the test can check that the scene
			// holds one afterwards.
			SceneManager.Register("Next", () => new GameObject("New").AddComponent<StateManager>());
			StateManager state = Stage.Make("State", typeof(StateManager)).GetComponent<StateManager>();
			Time.timeScale = 0.5f;
			// Pausing sets the time scale to 0, and unpausing gives back the 0.5 it had before.
			state.TogglePause();
			Assert.Equal(0, Time.timeScale);
			state.Pause(false);
			Assert.Equal(0.5f, Time.timeScale);
			// Put back to 1 so the waits below advance scaled time at full rate.
			Time.timeScale = 1;

			GameObject old = Sprite("Old");
			old.AddComponent<BaseTransition2D>().transitionOutTime = 1;
			bool loaded = false;
			// The callback has run by 0.6 s. Old's 1 s out-transition has started and must finish
			// before the switch, so by 1.7 s in all the scene is "Next" and old is gone.
			state.LoadScene("Next", true, true, () => loaded = true, 0.2f, 0.5f);
			Stage.Wait(0.6f);
			Assert.True(loaded);
			Assert.True(old.GetComponent<BaseTransition2D>().onTransitionOut);
			Stage.Wait(1.1f);
			Assert.Equal("Next", SceneManager.GetActiveScene().name);
			Assert.True(old == null);
			// Only one StateManager remains, and it is the original, so the one built by "Next" is
			// the one removed.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<StateManager>());
			Assert.Same(state, StateManager.instance);
			// A second load while the first is under way is ignored, rather than held back for ever.
			SceneManager.Register("Other", () => { });
			// Both loads pass 0 for their last two values. After 0.5 s the active scene must still
			// be "Other", so "Next" did not follow it.
			state.LoadScene("Other", true, false, null, 0, 0);
			state.LoadScene("Next", true, false, null, 0, 0);
			Stage.Wait(0.5f);
			Assert.Equal("Other", SceneManager.GetActiveScene().name);
		}

		[Fact]
		public void TestAnimationsCycleTheAnimatorState()
		{
			NewStage();
			GameObject g = Stage.Make("Animated", typeof(Animator), typeof(BaseTestAnimations));
			Animator animator = g.GetComponent<Animator>();
			var states = new List<int>();
			// AnimState is read every 2 s. It steps 1, 2, 3, then wraps to 0 and starts over at 1.
			Stage.Wait(0.1f);
			for (int i = 0; i < 5; i++)
			{
				Stage.Wait(2);
				states.Add(animator.GetInteger("AnimState"));
			}
			Assert.Equal(new[] { 1, 2, 3, 0, 1 }, states);
		}
	}
}
