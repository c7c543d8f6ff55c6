/*
 * Each request is one form-encoded POST on a fresh GameObject that carries this component and
 * destroys itself once the reply is handled. The static send creates the object, and _send stores
 * the message id and header and starts the PostRequest coroutine. The outcome goes to XWTools: a
 * parsed reply to on_succ, and transport, protocol, empty or unparsable replies to on_err with the
 * same msg_id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using LitJson;

// http请求框架
 public class XWHttpRequest : MonoBehaviour {
	
	private bool is_init = false;
	private string i_url_orgi = "";
	private int msg_id;

	Dictionary<string, string> requestHeader;

	public static void send(string a_url, JsonData jd,int a_msg_id, string a_url_orgi) {
		GameObject gobj = new GameObject("XWHttpRequest");
		XWHttpRequest req = gobj.AddComponent<XWHttpRequest>();
		req._send(a_url,jd,a_msg_id,a_url_orgi);
	}

	public void _send(string a_url, JsonData jd,int a_msg_id, string a_url_orgi) {
		if(is_init)
			return;

		msg_id = a_msg_id;
		i_url_orgi = a_url_orgi;

        if(requestHeader == null){
			requestHeader = new Dictionary<string, string>();
			// This header is the only one set; the WWWForm given to UnityWebRequest.Post provides
			// the form-encoded body.
			requestHeader.Add("Content-Type","application/x-www-form-urlencoded;charset=UTF-8");
		}

        StartCoroutine(PostRequest(a_url,jd));
	}

	//Web Request框架
	public IEnumerator PostRequest(string a_url, JsonData jd) {
        string url = a_url;
		WWWForm form = CreatePostData(jd);

		using (UnityWebRequest webRequest = UnityWebRequest.Post(url, form)){
			webRequest.downloadHandler = new DownloadHandlerBuffer();
	        foreach (KeyValuePair<string, string> headerPair in requestHeader){
	            webRequest.SetRequestHeader(headerPair.Key, headerPair.Value);
	        }

	        yield return webRequest.SendWebRequest();
	        // Any other result, including a data processing error, is treated as complete and
	        // parsed.
	        if (webRequest.result == UnityWebRequest.Result.ConnectionError || webRequest.result == UnityWebRequest.Result.ProtocolError){
	            onPostIOError(webRequest.error+"      test:"+webRequest.downloadHandler.text);
	        }else{
	            onPostComplete(webRequest.downloadHandler.text);
	        }
	    }
	}

    public static WWWForm CreatePostData(JsonData jd) {
		WWWForm form = new WWWForm ();

		if(jd != null && jd.Count > 0){
		
			// The JsonData must be an object. Each value is sent as its ToString text, so nested
			// objects or arrays reach the form as that text.
			System.Collections.IDictionary iD = (System.Collections.IDictionary)jd;
			foreach (object pKey in iD.Keys){
				object value= iD[pKey];
				string szkey = (string)pKey;
				string szValue = value.ToString();
				form.AddField(szkey,szValue);
			}
		}
		return form;
    }

    void OnDestroy() {
		requestHeader.Clear ();
		requestHeader = null;
		if(is_init){
			is_init = false;
		}
	}

	//请求结束处理
	private void onPostComplete(string jsonstr) {
		Debug.Log (jsonstr);


        JsonData response = null;
		try {
			response = JsonMapper.ToObject(jsonstr);
		}catch(System.Exception e) {
			string msg = "onPostComplete parse json error" + jsonstr + "   msg:" + e.Message;
			Debug.LogError(msg);
			XWTools.on_err(msg_id,msg);
		}

		if (jsonstr.Equals ("")) {
			response = null;
			string msg = "onPostComplete parse json error : jsonstr is empty.";
			Debug.LogError(msg);
			XWTools.on_err(msg_id,msg);
		}

		if(response != null) {
			// A reply without msg_id or a throwing callback is logged, so the object is still destroyed below.
			try {
				XWTools.on_succ(response);
			}catch(System.Exception e) {
				Debug.LogError(e);
			}
		}


		// Destroy runs on every path through this method, so each request object lives for exactly
		// one reply.
		UnityEngine.Object.Destroy (this.gameObject);
	}

	//访问失败处理
	private void onPostIOError(string text) {
		// The message joins the url originally passed to send, the request error and the response
		// body.
		string msg = "onPostIOError : " + i_url_orgi+text;
		Debug.LogError(msg);
		XWTools.on_err(msg_id,msg);
		UnityEngine.Object.Destroy (this.gameObject);
	}
}
