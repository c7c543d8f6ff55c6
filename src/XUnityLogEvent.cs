/*
 * Unity's log stream is hooked at Awake, and each error or exception is forwarded to AirLog39.Err.
 * The report is formatted with the watch time, version, pid, did and a fixed android platform tag.
 * Init supplies the identifiers; before it runs, they format as empty text. OnlyOnce limits
 * forwarding to the first report.
 */
using System;
using System.Text;
using UnityEngine;

public class XUnityLogEvent:MonoBehaviour
{
	public bool OnlyOnce = false;
	private bool logged = false;
	private string version;
	private string pid;
	private string did;

	private XWatch watch;

	private static XUnityLogEvent instance_;//eg:单例template
	public static XUnityLogEvent instance { get { return XUnityLogEvent.instance_; } }

	public void Init(string version, string pid, string did)
	{
		this.version = version;
		this.pid = pid;
		this.did = did;
	}

	void Awake()
	{
		// The last instance to wake becomes instance, and it survives scene loads.
		instance_ = this;
		DontDestroyOnLoad(this.gameObject);
		Application.logMessageReceived += HandleLog;
		watch = XWatch.Create("XUnityLogEvent");
	}
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	void HandleLog(string condition, string stackTrace, LogType type)
	{
		if(OnlyOnce && logged){
			return;
		}
		if(type == LogType.Error || type == LogType.Exception){
			int onlinetime = (int)watch.s;
			// This message is dropped before logged is set, so it does not use up an OnlyOnce
			// report.
			if(condition == "Releasing render texture that is set as Camera.targetTexture!"){
				return;
			}
			string platforms = "android";
			string msg = String.Format("onlinetime = {0} \n condition = {1} \n stackTrace = {2} \n type = {3} \n version = {4} \n pid = {5} \n did = {6} \n platform = {7}",onlinetime.ToString(),condition,stackTrace,type,version,pid,did,platforms);
			SendLog(msg);
			logged = true;
		}
	}

	private StringBuilder logBuilder = new StringBuilder();
	void SendLog(string message)
	{
		logBuilder.Clear().Append(message);
		string msg = logBuilder.ToString();
		// Debug.Log re-enters HandleLog as LogType.Log, which the type check ignores, so this does
		// not loop.
		Debug.Log("upload error log" + msg);
		AirLog39.Err("[cybemex] "+msg);
	}
}
