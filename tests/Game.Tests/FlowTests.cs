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
		Step(10);
		XGame first = XGame.instance;
		Assert.NotNull(first);

		var scenes = new List<string>();
		System.Action<Scene, LoadSceneMode> seen = (s, m) => scenes.Add(s.name);
		SceneManager.sceneLoaded += seen;
		XSceneLoader.SetEmpty("Empty");
		bool entered = false;
		XMainGame.instance.ToMain(() => { entered = true; XMainGame.instance.OnEnter(); }, false);
		Step(0.5f);
		Assert.False(entered); // the callback waits 1 s after the load
		Step(2);
		SceneManager.sceneLoaded -= seen;

		Assert.True(entered);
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
		Assert.False(XDialogMgr.Instance.IsDialogOpened("shop"));
		Assert.NotEmpty(Object.FindObjectsOfType<XLoadingUiAlpha>()); // input blocked while it opens

		Step(0.5f);
		Assert.True(XDialogMgr.Instance.IsDialogOpened("shop"));
		Assert.Equal(Vector3.one, dialog.transform.localScale);
		Assert.Empty(Object.FindObjectsOfType<XLoadingUiAlpha>());

		Object.Destroy(dialog.gameObject);
		Step(0.1f);
		Assert.False(XDialogMgr.Instance.isAnyDialogOn());
	}
}
