/*
 * Builds and parses a text protocol of a command, optionally followed by "?" and "&"-separated
 * key=value pairs. Handlers are registered per command in separate client and server tables, keyed
 * by the text before "?". onRec parses the parameters and dispatches to them. Init registers two
 * server handlers: connect binds the sender's address to the uid it sends, and heart replies with
 * "server heart".
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace MyNet
{
    internal class MyMsgMgr
    {
        private const char k_wenhao = '?';
        private const char k_denghao = '=';
        private const char k_andhao = '&';

        // 功能
        // 1、客户端连接服务器触发
        const string k_param_ret = "ret";

        /// <summary>
        /// Only the text before "?" is used as the key and by makeMsg, so this registers and sends
        /// as "client connect".
        /// </summary>
        const string k_client_connect = "client connect?uid="; // 服务器即将连接
        const string k_param_uid = "uid";

        // 2、心跳
        const string k_client_heart = "client heart"; // 客户端发送心跳包
        const string k_server_heart = "server heart"; // 服务器返回心跳包

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each command registers once per table and
        /// Init can run only once.
        /// </summary>
        static Dictionary<string, Action<MyClient, int, Dictionary<string,string>>> on_rec_s_client = new Dictionary<string, Action<MyClient, int, Dictionary<string, string>>>();
        static Dictionary<string, Action<MyServer, string, string, Dictionary<string, string>>> on_rec_s_server = new Dictionary<string, Action<MyServer, string, string, Dictionary<string, string>>>();
        
        public static void Init()
        {
            Reg( k_client_connect, rec_client_connect);
            Reg( k_client_heart, rec_client_heart);
        }

        public static void Reg( string str, Action<MyClient, int, Dictionary<string, string>> on_rec)
        {
            string msgCmd = getMsgCmdStr(str);
            on_rec_s_client.Add(msgCmd, on_rec);
        }

        public static void Reg( string str, Action<MyServer, string, string, Dictionary<string, string>> on_rec)
        {
            string msgCmd = getMsgCmdStr(str);
            on_rec_s_server.Add(msgCmd, on_rec);
        }

        public static void onRec(MyClient client, string str)
        {
            string msgCmd = getMsgCmdStr(str);
            if (on_rec_s_client.ContainsKey(msgCmd) == false)
            {
                return;
            }

            Dictionary<string, string> param = getMsgParams(str);

            // A missing or unparsable ret leaves 0, since TryParse writes 0 on failure.
            int ret = 0;
            if( param.ContainsKey( k_param_ret) == true)
            {
                int.TryParse(param[k_param_ret], out ret);
            }

            Action<MyClient, int, Dictionary<string, string>> onRecCb = on_rec_s_client[msgCmd];
            if (onRecCb != null)
            {
                onRecCb( client, ret, param);
            }
        }

        public static void onRec( MyServer server, string ip, string str)
        {
            string msgCmd = getMsgCmdStr(str);
            if (on_rec_s_server.ContainsKey(msgCmd) == false)
            {
                return;
            }

            // The uid comes from the address binding as it stood before this handler runs.
            string uid = server.GetUIDByIp(ip);

            Dictionary<string, string> param = getMsgParams(str);

            Action<MyServer, string, string, Dictionary<string, string>> onRecCb = on_rec_s_server[msgCmd];
            if (onRecCb != null)
            {
                onRecCb( server, ip, uid, param);
            }
        }

        public static bool isHeartMsg( string str)
        {
            return ( str.Equals( k_client_heart) == true || str.Equals( k_server_heart) == true);
        }

        public static string getMsgCmdStr( string str)
        {
            int wenhao = str.IndexOf(k_wenhao);
            if (wenhao >= 0)
            {
                return str.Substring(0, wenhao);
            }

            return str;
        }

        public static Dictionary<string, string> getMsgParams( string str)
        {
            Dictionary<string, string> param_s = new Dictionary<string, string>();

            int wenhao = str.IndexOf(k_wenhao);
            if ( wenhao >= 0)
            {
                // With no "?" the whole string is parsed as pairs, so "client heart" yields one
                // key "client heart" with an empty value.
                str = str.Substring(wenhao + 1);
            }

            string[] strs = str.Split(k_andhao);
            foreach( var it in strs)
            {
                if ( string.IsNullOrEmpty( it) == true)
                {
                    continue;
                }

                // Splits at the first "=", so a value may contain "=". A pair without "=" gets an
                // empty value, and a repeated key throws from Add.
                wenhao = it.IndexOf(k_denghao);

                string key;
                string val;

                if ( wenhao >= 0)
                {
                    key = it.Substring(0, wenhao);
                    val = it.Substring(wenhao + 1);
                }
                else
                {
                    key = it;
                    val = "";
                }

                param_s.Add(key, val);
            }

            return param_s;
        }

        public static string makeMsg( string cmd_str, Dictionary<string, string> param_s)
        {
            // E.g. "client connect?uid=" with uid u1 gives "client connect?uid=u1"; empty params
            // give the bare command.
            string msg = getMsgCmdStr(cmd_str);

            int i = 0;
            foreach ( var it in param_s)
            {
                msg += ( i == 0 ? k_wenhao : k_andhao);
                msg += ( it.Key + k_denghao);
                msg += it.Value;

                i += 1;
            }

            return msg;
        }

        public static void send_client_empty( MyClient client, string cmd_str)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            string msg = makeMsg(cmd_str, param);

            client.Send(msg);
        }

        public static void send_server_common(MyServer server, string uid, string cmd_str, int ret)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add(k_param_ret, ret.ToString());
            string msg = makeMsg(cmd_str, param);

            server.SendByUID(uid, msg);
        }

        public static void send_client_connect(MyClient client, string uid)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();

            param.Add(k_param_uid, uid);

            string msg = makeMsg(k_client_connect, param);

            client.Send(msg);
        }

        static void rec_client_connect( MyServer server, string ip, string a_uid, Dictionary<string, string> param_s)
        {
            // Takes the uid from the message rather than a_uid, since this call is what creates
            // the address binding.
            if( param_s.TryGetValue( k_param_uid, out string uid) == false)
            {
                return;
            }

            server.SetUID( ip, uid);
        }

        public static void send_client_heart( MyClient client)
        {
            string cmd = k_client_heart;
            send_client_empty( client, cmd);
        }

        static void rec_client_heart( MyServer server, string ip, string uid, Dictionary<string, string> param_s)
        {
            // Replies by address rather than uid, so heartbeats work before a uid is bound.
            send_server_heart(server, ip);
        }

        static void send_server_heart( MyServer server, string ip)
        {
            string msg_str = makeMsg( k_server_heart, new Dictionary<string, string>());

            server.Send( ip, msg_str);
        }
    }
}
