/*
 * Loads scenes one at a time through a lazily created singleton component. Load can route through
 * a configured intermediate scene, unloading unused assets between the two loads. LoadScene is a
 * coroutine that holds activation behind a loading overlay and invokes the callback only after the
 * target scene is active.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

public class XSceneLoader : MonoBehaviour
{
	private string emptySceneName = "";

	static XSceneLoader instance_;
	bool isLoadIng = false;

	public static void Load(string scene_name, Action cb)
	{
		if(instance.isLoadIng)
		{
			return;
		}
		string empty = instance.emptySceneName;
		// With no intermediate scene set, or when it is the target itself, the target loads
		// directly; otherwise the target load starts from the first load's callback.
		if(string.IsNullOrEmpty(empty)||empty.Equals(scene_name))
		{
			instance.StartCoroutine(instance.LoadScene(scene_name, cb));
		}
		else
		{
			instance.StartCoroutine(instance.LoadScene(empty, delegate() {
				Resources.UnloadUnusedAssets();
				instance.StartCoroutine(instance.LoadScene(scene_name, cb));
			}));
		}
	}

	public static void SetEmpty(string emptySceneName)
	{
		instance.emptySceneName = emptySceneName;
	}

    static XSceneLoader instance
    {
        get
        {
            if (instance_ == null)
            {
                instance_ = XInstance.getInstance<XSceneLoader>();
            }
            return instance_;
        }
    }

	
	public IEnumerator LoadScene(string scene_name, Action cb)
	{
		isLoadIng = true;
		Debug.Log("LoadScene"+scene_name);

        XUpdate.Clear();
        XCd.Clear();
        XLater.Clear();

        XLoadingUiBase loading = XLoadingUiAlpha.Open(0.0f);
        loading.flag = "XSceneLoader";
        //这里默认加载了
		AsyncOperation async = SceneManager.LoadSceneAsync(scene_name);
		//设置不允许自动加载
		async.allowSceneActivation = false;
		//判断async是否加载完毕
		while (!async.isDone && async.progress < 0.9f)
		{
            Debug.Log("LoadScene" + scene_name + async.progress);
            yield return new WaitForEndOfFrame();
		} 
        loading?.Close();
		async.allowSceneActivation = true;

        while (!async.isDone)
        {

            Debug.Log("LoadScene" + scene_name + async.progress);
            yield return new WaitForEndOfFrame();
        }
		XUpdate.GameSpeed();
		Debug.Log("LoadScene"+scene_name+"   ok");
		isLoadIng = false;
		if(cb!=null)
		{
			cb();
		}
	}
}
