/*
 * Static helpers load JSON, XML, assets and prefab instances, either synchronously from Resources
 * or disk, or asynchronously through the UnityFS ResourceManager. Each async loader pairs its load
 * callback with a timeout scheduled through XInstance.StartInvokeAfter. Both lambdas capture the
 * same completed and failed variables, and whichever path settles the load nulls them so the later
 * one does nothing. The _loadid variants guard instead with the static dic_loadid registry: the
 * first of load, timeout or Cancel_loadid to remove the id wins. CenterOnItem tweens a
 * ScrollRect's normalizedPosition by the offset between an item's center and its content's center.
 */
using System;
using System.Xml;
using System.IO;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityFS;
using UnityFS.Utils;
using DG.Tweening;
using MoreMountains.NiceVibrations;

public class XTools3rd {

	/// <summary>
	/// Pending load ids. Only the presence of a key matters; a removed key means the load was
	/// settled or cancelled.
	/// </summary>
	private static Dictionary<int ,int> dic_loadid = new Dictionary<int, int>();
	/// <summary>
	/// Next id to hand out. Ids start at 1 and only grow, so 0 is never a live id.
	/// </summary>
	private static int cur_loadid = 1;

	// is_res为true时从Resources加载，否则从文件路径加载 json XML资源加载函数
	public static JsonData loadJsonFile(string path,bool is_res=true){
		// Resources paths leave out the extension. A missing asset or empty text yields null
		// instead of an exception.
		if (is_res) {
			TextAsset ta = Resources.Load<TextAsset> (path);
			if (ta == null)
				return null;

			string res_json = ta.text;
			if (string.IsNullOrEmpty (res_json))
				return null;

			return JsonMapper.ToObject (res_json);
		}

		// On the disk branch a missing file returns null; otherwise the whole file is read and
		// parsed at once.
		if (!File.Exists (path))
			return null;
		
		using (StreamReader sr = new StreamReader (path)) {
			return JsonMapper.ToObject (sr.ReadToEnd ());
		}
	}

	public static XmlDocument loadXmlFile(string path,bool is_res=true){

		XmlDocument doc = new XmlDocument ();
		// With no resolver, XmlDocument does not fetch external DTDs or entities that the document
		// references.
		doc.XmlResolver = null;

		if (is_res) {

			TextAsset ta = Resources.Load<TextAsset> (path);
			if (ta == null)
				return null;

			if (string.IsNullOrEmpty (ta.text))
				return null;

			// Loading from bytes instead of text lets XmlDocument honor the encoding that the XML
			// itself declares.
			using (MemoryStream stream = new MemoryStream (ta.bytes)) {
				doc.Load (stream);
			}


		}else {
			if (!File.Exists (path))
				return null;
			
			byte[] s = File.ReadAllBytes (path);

			// An empty file returns null instead of reaching Load, which throws when there is no
			// root element.
			if (s.Length == 0)
				return null;

			using (MemoryStream stream = new MemoryStream (s)) {
				doc.Load (stream);
			}
		}

		return doc;
	}

	public static void loadJsonFile_fs_async(string path,Action<JsonData> completed,Action failed = null,int timeout = 10){
		// Success nulls failed, so the later timeout is a no-op. If the timeout fires first it
		// nulls completed, so a late load is parsed but not delivered.
		ResourceManager.LoadAsset<TextAsset>(path).completed +=
			(uasset) => {
				TextAsset ta = uasset.GetObject<TextAsset> ();
				if (ta != null) {
					string res_json = ta.text;
					// When the asset exists but its text is empty, neither branch runs, failed
					// stays set, and the timeout reports the failure after timeout seconds.
					if (!string.IsNullOrEmpty (res_json)) {
						JsonData jd = JsonMapper.ToObject (res_json);
						if (completed != null) {
							completed(jd);
							completed = null;
						}
						failed = null;
						return;
					}
				} else {
					Debug.Log("json加载失败：" + path);
					if (failed != null) {
						failed ();
						failed = null;
					}
					completed = null;
				}
			};

		// 防止加载的过程中一直停顿 超时也知道
		XInstance.StartInvokeAfter (() => {
			if(failed != null){
				Debug.Log("json加载失败：" + path);
				failed();
				failed = null;
			}
			completed = null;
		}, timeout);
	}

	public static void loadJsonFiles_fs_async(string[] path,Action<Dictionary<string,JsonData>> completed,Action failed = null,int timeout = 10){
		ResourceManager.LoadAssets(path).completed +=
			(uassets) => {
			List<UAsset> uassetlist = uassets.GetUAssets();
			Dictionary<string,JsonData> jsonlist = new Dictionary<string, JsonData>();
			for(int i=0;i<uassetlist.Count;i++){
				TextAsset ta = uassetlist[i].GetObject<TextAsset>();
				if (ta != null) {
					string res_json = ta.text;
					// An asset with empty text is skipped without failing, so the dictionary,
					// keyed by assetPath, can hold fewer entries than there are paths.
					if (!string.IsNullOrEmpty (res_json)) {
						JsonData jd = JsonMapper.ToObject (res_json);
						if (completed != null) {
							jsonlist.Add(uassetlist[i].assetPath,jd);
						}
					}
				} else {
					// One null asset aborts the whole batch: partial results are dropped and
					// failed runs, even if the other assets loaded.
					Debug.Log("json加载失败：" + uassetlist[i].assetPath);
					if(jsonlist != null && jsonlist.Count > 0)
						jsonlist.Clear();

					jsonlist = null;
					if (failed != null) {
						failed ();
						failed = null;
					}
					completed = null;
					break;
				}
			}
			// Reached only when no asset was null and the timeout has not fired; this is the only
			// place completed is delivered.
			if(completed != null){
				completed(jsonlist);
				completed = null;
				failed = null;
			}
		};

		// 防止加载的过程中一直停顿 超时也知道
		XInstance.StartInvokeAfter (() => {
			if(failed != null){
				Debug.Log("jsons加载失败：" + path);
				failed();
				failed = null;
			}
			completed = null;
		}, timeout);
	}

	public static void loadXmlFile_fs_async(string path,Action<XmlDocument> completed,Action failed = null,int timeout = 10){
		// This uses the callback overload of LoadAsset. Its guarding matches
		// loadJsonFile_fs_async, including the empty-text case that is left to the timeout.
		ResourceManager.LoadAsset<TextAsset>(path, (uasset) => {
			TextAsset ta = uasset.GetObject<TextAsset> ();
			if (ta != null) {
				if (!string.IsNullOrEmpty (ta.text)) {
					XmlDocument doc = new XmlDocument ();
					doc.XmlResolver = null;

					using (MemoryStream stream = new MemoryStream (ta.bytes)) {
						doc.Load (stream);
					}
					if (completed != null) {
						completed(doc);
						completed = null;
					}
					failed = null;
					return;
				}
			} else {
				Debug.Log("xml加载失败：" + path);
				if (failed != null) {
					failed ();
					failed = null;
				}
				completed = null;
			}
		});

		// 防止加载的过程中一直停顿 超时也知道
		XInstance.StartInvokeAfter (() => {
			if(failed != null){
				Debug.Log("xml加载失败：" + path);
				failed();
				failed = null;
			}
			completed = null;
		}, timeout);
	}

	public static void Clone_fs_async(string prefab_name, Action<GameObject> completed, Action failed = null, int timeout = 10)
	{
		ResourceManager.Instantiate (prefab_name).completed += (loader) => {
			if (loader.target != null) {
				loader.target.SetActive (true);

				if (completed != null) {
					completed (loader.target);
					completed = null;
				}
				failed = null;
			} else {
				Debug.Log("prefab加载失败：" + prefab_name);
				if (failed != null) {
					failed ();
					failed = null;
				}
				completed = null;
			}
			// DestroyAfter(0) is called on the loader in both branches, after completed or failed
			// has run.
			loader.DestroyAfter (0);
		};

		// 防止加载的过程中一直停顿 超时也知道
		XInstance.StartInvokeAfter (() => {
			if(failed != null){
				Debug.Log("prefab加载失败：" + prefab_name);
				failed();
				failed = null;
			}
			completed = null;
		}, timeout);
	}

	public static void Load<T>(string path, GameObject go, Action<T> completed, Action failed = null , int timeout = 10,bool falseActiveOnLoad = true) where T : UnityEngine.Object
	{
		// revers records whether this call deactivated go. Only that case is reactivated, and an
		// already inactive go stays inactive.
		bool revers = false;
		if(go.activeSelf && falseActiveOnLoad){
			revers = true;
			go.SetActive (false);
		}
		
		ResourceManager.LoadAsset<T> (path, (uasset) => {
			// If go was destroyed in the meantime this check fails, neither callback runs here,
			// and the timeout reports failure.
			if (go != null) {

				if(revers)
					go.SetActive (true);

				var obj = uasset.GetObject<T>();
				if (obj != null) {
					if (go != null) {
						AssetHandle.UnAttach (go);
						AssetHandle.Attach (go, uasset);
					}
					if (completed != null) {
						completed(obj);
						completed = null;
					}
					failed = null;
					return;
				} else {
					Debug.Log("资源加载失败：" + path);
					if (failed != null) {
						failed ();
						failed = null;
					}
					completed = null;
				}
			}
		});

		// 防止加载的过程中一直停顿 超时也知道
		XInstance.StartInvokeAfter (() => {
			if(failed != null){
				Debug.Log("资源加载失败：" + path);
				failed();
				failed = null;
			}
			completed = null;
		}, timeout);
	}

	public static int Load_fs_loadid<T>(string path,GameObject go,Action<T> completed,Action failed = null , int timeout = 10) where T: UnityEngine.Object
	{
		// The returned id lets the caller call Cancel_loadid, which suppresses both delivery and
		// the timeout failure.
		int loadid = Add_loadid ();
		
		ResourceManager.LoadAsset<T> (path, (uasset) => {

			// Callbacks are not nulled here; removing the id is what makes the load and the
			// timeout exclusive.
			if(Has_loadid(loadid)){

				Cancel_loadid(loadid);

				var obj = uasset.GetObject<T>();
				if (obj != null) {
					if (go != null) {
						AssetHandle.UnAttach (go);
						AssetHandle.Attach (go, uasset);
					}

					if(completed != null)
						completed(obj);

					return;
				} else {
					Debug.Log("资源加载失败：" + path);
					if (failed != null) 
						failed ();
				}
			}
		});

		// 防止加载的过程中一直停顿 超时也知道
		XInstance.StartInvokeAfter (() => {
			// Example: with timeout 10 and no load by then, the id is removed here and failed runs
			// once. A load arriving at second 12 then finds no id and is ignored.
			if(Has_loadid(loadid)){
				Cancel_loadid(loadid);

				Debug.Log("资源加载失败：" + path);
				if(failed != null){
					failed();
				}
			}
		}, timeout);


		return loadid;
	}


	// 实例化 克隆函数
	public static int Clone_fs_loadid(string prefab_name, Action<GameObject> completed, Action failed = null, int timeout = 10){
		int loadid = Add_loadid ();

		ResourceManager.Instantiate (prefab_name).completed += (loader) => {

			if(Has_loadid(loadid)){

				Cancel_loadid(loadid);

				if (loader.target != null) {
					loader.target.SetActive (true);
					if (completed != null) {
						completed (loader.target);
					}
				}else {
					Debug.Log("预制加载失败：" + prefab_name);
					if (failed != null) {
						failed ();
					}
					loader.DestroyAfter (0);
					return;
				}

			}
			// A clone that arrives after a timeout or cancel is neither activated nor delivered,
			// but DestroyAfter(0) still runs on its loader.
			loader.DestroyAfter (0);
		};

		// 防止加载的过程中一直停顿 超时也知道
		XInstance.StartInvokeAfter (() => {
			if(Has_loadid(loadid)){
				Cancel_loadid(loadid);

				Debug.Log("预制加载失败：" + prefab_name);
				if(failed != null){
					failed();
				}
			}
		}, timeout);

		return loadid;
	}

	public static int[] Clone_fs_loadid_s(string[] prefab_name_s, Action<Dictionary<string,GameObject>> completed, Action failed = null, int timeout = 10){
		List<int> loadids = new List<int>();
		Dictionary<string,GameObject> loadid_to_obj = new Dictionary<string, GameObject>();

		// validc counts the non-empty names, and completed fires once that many instances have
		// arrived. For example, a, empty, b gives 2. With no non-empty names, completed never
		// runs.
		int validc = 0;
		for (int i = 0; i < prefab_name_s.Length; i++) {
			if (!string.IsNullOrEmpty (prefab_name_s [i])) {
				validc++;
			}
		}

		for (int i = 0; i < prefab_name_s.Length; i++) {

			string prefab_name = prefab_name_s [i];
			if (string.IsNullOrEmpty (prefab_name))
				continue;

			int loadid = Clone_fs_loadid (
				prefab_name,
				(GameObject go) => {
					// Each instance is deactivated and moved to the scene root. Root objects have
					// a null parent, so SetParent receives null. The active scene must have at
					// least one root object, or the index throws.
					go.SetActive(false);
					go.transform.SetParent(SceneManager.GetActiveScene().GetRootGameObjects()[0].transform.parent);
					// Names are dictionary keys, so a name listed twice makes Add throw when its
					// second instance arrives.
					loadid_to_obj.Add(prefab_name,go);
					if(validc == loadid_to_obj.Count){
						if(completed != null)
							completed(loadid_to_obj);
					}
				},
				() => {
					// The first failure cancels every id issued so far, which silences the other
					// clones' callbacks and timeouts. It then destroys the instances already
					// collected.
					Cancel_loadid_s(loadids.ToArray());
					foreach(var kvp in loadid_to_obj){
						UnityEngine.Object.Destroy(kvp.Value);
					}
					if(failed != null)
						failed();
				},
				timeout
			);
			loadids.Add (loadid);
		}

		return loadids.ToArray ();
	}

	public static void Cancel_loadid(int id){
		if (dic_loadid.ContainsKey (id)) {
			dic_loadid.Remove (id);
		}
	}

	public static void Cancel_loadid_s(int[] id_s){
		for(int i=0;i<id_s.Length;i++){
			Cancel_loadid (id_s [i]);
		}
	}

	public static int Add_loadid(){
		// Post-increment: the first call returns 1 and leaves cur_loadid at 2.
		int nextId = cur_loadid++;
		dic_loadid.Add (nextId, 1);
		return nextId;
	}

	public static bool Has_loadid(int id){
		return dic_loadid.ContainsKey (id);
	}

	// 停止当前的下载
	public static void UnityFSStopAllDownload()
	{
		JobScheduler.Clear ();
	}

	public static void vibration(){
		MMVibrationManager.Haptic(HapticTypes.Selection);
	}


	public static void CenterOnItem(RectTransform target, float time)
    {
        // This expects target's parent, grandparent and great-grandparent to be, in order, the
        // RectTransform used as viewport, the one used as content, and the ScrollRect holder.
        // Otherwise the casts give null and a later access throws.
        RectTransform viewport = target.parent as RectTransform;
        RectTransform content = target.parent.parent as RectTransform;
       var scrollRect = target.parent.parent.parent.GetComponent<ScrollRect>();

        // Both centers are converted into the ScrollRect's local space, so their difference is in
        // its units.
        Vector3 itemPos = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(target));
        Debug.Log("Item Anchor Pos In Scroll: " + itemPos);
        Vector3 targetPos = GetWorldPointInWidget(scrollRect.GetComponent<RectTransform>(), GetWidgetWorldPoint(content));
        Debug.Log("Target Anchor Pos In Scroll: " + targetPos);

        var diff = targetPos - itemPos;
        diff.z = 0;
        // Dividing by viewport size minus content size turns a distance into a normalized scroll
        // step. With diff.x 50 and widths 200 and 400, the step is -0.25, so x grows by 0.25.
        var normalizedDifference = new Vector2(
        diff.x / (viewport.rect.width-content.rect.width),
    diff.y / (viewport.rect.height - content.rect.height));
        //减去normalizedDifference，不然会出现判断为左或为右的误差情况。即在预期为最左或最右的时候，又反向滚动了一点点。导致判断失效
        Vector2 newNormalizedPosition = scrollRect.normalizedPosition - normalizedDifference;
        // Clamping keeps the tween target inside the valid 0 to 1 scroll range.
        newNormalizedPosition.x = Mathf.Clamp01(newNormalizedPosition.x);
        newNormalizedPosition.y = Mathf.Clamp01(newNormalizedPosition.y);
        DOTween.To(() => scrollRect.normalizedPosition, x => scrollRect.normalizedPosition = x, newNormalizedPosition, time);
    }
    static Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        //pivot position + item size has to be included
        var pivotOffset = new Vector3(
            (0.5f - target.pivot.x) * target.rect.size.x,
            (0.5f - target.pivot.y) * target.rect.size.y,
            0f);
        var localPosition = target.localPosition + pivotOffset;
        // localPosition is expressed in the parent's space, so the parent transforms it to world
        // space.
        return target.parent.TransformPoint(localPosition);
    }
    static Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }
}
