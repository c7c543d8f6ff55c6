/*
 * Drives scene changes, dialogs and the enter cut scene in-process, stepping frames and checking
 * which scenes load, which objects exist and when callbacks fire. Each test calls NewEngine first,
 * so no scene, dialog or loading overlay carries over from an earlier test.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using static EngineRun;

public class FlowTests
{
	[Fact]
	public void ToMainWithoutTheCutSceneGoesThroughTheEmptySceneIntoANewFight()
	{
		NewEngine();
		SceneManager.LoadScene("Boot");
		// Ten seconds lets Boot reach the fight, so there is a first XGame to compare the new one
		// against.
		Step(10);
		XGame first = XGame.instance;
		Assert.NotNull(first);

		var scenes = new List<string>();
		// Records each loaded scene's name in load order; it is unhooked after stepping so the
		// handler does not outlive the test.
		System.Action<Scene, LoadSceneMode> seen = (s, m) => scenes.Add(s.name);
		SceneManager.sceneLoaded += seen;
		XSceneLoader.SetEmpty("Empty");
		bool entered = false;
		// false skips the cut scene, and the callback calls OnEnter itself, as a caller of ToMain
		// has to.
		XMainGame.instance.ToMain(() => { entered = true; XMainGame.instance.OnEnter(); }, false);
		Step(0.5f);
		Assert.False(entered); // the callback waits 1 s after the load
		Step(2);
		SceneManager.sceneLoaded -= seen;

		Assert.True(entered);
		// Exactly two loads, in this order: the empty scene set just before, then Fight.
		Assert.Equal(new[] { "Empty", "Fight" }, scenes);
		Assert.NotSame(first, XGame.instance);
		Assert.NotNull(Object.FindObjectOfType<XGameMono>().GetComponent<XGame>());
		Assert.NotNull(XMainFightUi.instance);
		Assert.Empty(Object.FindObjectsOfType<XLoadingUiBase>());
		Assert.Empty(Object.FindObjectsOfType<XCutSceneUi>());
	}

	[Fact]
	public void ADialogCountsOnceItsOpeningEndsAndUntilItGoes()
	{
		NewEngine();
		var dialog = new GameObject("dialog").AddComponent<XDialog>();
		dialog.dialog_name = "shop";
		Step(0.1f);
		// At 0.1 s the opening animation is still running, so the manager does not count the
		// dialog yet.
		Assert.False(XDialogMgr.Instance.IsDialogOpened("shop"));
		Assert.NotEmpty(Object.FindObjectsOfType<XLoadingUiAlpha>()); // input blocked while it opens

		Step(0.5f);
		Assert.True(XDialogMgr.Instance.IsDialogOpened("shop"));
		Assert.Equal(Vector3.one, dialog.transform.localScale);
		Assert.Empty(Object.FindObjectsOfType<XLoadingUiAlpha>());

		Object.Destroy(dialog.gameObject);
		Step(0.1f);
		Assert.False(XDialogMgr.Instance.isAnyDialogOn());

		// Closed while still opening, with or without its animation: its input block goes with it.
		foreach (bool anim in new[] { true, false })
		{
			var early = new GameObject("dialog").AddComponent<XDialog>();
			early.need_open_anim = anim;
			// A single frame, so the dialog is destroyed before its opening can finish.
			Engine.Step(1f / 30f);
			Object.Destroy(early.gameObject);
			Step(1);
			Assert.Empty(Object.FindObjectsOfType<XLoadingUiAlpha>());
		}
	}

	[Fact]
	public void TheEnterCutSceneFadesItsOwnImage()
	{
		NewEngine();
		bool done = false;
		XCutSceneUi.Open(XCutSceneUi.enter, null, () => done = true);
		Step(0.5f);
		var view = Object.FindObjectOfType<CutSceneUi>();
		Assert.True(view.enter_img.gameObject.activeInHierarchy);
		Assert.False(view.out_fade_black_bg.activeSelf);
		// Alpha strictly between 0.1 and 0.9 at half a second shows the fade is midway and runs on
		// enter_img, while the black background stays off.
		Assert.InRange(view.enter_img.color.a, 0.1f, 0.9f);
		Step(1);
		Assert.True(done);
	}
}
