/*
 * Turns a JSON redeem response into a list of reward entries. Each element of the "tools" array
 * becomes a Reward with its name, key and count.
 */
using System.Collections.Generic;
using Cyrero.Common;
using LitJson;
using UnityEngine;
public class XSdkRedeem
{
    public class Reward
    {
        public string name;
        public string key;
        public long num;
    }

    /// <summary>
    /// 解析reward
    /// </summary>
    public static List<Reward> ParseRedeemRewards(string jsonStr)
    {
        // Returns null when the JSON has no "tools" key. An empty "tools" array gives an empty
        // list.
        var json = JsonMapper.ToObject(jsonStr);
        if (json == null) return null;
        var tools = json.ContainsKey("tools") ? json["tools"] : null;
        if (tools == null) return null;
        List<Reward> rets = new List<Reward>();
        for (int i = 0; i < tools.Count; i++)
        {
            var to = tools[i];
            Reward reward = new Reward();
            reward.name = (string)to["name"];
            reward.key = (string)to["key"];
            // count goes through ToString and long.Parse, so it may be a JSON number or a numeric
            // string. For example, {"name":"a","key":"k","count":5} gives num 5. name and key are
            // cast to string directly.
            reward.num = long.Parse(to["count"].ToString());
            rets.Add(reward);
            Debug.Log("key:" + reward.key + "   name:" + reward.name + "  num:" + reward.num);
        }
        return rets;
    }
}
