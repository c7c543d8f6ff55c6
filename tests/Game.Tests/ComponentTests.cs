using System;
using System.IO;
using System.Linq;
using MyPathMove;
using UnityEngine;
using UnityEngine.UI;
using static EngineRun;

// Components a scene or prefab places: attached on the engine stand-in and driven by its frames.
public class ComponentTests
{
	const float Dt = 1f / 30f;

	// A fresh engine with a resource root holding only the given prefabs.
	static void Fresh(params (string name, string text)[] prefabs)
	{
		Engine.Reset();
		string root = Path.Combine(Path.GetTempPath(), "tdgame-comp-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(root);
		foreach (var (name, text) in prefabs) File.WriteAllText(Path.Combine(root, name + ".prefab"), text);
		Engine.dataPath = Path.Combine(root, "data");
		Engine.resourcesRoot = root;
	}

	[Fact]
	public void PathMoversWalkBrakeAndStop()
	{
		Fresh(("dtpath", ".: DOTweenPath(duration=2)\nw1 @ 0 0 4\nw2 @ 4 0 4\n"),
			("sws", ".: PathManager\nw0 @ 0 0 0\nw1 @ 0 0 3\nw2 @ 3 0 3\n"),
			("group", ".: PathGroup\na: PathBase\na/p0\na/p1 @ 3 0 0\nb: PathBase\nb/p0 @ 3 0 0\nb/p1 @ 3 0 4\n"));

		// DOTweenPathMove: the target follows the path, a brake ramps it to a standstill, a stop removes the path.
		var target = new GameObject("target");
		var pm = DOTweenPathMove.Create(target.transform, "dtpath", new Vector3(1, 0, 1), Quaternion.identity);
		pm.StartPathMove(0.2f);
		Step(0.5f);
		Assert.Equal(1f, target.transform.position.x, 3);
		Assert.InRange(target.transform.position.z, 2f, 4f);
		bool braked = false, stopped = false;
		pm.PausePathMove(0.3f, () => braked = true);
		Step(0.5f);
		Vector3 held = target.transform.position;
		Step(0.3f);
		Assert.True(braked);
		Assert.Equal(held, target.transform.position);
		pm.StopPathMove(0f, () => stopped = true);
		Engine.Step(Dt);
		Assert.True(stopped && pm == null);

		// SWS_SplineMove.CreateOnce: walks to the last waypoint, calls back and removes its path object.
		var mover = new GameObject("mover");
		bool done = false;
		var sm = SWS_SplineMove.CreateOnce(mover.transform, "sws", Vector3.zero, Quaternion.identity, () => done = true, 6f);
		sm.StartPathMove();
		Step(2f);
		Assert.True(done && sm == null);
		Assert.Equal(new Vector3(3, 0, 3), mover.transform.position);

		// PathMove over a PathGroup of two routes through their children: the joint point is kept once,
		// distance is measured along the route and the walk ends at its last point.
		var group = XTools.Clone("group").GetComponent<PathGroup>();
		var walker = new GameObject("walker").AddComponent<PathMove>();
		walker.path_s.Add(group);
		walker.distance = 5;
		Step(0.1f);
		Assert.Equal(3, group.getPoints().Count);
		Assert.Equal(new Vector3(3, 0, 2), walker.transform.position);
		walker.distance = 9;
		Step(0.1f);
		Assert.Equal(new Vector3(3, 0, 4), walker.transform.position);
	}

	[Fact]
	public void PathMoverRampsEndWhenCancelledAndKeepTheTargetSpeedFacingAndChild()
	{
		Fresh(("dtpath", ".: DOTweenPath(duration=2)\nw1 @ 4 0 0\n"),
			("sws", ".: PathManager\nw0 @ 0 0 0\nw1 @ 6 0 0\nw2 @ 12 0 0\n"));

		// DOTweenPathMove: a start ramp cut short by a pause no longer drives the restarted path's time scale.
		var pm = DOTweenPathMove.Create(new GameObject("target").transform, "dtpath", Vector3.zero, Quaternion.identity);
		pm.StartPathMove(1f, 2f);
		Step(0.2f);
		pm.PausePathMove();
		pm.StartPathMove();
		Step(0.5f);
		Assert.Equal(1f, pm.MyPathTween.timeScale);

		// A child target outlives the path that carried it.
		var child = new GameObject("child");
		DOTweenPathMove.CreateOnce(child.transform, "dtpath", Vector3.zero, Quaternion.identity, true).StartPathMove();
		Step(2.5f);
		Assert.True(child != null);
		Assert.Equal(new Vector3(4, 0, 0), child.transform.position);

		// SWS_SplineMove: a restart after a brake ramps back to the speed it had, a brake ends a start ramp
		// still running, and a mover standing at its path's end keeps facing the way it walked.
		var mover = new GameObject("mover");
		var sm = SWS_SplineMove.Create(mover.transform, "sws", Vector3.zero, Quaternion.identity, null, 3f, true);
		sm.StartPathMove();
		Step(1f);
		sm.PausePathMove(0.3f);
		Step(0.5f);
		float x = mover.transform.position.x;
		sm.StartPathMove(0.3f);
		Step(0.5f);
		Assert.Equal(3f, sm.MyPath.speed);
		Assert.True(mover.transform.position.x > x + 0.5f);
		sm.PausePathMove(0.3f);
		Step(0.5f);
		sm.StartPathMove(1f);
		Step(0.2f);
		sm.PausePathMove(0.3f);
		Step(1f);
		Assert.Equal(0f, sm.MyPath.speed);
		sm.StartPathMove();
		Step(5f);
		Assert.Equal(new Vector3(12, 0, 0), mover.transform.position);
		Assert.Equal(90f, mover.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void LookAtTargetFacesItsTargetWithNoFrameRateSet()
	{
		Fresh();
		Application.targetFrameRate = -1;
		var look = new GameObject("looker").AddComponent<LookAtTarget>();
		look.target = new GameObject("aim").transform;
		look.target.position = new Vector3(5, 0, 5);
		Step(0.5f);
		Assert.True(look.IsLookAt());
	}

	[Fact]
	public void CameraControlPansInsideItsBoundsAndMovesToAPoint()
	{
		Fresh();
		new GameObject("es").AddComponent<UnityEngine.EventSystems.EventSystem>();
		var ground = new GameObject("camera_plane");
		ground.transform.position = new Vector3(0, -0.5f, 0);
		ground.AddComponent<BoxCollider>().size = new Vector3(500, 1, 500);
		var cam = new GameObject("cam");
		cam.transform.position = new Vector3(0, 20, -20);
		cam.transform.rotation = Quaternion.Euler(45, 0, 0);
		var cc = cam.AddComponent<XCameraControl>();
		Engine.Step(Dt);
		Assert.Equal(new Vector3(0, 20, -12), cam.transform.position);   // default (0, 0) clamped to min_posZ

		// Long drags toward the lower left pan right and forward until the bounds hold the camera.
		for (int i = 0; i < 40; i++)
			foreach (var (phase, pos) in new[] { (TouchPhase.Began, new Vector2(1000, 1000)), (TouchPhase.Moved, Vector2.zero) })
			{
				Engine.mousePosition = pos;
				Engine.SetTouches(new Touch { position = pos, phase = phase });
				Engine.Step(Dt);
			}
		Assert.Equal(new Vector3(25, 20, 97), cam.transform.position);
		// A finger held without moving counts as held.
		Engine.SetTouches(new Touch { position = Vector2.zero, phase = TouchPhase.Stationary });
		Engine.Step(Dt);
		Assert.True(XTouch.GetMouseButton());

		// MoveToPos keeps the height and ends over the ground point, offset as the camera looks at it.
		cc.MoveToPos(1f, new Vector3(10, 0, 30));
		Step(1.1f);
		Vector3 end = cam.transform.position;
		Assert.Equal(10f, end.x, 2);
		Assert.Equal(20f, end.y, 2);
		Assert.Equal(10f, end.z, 2);
	}

	[Fact]
	public void AnOrthographicCameraAdaptsItsSizeToATallerScreen()
	{
		const string adapt = "XOrthogonalCamAdapt(standard_width=1080; standard_height=1920)";
		Fresh(("ortho", ".: Camera(orthographic=true; orthographicSize=5), " + adapt + "\n"),
			("persp", ".: Camera(orthographicSize=5), " + adapt + "\n"));
		var ortho = XTools.Clone("ortho").GetComponent<Camera>();
		var persp = XTools.Clone("persp").GetComponent<Camera>();
		Screen.SetResolution(1080, 2340, true);
		try
		{
			Engine.Step(Dt);
			Assert.Equal(5f * 2340 / 1920, ortho.orthographicSize, 3);
			Assert.Equal(5f, persp.orthographicSize);
			ortho.GetComponent<XOrthogonalCam>().DOOrthoSize(8, 1);
			Step(1.1f);
			Assert.Equal(8f * 2340 / 1920, ortho.orthographicSize, 3);
		}
		finally { Screen.SetResolution(1080, 1920, true); }
	}

	public class ScrollTestCell : MonoBehaviour
	{
		public int idx = -1;
		public string item;
		void ScrollCellIndex(int i) { idx = i; }
		void ScrollCellContent(string s) { item = s; }
	}

	[Fact]
	public void LoopListFillsTheViewAndRecyclesCellsAsItScrolls()
	{
		Fresh(("list", ".: RectTransform(sizeDelta=300 350), LoopVerticalScrollRect\ncontent: RectTransform\n"),
			("cell", ".: ScrollTestCell, Text(fontSize=100; text=1)\n"));   // one line of 100-pixel text: cells 100 high
		var list = XTools.Clone("list").GetComponent<LoopVerticalScrollRect>();
		list.prefabSource.prefabName = "cell";
		list.prefabSource.poolSize = 3;
		list.totalCount = 50;
		Engine.Step(Dt);
		list.RefillCells();
		Engine.Step(Dt);
		int[] Cells() => list.content.Cast<Transform>().Select(t => t.GetComponent<ScrollTestCell>().idx).ToArray();
		Assert.Equal(new[] { 0, 1, 2, 3 }, Cells());

		for (int i = 0; i < 20; i++)
		{
			list.content.anchoredPosition += new Vector2(0, 100);
			Engine.Step(Dt);
		}
		Assert.Equal(new[] { 19, 20, 21, 22, 23 }, Cells());
		// Cells are reused: the pool never made more than the view needs plus its spares.
		Assert.Equal(8, list.content.childCount + GameObject.Find("ResourceManager").transform.GetChild(0).childCount);

		// A jump farther than the content recycles every cell at once: the view's top was 2000 into the
		// list (cell 19 plus 100), so 1500 back shows cells 5 to 8 (500 to 850).
		list.content.anchoredPosition -= new Vector2(0, 1500);
		Engine.Step(Dt);
		Assert.Equal(new[] { 5, 6, 7, 8 }, Cells());

		// A list given an array source fills each cell with its item.
		var named = XTools.Clone("list").GetComponent<LoopVerticalScrollRect>();
		named.prefabSource.prefabName = "cell";
		named.dataSource = new LoopScrollArraySource<string>(new[] { "a", "b", "c" });
		named.totalCount = 3;
		Engine.Step(Dt);
		named.RefillCells();
		Engine.Step(Dt);
		Assert.Equal(new[] { "a", "b", "c" }, named.content.Cast<Transform>().Select(t => t.GetComponent<ScrollTestCell>().item));
	}

	[Fact]
	public void AHorizontalLoopListJumpedPastItsEndShowsItsCellsAgain()
	{
		// Five cells in columns of three: the second column holds two.
		Fresh(("list", ".: RectTransform(sizeDelta=300 350), LoopHorizontalScrollRect\ncontent: RectTransform, GridLayoutGroup(constraint=FixedRowCount; constraintCount=3)\n"),
			("cell", ".: RectTransform, ScrollTestCell\n"));
		var list = XTools.Clone("list").GetComponent<LoopHorizontalScrollRect>();
		list.prefabSource.prefabName = "cell";
		list.totalCount = 5;
		Engine.Step(Dt);
		list.RefillCells();
		Engine.Step(Dt);
		int[] Cells() => list.content.Cast<Transform>().Select(t => t.GetComponent<ScrollTestCell>().idx).OrderBy(i => i).ToArray();
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Cells());

		// A fast scroll leaves the view wholly right of the content.
		list.content.anchoredPosition -= new Vector2(1000, 0);
		Engine.Step(Dt);
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Cells());
	}
}
