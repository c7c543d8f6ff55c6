/*
 * Runs one asset load through XTools3rd.Load_fs_loadid and ties it to a temporary helper
 * GameObject. The helper is created as a sibling of the target object. It is destroyed after
 * either callback runs, and its OnDestroy cancels the stored load id, so destroying the helper by
 * any route also cancels a pending load.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class XAssetLoader : MonoBehaviour
{
	public int loadid = -1;

	public static void Load<T>( string path, GameObject go, Action<T> completed, Action failed = null )
		where T : Object
	{
		// With a null target nothing is loaded, and neither the completed nor the failed callback
		// is ever invoked.
		if ( go == null )
			return;

		GameObject obj = new GameObject();
		obj.name = "XAssetLoader";
		obj.transform.SetParent( go.transform.parent );
		obj.SetActive( true );
		var al = obj.AddComponent<XAssetLoader>();

		Action<T> cb = ( t ) =>
		{
			completed?.Invoke( t );
			GameObject.Destroy( al.gameObject );
		};
		Action fail = () =>
		{
			failed?.Invoke();
			GameObject.Destroy( al.gameObject );
		};
		// The returned id is kept on the helper so that OnDestroy can pass it to Cancel_loadid.
		al.loadid = XTools3rd.Load_fs_loadid( path, go, cb, fail, 10 );
	}

	private void Start()
	{

	}

	private void Update()
	{

	}

	void ScrollCellReturn()
	{
		// Destroying the helper triggers OnDestroy, which cancels the load.
		GameObject.Destroy( this.gameObject );
	}

	private void OnDestroy()
	{
		XTools3rd.Cancel_loadid( loadid );
	}
}
