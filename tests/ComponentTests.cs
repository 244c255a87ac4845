using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// The engine stand-in is one static player loop, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each stand-alone component on an object of its own, run frame by frame as Unity would.
public class ComponentTests
{
	/// <summary>
	/// xUnit builds a fresh instance for every test, so the shared engine is reset before each one.
	/// </summary>
	public ComponentTests() => Engine.Reset(1);

	static void Run(float seconds)
	{
		// The frame count is seconds times 30, rounded: 0.1 s gives 3 steps and 1.9 s gives 57,
		// each of 1/30 s.
		for (int n = (int)Math.Round(seconds * 30); n > 0; n--) Engine.Step(1 / 30f);
	}

	static GameObject Ball(string name, Vector3 position)
	{
		GameObject b = Engine.Prefab(name);
		// Gravity is off so that a thrown clone keeps the velocity its thrower gives it.
		b.AddComponent<Rigidbody>().useGravity = false;
		b.AddComponent<Collider>();
		b.transform.position = position;
		return b;
	}

	class Receiver : MonoBehaviour
	{
		public List<object> got = new List<object>();
		void Ping(object value) => got.Add(value);
	}

	[Fact]
	public void CameraShakeJittersWithinItsAmountThenRests()
	{
		GameObject cam = new GameObject("cam");
		cam.transform.position = new Vector3(1, 2, 3);
		CameraShake shaker = new GameObject("shaker").AddComponent<CameraShake>();
		shaker.camTransform = cam.transform;
		shaker.shake = 0.5f;
		Run(0.1f);
		// Three frames take 0.1 from the shake, leaving 0.4, while the camera sits a non-zero
		// distance from its start that is no larger than shakeAmount.
		Assert.Equal(0.5f - 0.1f, shaker.shake, 3);
		Assert.InRange(Vector3.Distance(cam.transform.position, new Vector3(1, 2, 3)), 0.001f, shaker.shakeAmount);
		Run(0.5f);
		Assert.Equal(0, shaker.shake);
		Assert.Equal(new Vector3(1, 2, 3), cam.transform.position);
	}

	[Fact]
	public void RotateSkyboxTurnsOneDegreeASecond()
	{
		GameObject sky = new GameObject("sky");
		sky.AddComponent<Skybox>().material = new Material();
		sky.AddComponent<RotateSkybox>();
		Run(2);
		// The expected rotation uses Time.time as the angle about y, so after 60 frames it is
		// about 2 degrees.
		Assert.Equal(Matrix4x4.TRS(Vector3.forward, Quaternion.Euler(0, Time.time, 190), new Vector3(1, 1, 1)),
			sky.GetComponent<Skybox>().material.GetMatrix("_Rotation"));
		Assert.InRange(Time.time, 1.99f, 2.01f);
	}

	[Fact]
	public void CameraFPSCountsFramesOverTimeAndSendsNoNullValue()
	{
		GameObject cam = new GameObject("cam");
		SGT_CameraFPS fps = cam.AddComponent<SGT_CameraFPS>();
		Receiver receiver = cam.AddComponent<Receiver>();
		Run(0.5f);
		// For the first half second the readout stays at zero; after 33 frames, past one second,
		// it shows the stepped rate of 30.
		Assert.Equal(Enumerable.Repeat("FPS: 0.0", 5), GUI.labels);
		Run(0.6f);
		Assert.Equal(Enumerable.Repeat("FPS: 30.0", 5), GUI.labels);

		// Neither null send reaches the receiver; only the 7 is recorded.
		fps.SendMessage("Ping", null);
		fps.SendMessage("Ping", null, SendMessageOptions.DontRequireReceiver);
		fps.SendMessage("Ping", 7);
		Assert.Equal(new object[] { 7 }, receiver.got);
		cam.transform.localScale = new Vector3(1, 2, 3);
		Assert.Equal(2, fps.UniformScale);
	}

	[Fact]
	public void BallManagerThrowsTheSecondBallOnAPress()
	{
		BallManager manager = new GameObject("manager").AddComponent<BallManager>();
		manager.football = new[] { Ball("first", new Vector3()), Ball("second", new Vector3()) };
		manager.forceX = 3;
		manager.forceY = 4;
		Run(0.1f);
		Engine.Press();
		Engine.Step(1 / 30f);
		Run(0.1f);
		// Exactly one clone exists, made from the second array entry; its x lies within ±forceX,
		// its y within 0 to forceY, and its z is -5.
		GameObject thrown = Assert.Single(Engine.scene, g => g.name.EndsWith("(Clone)"));
		Assert.Equal("second(Clone)", thrown.name);
		Vector3 v = thrown.rigidbody.velocity;
		Assert.InRange(v.x, -3, 3);
		Assert.InRange(v.y, 0, 4);
		Assert.Equal(-5, v.z);
	}

	[Fact]
	public void ExampleClassLaunchesTwoSecondsAfterStartThenEveryThreeTenths()
	{
		GameObject cam = new GameObject("cam");
		ExampleClass launcher = cam.AddComponent<ExampleClass>();
		launcher.mainCam = cam.AddComponent<Camera>();
		launcher.projectile = Ball("shot", new Vector3()).rigidbody;
		Input.mousePosition = new Vector3(600, 150);
		int Shots() => Engine.scene.Count(g => g.name == "shot(Clone)");
		// No shot by frame 57, one by frame 63 and a second by frame 72, three tenths later.
		Run(1.9f);
		Assert.Equal(0, Shots());
		Run(0.2f);
		Assert.Equal(1, Shots());
		Run(0.3f);
		Assert.Equal(2, Shots());
		// A quarter of the 800 x 600 screen right of and below the centre, under a 60 degree field of view.
		float half = MathF.Tan(MathF.PI / 6);
		Assert.All(Engine.scene.Where(g => g.name == "shot(Clone)"), g =>
		{
			Vector3 v = g.rigidbody.velocity;
			// The pointer is 200 px right of 400 and 150 px below 300; with a 4/3 aspect that
			// gives half * 4/3 * 0.5 across and -half * 0.5 up, on a velocity of unit length.
			Assert.Equal(half * 2 / 3, v.x / v.z, 3);
			Assert.Equal(-half / 2, v.y / v.z, 3);
			Assert.Equal(1, v.magnitude, 3);
		});
	}

	[Fact]
	public void DestroyOtherScriptTakesOnlyTheCollider()
	{
		GameObject goal = new GameObject("goal");
		goal.AddComponent<Collider>().radius = 1;
		goal.AddComponent<DestroyOtherScript>();
		// The clone starts 5 units from the goal and closes at 30 units a second, so it reaches
		// the radius-1 collider well within the 0.5 s run.
		GameObject ball = (GameObject)Object.Instantiate(Ball("ball", new Vector3()), new Vector3(0, 0, 5), Quaternion.identity);
		ball.rigidbody.velocity = new Vector3(0, 0, -30);
		Run(0.5f);
		Assert.Null(ball.GetComponent<Collider>());
		// The object itself survives: it converts to true and stays in the scene.
		Assert.True(ball);
		Assert.Contains(ball, Engine.scene);
	}

	[Fact]
	public void OnEnablePlayTweenPlaysOnEachEnable()
	{
		GameObject popup = new GameObject("popup");
		popup.AddComponent<UIPlayTween>();
		TweenAlpha tween = popup.AddComponent<TweenAlpha>();
		tween.enabled = false;
		popup.AddComponent<OnEnablePlayTween>();
		Run(0.1f);
		Assert.True(tween.enabled);
		// Switching the tween off again and cycling the object's active state must turn it back on
		// without any frame passing.
		tween.enabled = false;
		popup.SetActive(false);
		popup.SetActive(true);
		Assert.True(tween.enabled);
	}
}
