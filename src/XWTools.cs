/*
 * Callbacks and request data are kept for each in-flight request, keyed by an increasing msg_id
 * that is written into the request and must come back in the reply. myAjax registers and sends the
 * request. on_succ resolves a reply by that id, removes its entries, and calls success when ret is
 * 0 or failure with ret otherwise. on_err turns transport errors into a reply with ret -1.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;
using System;

 public class XWTools {
	
	private static int cur_msg_id = 1;
	private static Dictionary<int,JsonData> msg_id_maps = new Dictionary<int, JsonData>();
	private static Dictionary<int, Action<JsonData,JsonData>> msg_succ_s = new Dictionary<int, Action<JsonData,JsonData>>();
	private static Dictionary<int, Action<int,JsonData>> msg_failed_s = new Dictionary<int, Action<int,JsonData>>();

	private static string ajax_server_url = "";
	public static void setAjaxServerUrl(string a_url) {
		if(a_url == "")
			return;

		ajax_server_url = a_url;
	}

	// 以后直接用这个函数
	public static void myAjax(string a_url,JsonData a_data,Action<JsonData,JsonData> a_successFunc,Action<int,JsonData> a_failedFunc) {

		// With no server url set, the request is dropped and neither callback ever runs.
		if(ajax_server_url == "")
			return;

		if(a_data == null)
			a_data = new JsonData ();

		int msg_id = cur_msg_id++;
		// This writes into the caller's JsonData, so msg_id is also posted as a form field.
		a_data["msg_id"] = msg_id;

		msg_id_maps.Add (msg_id, a_data);
		msg_succ_s.Add (msg_id, a_successFunc);
		msg_failed_s.Add (msg_id, a_failedFunc);

		XWHttpRequest.send (ajax_server_url+a_url, a_data, msg_id, a_url);
	}

	//请求成功的结果处理
	public static void on_succ(JsonData a_response){

		Debug.Log("XWTools on_succ");
		Debug.Log("XWTools on_succ log over");

		int msg_id = (int)a_response ["msg_id"];
		JsonData param = msg_id_maps [msg_id];
		Action<JsonData,JsonData> succ_func = msg_succ_s [msg_id];
		Action<int,JsonData> failed_func = msg_failed_s [msg_id];
		// Entries are removed before the callbacks run, so a second reply carrying the same id
		// throws at the lookup of msg_id_maps.
		msg_id_maps.Remove (msg_id);
		msg_succ_s.Remove (msg_id);
		msg_failed_s.Remove (msg_id);

		if ((int)a_response ["ret"] == 0) {// 网络请求成功
			if(succ_func != null)
				succ_func (a_response, param);
		} else {
			if(failed_func != null)
				failed_func ((int)a_response ["ret"], param);
		}
	}

	public static void on_err(int a_msg_id, string text){
		JsonData data = new JsonData();
		data["msg_id"] = a_msg_id;
		data["ret"] = -1;
		data["errmsg"] = text;
		on_succ(data);
	}

}
