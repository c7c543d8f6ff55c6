/*
 * Wraps one MySocketClient connection for a user id: it connects, sends the uid, keeps a
 * two-second heartbeat and tears down on failure or disconnect. Socket callbacks run the caller's
 * actions directly, or after SetMainThread(true) are parked under a lock. They then run when
 * MainThreadUpdate is called. SetMainThread must be set before socket events fire for parking to
 * apply. A new Connect takes effect only after Disconnect has cleared the socket.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Timers;

namespace MyNet
{
    public class MyClient
    {
        const double k_heart_ms = 2000;

        private MySocketClient ClientSocket;
        private bool isConnect = false;
        private System.Timers.Timer timer = null;
        private string uid = "";
        private object param;

        private bool isMainThread = false;

        private object locker = new object();
        /// <summary>
        /// State shared between socket threads and MainThreadUpdate, touched only under locker.
        /// Each callback slot keeps only the latest action, so repeated events before an update run
        /// it once, while messages queue in arrival order.
        /// </summary>
        private List<string> mainThreadMsgStr = new List<string>();
        private Action mainThreadSucc = null;
        private Action mainThreadFailed = null;
        private Action mainThreadDisconnect = null;
        private Action<string> mainThreadMsgCb = null;

        public void Connect(string a_ip, string a_port, string uid, Action succ, Action failed, Action disconnect, Action<string> msg_cb)
        {
            // Without a uid, no socket is created and nothing is sent.
            if (string.IsNullOrEmpty(uid) == true)
            {
                return;
            }

            // 防止重复调用 (连接中 ClientSocket 已经有了)
            if (isConnect == false && ClientSocket == null)
            {
                ClientSocket = new MySocketClient();
                ClientSocket.Connect(a_ip, a_port, () =>
                {
                    isConnect = true;

                    // The connect message carries the uid so the server can bind this connection's
                    // address to it.
                    MyMsgMgr.send_client_connect(this, uid);
                    SetUID(uid);
                    StartSendHeart();

                    if (isMainThread == true)
                    {
                        lock (locker)
                            mainThreadSucc = succ;
                    }
                    else
                    {
                        succ?.Invoke();
                    }
                }, () =>
                {
                    Debug.Log("连接失败，请检查是否启动了服务器");
                    // Disconnect returns early unless isConnect is true, so the flag is set here
                    // to make its cleanup run.
                    isConnect = true;
                    // 因为连接失败会触发timeout然后强制关闭异步任务，需要调用一次清理
                    Disconnect();
                    if (isMainThread == true)
                    {
                        lock (locker)
                            mainThreadFailed = failed;
                    }
                    else
                    {
                        failed?.Invoke();
                    }
                }, () =>
                {
                    // Skips a second teardown when Disconnect has already run.
                    if( isConnect == false)
                    {
                        return;
                    }

                    Disconnect();
                    if (isMainThread == true)
                    {
                        lock (locker)
                            mainThreadDisconnect = disconnect;
                    }
                    else
                    {
                        disconnect?.Invoke();
                    }
                }, (string str) =>
                {
                    // 外面也会断开连接，但是消息可能还有剩余，所以这里在收到消息后再验证是否已经断开连接
                    if (isConnect == false)
                    {
                        return;
                    }

                    // Heartbeat replies are kept out of the log but still reach msg_cb.
                    if( MyMsgMgr.isHeartMsg(str) == false)
                    {
                        Debug.Log(string.Format("服务器说：{0}", str));
                    }

                    if (isMainThread == true)
                    {
                        lock (locker)
                        {
                            mainThreadMsgCb = msg_cb;
                            mainThreadMsgStr.Add(str);
                        }
                    }
                    else
                    {
                        msg_cb?.Invoke(str);
                    }
                });
            }
        }

        public void Disconnect()
        {
            if (isConnect == false)
            {
                return;
            }
            // Cleared first so the socket callbacks, the heartbeat and Send treat the connection
            // as closed while the rest is torn down.
            isConnect = false;

            if( timer != null)
            {
                timer.Stop();
                timer = null;
            }

            if ( ClientSocket != null)
            {
                ClientSocket.Disconnect();
                ClientSocket = null;
            }

            param = null;
        }

        public void Send(string str)
        {
            if( isConnect == true)
            {
                // 别的线程可能刚断开并清空 ClientSocket
                ClientSocket?.Send(str);
            }
        }

        private void StartSendHeart()
        {
            timer = new System.Timers.Timer(k_heart_ms);
            timer.Elapsed += (arg1, arg2) =>
            {
                // One-shot timer whose Elapsed runs on a thread-pool thread. Each beat re-arms by
                // calling StartSendHeart again, and rescheduling stops once isConnect is false.
                timer = null;
                if ( isConnect == false)
                {
                    return;
                }

                MyMsgMgr.send_client_heart(this);
                StartSendHeart();
            };
            // 消息不能自动重复发送，因为服务器需要验证接收频率，非正常接收可能视为攻击
            timer.AutoReset = false;
            timer.Start();
        }

        public void SetMainThread(bool a_is)
        {
            isMainThread = a_is;
        }

        // Update调用把消息得到
        public void MainThreadUpdate()
        {
            Action succ, failed, disconnect;
            Action<string> msgCb;
            List<string> msgStrS = new List<string>();

            // Copies and clears the shared state under the lock, then invokes outside it so
            // callbacks can call back into this client. Order is success, failure, disconnect,
            // then each queued message.
            lock (locker)
            {
                succ = mainThreadSucc;
                failed = mainThreadFailed;
                disconnect = mainThreadDisconnect;
                msgCb = mainThreadMsgCb;
                msgStrS.AddRange(mainThreadMsgStr);

                mainThreadSucc = null;
                mainThreadFailed = null;
                mainThreadDisconnect = null;
                mainThreadMsgCb = null;
                mainThreadMsgStr.Clear();
            }

            if (succ != null)
            {
                succ.Invoke();
            }

            if (failed != null)
            {
                failed.Invoke();
            }

            if (disconnect != null)
            {
                disconnect.Invoke();
            }

            foreach (var it in msgStrS)
            {
                if (msgCb != null)
                {
                    msgCb.Invoke(it);
                }
            }
        }

        public void SetUID(string uid)
        {
            this.uid = uid;
        }

        public string GetUID()
        {
            return uid;
        }

        public void SetParam(object obj)
        {
            // Param can only be set while connected, and Disconnect clears it.
            if( isConnect == false)
            {
                return;
            }
            this.param = obj;
        }

        public object GetParam()
        {
            return this.param;
        }

        public bool is_connect()
        {
            return isConnect;
        }
    }
}
