using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.SceneUtils;
using Xunit;

// Each component added to an object, its fields set as a scene would, frames run.
public class ComponentTests
{
	/// <summary>
	/// Reset first so no object, scene or input from an earlier test survives; the build runs
	/// inside the load, so its objects exist as the scene's own.
	/// </summary>
	static void Scene(Action build)
	{
		EngineHost.Reset();
		EngineHost.RegisterScene("test", build);
		EngineHost.LoadScene("test");
	}

	static Camera MainCamera(Vector3 at)
	{
		GameObject cam = new GameObject("Camera") { tag = "MainCamera" };
		cam.transform.position = at;
		return cam.AddComponent<Camera>();
	}

	/// <summary>
	/// Vectors count as equal within 0.01 of length, which absorbs float error from stepping.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual); }

	[Fact]
	public void BillboardFacesTheMainCamera()
	{
		CameraFacingBillboard b = null;
		// Camera at z 10 and billboard at the origin, so facing the camera means forward is +z.
		Scene(() => { MainCamera(new Vector3(0, 0, 10)); b = new GameObject("b").AddComponent<CameraFacingBillboard>(); });
		EngineHost.Step(0.1f);
		Near(Vector3.forward, b.transform.forward);
	}

	[Fact]
	public void OrbitTurnsAboutTheTargetsFirstPlace()
	{
		CameraOrbit o = null;
		GameObject target = null;
		Scene(() =>
		{
			target = new GameObject("target");
			o = new GameObject("orbit").AddComponent<CameraOrbit>();
			o.transform.position = new Vector3(10, 0, 0);
			o.target = target;
		});
		EngineHost.Step(0.5f);
		// The target moves after the first half second, yet the orbit still centres on the origin:
		// it keeps the target's first place.
		target.transform.position = new Vector3(100, 0, 0);
		EngineHost.Step(0.5f);
		// 20 degrees about the down axis over the two half-second steps, starting from (10, 0, 0).
		Near(Quaternion.AngleAxis(20, Vector3.down) * new Vector3(10, 0, 0), o.transform.position);
	}

	[Fact]
	public void CombineChildrenMergesMeshesWhereTheyStand()
	{
		GameObject root = null;
		MeshRenderer first = null;
		Scene(() =>
		{
			root = new GameObject("root");
			// The root sits at x 5, yet the expected vertices carry no x 5: the merged mesh lives
			// in the root's own space.
			root.transform.position = new Vector3(5, 0, 0);
			Material m = new Material("m");
			for (int i = 0; i < 2; i++)
			{
				GameObject child = new GameObject("c" + i);
				child.transform.SetParent(root.transform, false);
				child.transform.localPosition = new Vector3(0, i + 1, 0);
				child.AddComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { Vector3.zero, Vector3.right, Vector3.up }, triangles = new[] { 0, 1, 2 } };
				MeshRenderer r = child.AddComponent<MeshRenderer>();
				r.sharedMaterial = m;
				first = first ?? r;
			}
			root.AddComponent<CombineChildren>();
		});
		EngineHost.Step(0.1f);
		Mesh combined = root.transform.Find("Combined mesh").GetComponent<MeshFilter>().sharedMesh;
		// Child 0 sits at local y 1, so its vertex (1, 0, 0) lands at (1, 1, 0).
		Near(new Vector3(1, 1, 0), combined.vertices[1]);
		// Child 1 sits at local y 2; its third vertex (0, 1, 0) becomes index 5 at (0, 3, 0).
		Near(new Vector3(0, 3, 0), combined.vertices[5]);
		// The second mesh's indices are shifted by the three vertices of the first.
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, combined.triangles);
		Assert.False(first.enabled);
	}

	[Fact]
	public void ImpactPushesAwayAndNeverDown()
	{
		ImpactReceiver r = null;
		Scene(() => { r = new GameObject("r").AddComponent<ImpactReceiver>(); r.gameObject.AddComponent<CharacterController>(); });
		EngineHost.Step(0.02f);
		// The impact points down, but the checks below expect y to rise, not fall.
		r.AddImpact(new Vector3(1, -1, 0));
		EngineHost.Run(1f, 0.02f);
		Assert.True(r.transform.position.x > 1f && r.transform.position.y > 1f);
		Vector3 stopped = r.transform.position;
		// A second idle second must not move it: the impact has died out by then.
		EngineHost.Run(1f, 0.02f);
		Near(stopped, r.transform.position);
	}

	[Fact]
	public void LaserSightDrawsToWhatIsAimedAtWhileTheRightButtonIsHeld()
	{
		LaserSight sight = null;
		Scene(() =>
		{
			MainCamera(Vector3.zero);
			// A unit box at z 10, so its near face is at z 9.5, where the line must end.
			new GameObject("wall").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 10);
			sight = new GameObject("sight").AddComponent<LaserSight>();
			sight.muzzle = new GameObject("muzzle");
		});
		LineRenderer line = sight.GetComponent<LineRenderer>();
		// Mouse button 1 is the right button.
		EngineHost.SetMouseButton(1, true);
		EngineHost.Step(0.1f);
		Assert.True(line.enabled);
		Near(new Vector3(0, 0, 9.5f), line.GetPosition(1));
		EngineHost.SetMouseButton(1, false);
		EngineHost.Step(0.1f);
		Assert.False(line.enabled);
	}

	[Fact]
	public void LevelResetReloadsTheScene()
	{
		Scene(() => new GameObject("reset").AddComponent<LevelReset>());
		GameObject first = GameObject.Find("reset");
		first.GetComponent<LevelReset>().OnPointerClick(new PointerEventData());
		EngineHost.Step(0.1f);
		// Unity's == reports a destroyed object as null though the C# reference is still set;
		// Assert.Null would not see it.
		Assert.True(first == null);
		Assert.NotNull(GameObject.Find("reset"));
	}

	[Fact]
	public void ParticleHitDestroysTheObject()
	{
		GameObject g = null;
		Scene(() => { g = new GameObject("p"); g.AddComponent<ParticleDestroyOnCollision>(); });
		EngineHost.Send(g, "OnParticleCollision", new GameObject("other"));
		EngineHost.Step(0.1f);
		// Compared with == for the same reason: the object is destroyed, not unreferenced.
		Assert.True(g == null);
	}

	[Fact]
	public void RotateAroundTurnsTwentyDegreesASecond()
	{
		RotateAround r = null;
		Scene(() => r = new GameObject("r").AddComponent<RotateAround>());
		// Ten steps of 0.1 make one second, so 20 degrees is the turn for one second.
		EngineHost.Run(1f, 0.1f);
		Near(Quaternion.AngleAxis(20, Vector3.up) * Vector3.forward, r.transform.forward);
	}

	[Fact]
	public void ScreenshotWritesAPngOfTheMainCamera()
	{
		string folder = Path.GetFullPath(Application.dataPath + "/..");
		// Old screenshots are removed so Single below finds exactly the one this run writes.
		foreach (string f in Directory.GetFiles(folder, "screenshot__*.png")) File.Delete(f);
		EngineHost.Reset();
		EngineHost.SetScreen(64, 48);
		EngineHost.RegisterScene("test", () => { MainCamera(Vector3.zero); new GameObject("s").AddComponent<TakeScreenshot>(); });
		EngineHost.LoadScene("test");
		EngineHost.Step(0.1f);
		byte[] png = File.ReadAllBytes(Directory.GetFiles(folder, "screenshot__*.png").Single());
		// The file must open with the PNG signature.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png.Take(4).ToArray());
		// In a PNG the width is big-endian in bytes 16 to 19, the first field of IHDR; 64 is the
		// screen width set above.
		Assert.Equal(64, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
		// Both must be put back after the capture, or the camera would keep drawing off screen.
		Assert.Null(Camera.main.targetTexture);
		Assert.Null(RenderTexture.active);
	}

	[Fact]
	public void CloseOpenAndRemoveObjectToggleTheirObject()
	{
		TestDrawCall draw = null;
		Testing testing = null;
		Scene(() =>
		{
			draw = new GameObject("d").AddComponent<TestDrawCall>();
			draw.go3 = new GameObject("go3");
			testing = new GameObject("t").AddComponent<Testing>();
			testing.g28 = new GameObject("g28");
		});
		draw.CloseOpen(3);
		// No object is set for 8; the call must pass without throwing.
		draw.CloseOpen(8);
		testing.removeObject(28);
		Assert.False(draw.go3.activeSelf);
		Assert.False(testing.g28.activeSelf);
		// A second call for the same number turns the object back on.
		testing.removeObject(28);
		Assert.True(testing.g28.activeSelf);
	}

	class Receiver : MonoBehaviour
	{
		public Transform target;
		/// <summary>
		/// Private, so the placer can reach it only by name.
		/// </summary>
		void SetTarget(Transform t) { target = t; }
	}

	[Fact]
	public void ClickPlacesTheTargetOffTheHitSurfaceAndTellsTheReceiver()
	{
		PlaceTargetWithMouse place = null;
		Receiver receiver = null;
		Scene(() =>
		{
			MainCamera(Vector3.zero);
			new GameObject("wall").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, 10);
			place = new GameObject("marker").AddComponent<PlaceTargetWithMouse>();
			receiver = new GameObject("receiver").AddComponent<Receiver>();
			place.setTargetOn = receiver.gameObject;
		});
		EngineHost.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		EngineHost.SetMouseButton(0, true);
		EngineHost.Step(0.1f);
		// The ray from the screen centre hits the wall face at z 9.5; the marker lands 1.5 short
		// of it, toward the camera.
		Near(new Vector3(0, 0, 8f), place.transform.position);
		Assert.Same(place.transform, receiver.target);
	}
}
