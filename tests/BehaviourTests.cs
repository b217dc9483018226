/*
 * Drives single game components through Host and checks what they change: transforms, drawn rects,
 * joints, materials and the log. Each test builds bare GameObjects and sets the public fields the
 * component reads. It then advances frames with Host.Tick(seconds) and simulates contact with
 * Host.Touch, which can take a phase such as "Stay" or "Exit". The helpers here create the camera
 * and colliders that the components look up.
 */
using System;

using UnityEngine;

using Xunit;

public partial class GameTests
{
	/// <summary>
	/// Compares each axis to two decimal places, so float noise from rotations and projections
	/// passes.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}

	/// <summary>
	/// Gives the object a tag and a Collider, optionally a trigger, so contact tests have something
	/// to touch.
	/// </summary>
	static GameObject Body(string name, string tag, bool trigger = false)
	{
		var body = new GameObject(name) { tag = tag };
		body.AddComponent<Collider>().isTrigger = trigger;
		return body;
	}

	/// <summary>
	/// Tagged MainCamera so components that look up the main camera find this one.
	/// </summary>
	static Camera MainCamera()
	{
		return new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
	}

	[Fact]
	public void DecalIconIsDrawnAtItsTargetClampedInsideAndNotBehind()
	{
		MainCamera();
		// On the 800 by 600 screen a target straight ahead at (0,0,10) projects to the centre
		// (400,300), and the 24 by 20 icon centred there starts at (388,290).
		var decal = new GameObject("Target").AddComponent<DecalIcon>();
		decal.Icon = new Texture2D(24, 20);
		decal.transform.position = new Vector3(0, 0, 10);
		Host.Tick(0);
		Assert.Equal(new Rect(388, 290, 24, 20), Assert.Single(Host.Drawn));
		// A target far to the right and below projects off screen, and the expected rect keeps the
		// icon against the right and bottom edges instead of dropping it.
		decal.transform.position = new Vector3(100, -100, 10);
		Host.Tick(0);
		Assert.Equal(new Rect(800 - 12 - 12, 600 - 12 - 10, 24, 20), Assert.Single(Host.Drawn));
		// A target behind the camera is not drawn at all.
		decal.transform.position = new Vector3(0, 0, -10);
		Host.Tick(0);
		Assert.Empty(Host.Drawn);
	}

	[Fact]
	public void RotateTurnsAboutItsAxisAndBySpeedFromARandomStart()
	{
		var axis = new GameObject("Axis").AddComponent<Rotate>();
		axis.Axis = new Vector3(0, 1, 0);
		axis.RotationSpeed = 30;
		var spin = new GameObject("Spin").AddComponent<Rotate>();
		spin.speed = new Vector3(0, 0, 40);
		// The first frame lets Rotate pick its random start angle, which lies between 0 and the z
		// speed of 40.
		Host.Tick(0);
		float start = spin.transform.eulerAngles.z;
		Assert.InRange(start, 0, 40);
		// After one second the axis form has turned RotationSpeed, 30 degrees, about y, and the
		// speed form has added 40 degrees to its start.
		Host.Tick(1);
		Assert.Equal(30, axis.transform.eulerAngles.y, 2);
		Assert.Equal(start + 40, spin.transform.eulerAngles.z, 2);
	}

	[Fact]
	public void CarCamAroundOrbitsItsTargetLookingAtItsGroundPoint()
	{
		var orbit = new GameObject("Camera").AddComponent<CarCamAround>();
		orbit.transform.position = new Vector3(0, 5, 0);
		// With no target the camera stays where it was placed.
		Host.Tick(0.1f);
		Near(new Vector3(0, 5, 0), orbit.transform.position);
		orbit.target = new GameObject("Car").transform;
		orbit.target.position = new Vector3(0, 3, 0);
		Host.Tick(0.1f);
		// With the target at (0,3,0), the camera sits 5 units out at -48 degrees of yaw and at
		// height 4.25, roughly (3.72, 4.25, -3.35). It faces the origin, the target's point on the
		// ground.
		double angle = -48 * Math.PI / 180;
		Near(new Vector3((float)(-5 * Math.Sin(angle)), 4.25f, (float)(-5 * Math.Cos(angle))), orbit.transform.position);
		Assert.Equal(Quaternion.LookRotation(Vector3.zero - orbit.transform.position), orbit.transform.rotation);
	}

	[Fact]
	public void CameraDirectionSetsTheYaw()
	{
		var direction = new GameObject("Camera").AddComponent<CameraDirection>();
		direction.SwitchDirection(90);
		Near(new Vector3(0, 90, 0), direction.transform.eulerAngles);
	}

	[Fact]
	public void TruckHitchesOnlyTheTrailersHitch()
	{
		var hitch = Body("Hitch", "EngancheCamion", true).AddComponent<EngancheCamion>();
		hitch.guiEnganche = new GameObject("Prompt").AddComponent<GUITexture>();
		hitch.guiEnganche.enabled = false;
		hitch.texturaEnganchar = new Texture2D(1, 1);
		hitch.texturatDesenganchar = new Texture2D(1, 1);
		hitch.cfgJoint = hitch.gameObject.AddComponent<ConfigurableJoint>();
		hitch.engancheCamion = new GameObject("Trailer").AddComponent<Rigidbody>();
		var trailer = Body("TrailerHitch", "EngancheAcoplado");
		// A Stay contact with an untagged body leaves the prompt hidden. Only the
		// "EngancheAcoplado" tag enables it with texturaEnganchar, and Exit clears it again.
		Host.Touch(hitch.gameObject, Body("Wheel", "Untagged"), "Stay");
		Assert.False(hitch.guiEnganche.enabled || hitch.permitirEnganchar);
		Host.Touch(hitch.gameObject, trailer, "Stay");
		Assert.True(hitch.guiEnganche.enabled && hitch.permitirEnganchar);
		Assert.Same(hitch.texturaEnganchar, hitch.guiEnganche.texture);
		Host.Touch(hitch.gameObject, trailer, "Exit");
		Assert.False(hitch.guiEnganche.enabled || hitch.permitirEnganchar);

		// Enganchar binds the joint to the engancheCamion body and swaps the prompt to
		// texturatDesenganchar, and Desenganchar releases the joint.
		hitch.Enganchar();
		Assert.Same(hitch.engancheCamion, hitch.cfgJoint.connectedBody);
		Assert.Same(hitch.texturatDesenganchar, hitch.guiEnganche.texture);
		hitch.Desenganchar();
		Assert.Null(hitch.cfgJoint.connectedBody);
	}

	[Fact]
	public void CheckpointsPassOnceForTheirTagOnly()
	{
		// Level 1 has three checkpoints, hence the "/3" progress.
		Play(1);
		var spot = Body("Spot", "Untagged", true);
		spot.AddComponent<PassageSpot>();
		spot.transform.parent = new GameObject("Checkpoint").transform;
		var car = Body("Car", "CarCollider");
		// The player object leaves progress at 0/3, and only the body tagged CarCollider counts.
		Host.Touch(Scenes.Player, spot);
		Assert.Equal("0/3", Text("Progress"));
		// Two touches with a frame between still count once, and the first one starts the SonSpot
		// sound.
		Host.Touch(car, spot);
		Host.Tick(0);
		Host.Touch(car, spot);
		Assert.Equal("1/3", Text("Progress"));
		Assert.True(GameObject.Find("SonSpot").GetComponent<AudioSource>().isPlaying);
		// Touching the spot of the level's second element leaves the count unchanged here.
		Host.Touch(car, GameObject.Find("GameElements").transform.GetChild(1).Find("Gate").Find("Spot").gameObject);
		Assert.Equal("1/3", Text("Progress"));
	}

	[Fact]
	public void SetScrollSpeedAdvancesTheTimerEitherWay()
	{
		var scroll = new GameObject("Sea").AddComponent<SetScrollSpeed>();
		scroll.gameObject.AddComponent<Renderer>();
		scroll.speed = 2;
		// Two half-second frames at speed 2 give a timer of 2. Flipping then runs it backwards: 2
		// - 1.5 × 2 = -1.
		Host.Tick(0.5f);
		Host.Tick(0.5f);
		Assert.Equal(2, scroll.renderer.material.GetFloat("_EnvTimer"), 3);
		scroll.flipDirection = true;
		Host.Tick(1.5f);
		Assert.Equal(-1, scroll.renderer.material.GetFloat("_EnvTimer"), 3);
	}

	[Fact]
	public void BordPinsTypesOneAndTwoToTheBottomCorners()
	{
		var camera = MainCamera();
		camera.transform.position = new Vector3(1, 2, 3);
		camera.transform.rotation = Quaternion.Euler(0, 30, 0);
		var edges = new bord[3];
		for (int i = 0; i < 3; i++)
		{
			edges[i] = new GameObject("Edge").AddComponent<bord>();
			edges[i].type = i + 1;
			edges[i].transform.position = new Vector3(5, 5, 5);
		}
		// Types 1 and 2 move to the bottom-left (0,0) and bottom-right (1,0) of the viewport at
		// depth 8. Type 3 stays at its placed position.
		Host.Tick(0);
		Near(new Vector3(0, 0, 8), camera.WorldToViewportPoint(edges[0].transform.position));
		Near(new Vector3(1, 0, 8), camera.WorldToViewportPoint(edges[1].transform.position));
		Near(new Vector3(5, 5, 5), edges[2].transform.position);
	}

	[Fact]
	public void JSUseExampleConnectsOnItsButton()
	{
		var example = new GameObject("Play Services");
		example.AddComponent<JSUseExample>();
		example.AddComponent<PlayServices>();
		// The connection event is logged only after the "Click" button is pressed, not on start.
		Host.Tick(0);
		Assert.DoesNotContain("Player Connected Event received", Host.Log);
		Host.Click("Click");
		Host.Tick(0);
		Assert.Contains("Player Connected Event received", Host.Log);
	}
}
