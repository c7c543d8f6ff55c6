/*
 * Named stopwatch component that adds up elapsed milliseconds each frame, either from scaled
 * Time.deltaTime or from real time since startup. Create looks the instance up by a name built
 * from a_name and the realtime flag, so the same name and flag map to the same instance name.
 */
using UnityEngine;

public class XWatch : MonoBehaviour
{
	public static XWatch Create( string a_name, bool is_realtime = false )
	{
		string name = "xwatch_" + a_name;
		if ( is_realtime ) name += "_realtime";
		var w = XInstance.getInstance<XWatch>( name, true );
		w.is_realtime = is_realtime;
		return w;
	}

	private int cur_dt = 0;
	private bool is_realtime = false;
	/// <summary>
	/// Set in Start, so the first realtime delta measures from Start rather than from startup.
	/// </summary>
	private float realtimeSinceStartup = 0;
	public void ToDestroy()
	{
		// Removes the object at once instead of at the end of the frame.
		GameObject.DestroyImmediate( this.gameObject );
	}

	public int ms { get { return this.cur_dt; } }
	/// <summary>
	/// Converts the millisecond total, e.g. 1500 gives 1.5.
	/// </summary>
	public float s { get { return cur_dt / 1000f; } }

	private void Awake()
	{

	}

	private void Start()
	{
		this.realtimeSinceStartup = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		var cur_realtimeSinceStartup = Time.realtimeSinceStartup;
		var delta = cur_realtimeSinceStartup - this.realtimeSinceStartup;
		this.realtimeSinceStartup = cur_realtimeSinceStartup;

		float dt = this.is_realtime ? delta : Time.deltaTime;
		// Each frame is rounded to whole milliseconds before adding, e.g. 16.6 ms adds 17, so
		// rounding error builds up over many frames.
		this.cur_dt += Mathf.RoundToInt( dt * 1000 );
	}

	private void OnDestroy()
	{
	}

}
