/*
 * Runs a TCP server that listens on the loopback address only. Start launches a background accept
 * thread, and each accepted client gets its own receive thread that reads framed messages with
 * MySocketClient.ReadMsg, hands each to MyMsgMgr.onRec and then to the optional onMsg callback.
 * Connections are keyed by the remote "ip:port" text in conn_s, next to a two-way ip/uid map that
 * SetUID keeps mirrored; the three maps and the callbacks are guarded by locker because the
 * accept, receive and calling threads all touch them. Stop empties the maps before closing the
 * listener and sockets, so the blocked accept and reads fail and their threads end, and a receive
 * thread that finds its entry already gone reports no disconnect.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

namespace MyNet
{
    // TCP服务器: 监听端口, 每个客户端一个收消息线程, 消息交给 MyMsgMgr 处理
    // 客户端用 "ip:端口" 区分 (同一台机器可以连多个), 握手时发来的 uid 记在这里
    // 消息格式和 MySocketClient 相同, 回调都在后台线程里调用
    public class MyServer
    {
        class MyServerConn
        {
            public string ip;
            public TcpClient client;
            public NetworkStream stream;
        }

        private TcpListener listener = null;
        private bool isRun = false;
        private object locker = new object();

        // ip -> 连接
        private Dictionary<string, MyServerConn> conn_s = new Dictionary<string, MyServerConn>();
        // ip <-> uid
        private Dictionary<string, string> ip_uid_s = new Dictionary<string, string>();
        /// <summary>
        /// Mirror of ip_uid_s; SetUID and RecLoop change both together, so a uid maps to exactly
        /// one ip and that ip maps back to it.
        /// </summary>
        private Dictionary<string, string> uid_ip_s = new Dictionary<string, string>();

        private Action<string> onConnect = null;
        private Action<string> onDisconnect = null;
        private Action<string, string> onMsg = null;

        // MyMsgMgr.Init 只能调用一次 (重复注册会报错)
        private static bool isMsgInit = false;
        /// <summary>
        /// Static, so it is shared by every MyServer instance, unlike locker, which guards one
        /// instance's state.
        /// </summary>
        private static object init_locker = new object();

        // 开始监听, onConnect(ip) onDisconnect(ip) onMsg(ip, 消息) 可为空
        public bool Start(string port, Action<string> onConnect = null, Action<string> onDisconnect = null, Action<string, string> onMsg = null)
        {
            // Taken before locker and before the listen is tried, so MyMsgMgr.Init still runs once
            // even if this Start then fails to listen.
            lock (init_locker)
            {
                if (isMsgInit == false)
                {
                    isMsgInit = true;
                    MyMsgMgr.Init();
                }
            }

            lock (locker)
            {
                // A second Start on a running server reports success but keeps the first call's
                // callbacks.
                if (isRun == true)
                {
                    return true;
                }
                try
                {
                    // 只监听本机
                    listener = new TcpListener(IPAddress.Loopback, int.Parse(port));
                    listener.Start();
                }
                catch (Exception e)
                {
                    Debug.LogError("MyServer 监听失败:" + port + " " + e.Message);
                    listener = null;
                    return false;
                }
                isRun = true;
                this.onConnect = onConnect;
                this.onDisconnect = onDisconnect;
                this.onMsg = onMsg;
            }

            // The listener is copied to a local so the accept thread keeps its own reference after
            // Stop sets the field to null.
            TcpListener l = listener;
            Thread thread = new Thread(() =>
            {
                AcceptLoop(l);
            });
            // Background threads do not keep the process alive when the main thread ends.
            thread.IsBackground = true;
            thread.Start();
            Debug.Log("MyServer 启动, 端口:" + port);
            return true;
        }

        public void Stop()
        {
            List<MyServerConn> conns;
            TcpListener l;
            lock (locker)
            {
                if (isRun == false)
                {
                    return;
                }
                // Everything is cleared under the lock before any socket is closed; the receive
                // threads then find no entry for their connection and skip onDisconnect.
                isRun = false;
                l = listener;
                listener = null;
                conns = new List<MyServerConn>(conn_s.Values);
                conn_s.Clear();
                ip_uid_s.Clear();
                uid_ip_s.Clear();
            }
            // Stopping the listener makes the blocked AcceptTcpClient throw, which ends
            // AcceptLoop.
            l.Stop();
            foreach (var conn in conns)
            {
                // Closing each socket makes its receive thread's read fail or return null, ending
                // that thread.
                conn.client.Close();
            }
        }

        public void SetUID(string ip, string uid)
        {
            lock (locker)
            {
                // A uid is only recorded for a connection that is still open; unknown ips are
                // ignored.
                if (conn_s.ContainsKey(ip) == false)
                {
                    return;
                }
                // 一个ip只对应一个uid, 一个uid只对应一个ip (重连时换成新的ip)
                string old_uid;
                // Example: ip A had uid u1 and uid u2 was on ip B; SetUID(A, u2) drops u1 -> A,
                // drops B -> u2, then links A and u2, leaving B with no uid.
                if (ip_uid_s.TryGetValue(ip, out old_uid) == true)
                {
                    uid_ip_s.Remove(old_uid);
                }
                string old_ip;
                if (uid_ip_s.TryGetValue(uid, out old_ip) == true)
                {
                    ip_uid_s.Remove(old_ip);
                }
                ip_uid_s[ip] = uid;
                uid_ip_s[uid] = ip;
            }
        }

        // 还没握手返回 ""
        public string GetUIDByIp(string ip)
        {
            lock (locker)
            {
                string uid;
                if (ip_uid_s.TryGetValue(ip, out uid) == true)
                {
                    return uid;
                }
                // Empty string rather than null, so callers can compare without a null check.
                return "";
            }
        }

        public void SendByUID(string uid, string msg)
        {
            string ip;
            lock (locker)
            {
                if (uid_ip_s.TryGetValue(uid, out ip) == false)
                {
                    return;
                }
            }
            // Send looks the ip up again, so a uid whose connection closed in between sends
            // nothing.
            Send(ip, msg);
        }

        public void Send(string ip, string msg)
        {
            MyServerConn conn;
            lock (locker)
            {
                if (conn_s.TryGetValue(ip, out conn) == false)
                {
                    return;
                }
            }
            try
            {
                // WriteMsg locks the stream, so sends from several threads to one connection do
                // not interleave their bytes.
                MySocketClient.WriteMsg(conn.stream, msg);
            }
            catch (Exception)
            {
                // 发送失败就关闭, 收消息线程随之结束并移除
                conn.client.Close();
            }
        }

        private void AcceptLoop(TcpListener l)
        {
            while (true)
            {
                TcpClient c;
                try
                {
                    c = l.AcceptTcpClient();
                }
                catch (Exception)
                {
                    // Stop 之后结束
                    return;
                }
                // NoDelay sends each short message at once instead of waiting to batch it.
                c.NoDelay = true;

                MyServerConn conn = new MyServerConn();
                // A reused "ip:port" key replaces the older entry; the older receive thread's cur
                // == conn check then stops it from removing the new one.
                conn.ip = c.Client.RemoteEndPoint.ToString();
                conn.client = c;
                conn.stream = c.GetStream();
                Action<string> cb;
                lock (locker)
                {
                    // Covers a Stop that ran between the accept and this lock: the new socket is
                    // closed and no connect is reported.
                    if (isRun == false)
                    {
                        c.Close();
                        return;
                    }
                    conn_s[conn.ip] = conn;
                    cb = onConnect;
                }
                // The callback runs outside the lock, and Invoke logs anything it throws instead
                // of letting it end the accept thread.
                Invoke(cb, conn.ip);

                Thread thread = new Thread(() =>
                {
                    RecLoop(conn);
                });
                thread.IsBackground = true;
                thread.Start();
            }
        }

        private void RecLoop(MyServerConn conn)
        {
            try
            {
                while (true)
                {
                    // Null means the peer closed cleanly; a bad length or socket error throws
                    // instead, and both paths end the loop.
                    string str = MySocketClient.ReadMsg(conn.stream);
                    if (str == null)
                    {
                        break;
                    }
                    // Heartbeat messages are processed as usual but not logged.
                    if (MyMsgMgr.isHeartMsg(str) == false)
                    {
                        Debug.Log(string.Format("客户端{0}说：{1}", conn.ip, str));
                    }
                    // A handler that throws is logged per message, and the loop keeps reading.
                    try
                    {
                        MyMsgMgr.onRec(this, conn.ip, str);
                        Action<string, string> cb;
                        lock (locker)
                        {
                            cb = onMsg;
                        }
                        cb?.Invoke(conn.ip, str);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("MyServer 消息处理出错:" + e);
                    }
                }
            }
            catch (Exception)
            {
                // 读出错(被关闭等)视为断开
            }

            conn.client.Close();
            Action<string> dis_cb = null;
            lock (locker)
            {
                // Stop 时已经清掉了, 不再通知
                MyServerConn cur;
                // Only the thread whose connection is still the current entry removes it and its
                // uid link and reports the disconnect.
                if (conn_s.TryGetValue(conn.ip, out cur) == true && cur == conn)
                {
                    conn_s.Remove(conn.ip);
                    string uid;
                    if (ip_uid_s.TryGetValue(conn.ip, out uid) == true)
                    {
                        ip_uid_s.Remove(conn.ip);
                        uid_ip_s.Remove(uid);
                    }
                    dis_cb = onDisconnect;
                }
            }
            Invoke(dis_cb, conn.ip);
        }

        /// <summary>
        /// Shared by the connect and disconnect callbacks; a callback exception is logged, never
        /// rethrown into the network threads.
        /// </summary>
        private static void Invoke(Action<string> cb, string ip)
        {
            try
            {
                cb?.Invoke(ip);
            }
            catch (Exception e)
            {
                Debug.LogError("MyServer 回调出错:" + e);
            }
        }
    }
}
