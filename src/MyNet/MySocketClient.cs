/*
 * Connects to a server and exchanges length-prefixed messages. Connect starts a background thread
 * running Run, which connects with a timeout, reports onConnect or onFailed, then reads messages
 * with ReadMsg until the stream ends or fails and reports onDisconnect. client and stream are
 * shared between that thread and callers of Send and Disconnect under locker; Close takes both out
 * and closes the socket, which is also how a failed send or a Disconnect ends the blocked read.
 * Once Disconnect sets isClosed it is never cleared, so no later callback fires and a Connect on
 * the same instance does nothing. WriteMsg and ReadMsg are static and serve MyServer as well.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace MyNet
{
    // TCP客户端: 后台线程连接和收消息, 所有回调都在后台线程里调用 (MyClient 负责转到主线程)
    // 消息格式(和 MyServer 相同): 4字节长度(大端) + UTF-8 字符串
    public class MySocketClient
    {
        /// <summary>
        /// Connect timeout of 5000 ms, after which the attempt counts as failed.
        /// </summary>
        const int k_connect_timeout_ms = 5000;
        // 单条消息最大长度, 超过视为数据错误并断开
        const int k_max_msg_len = 1024 * 1024;

        private TcpClient client = null;
        private NetworkStream stream = null;
        private object locker = new object();
        // 主动断开后不再回调
        private bool isClosed = false;

        /// <summary>
        /// Returns at once; every callback is later called on the new thread.
        /// </summary>
        public void Connect(string ip, string port, Action onConnect, Action onFailed, Action onDisconnect, Action<string> onMsg)
        {
            Thread thread = new Thread(() =>
            {
                Run(ip, port, onConnect, onFailed, onDisconnect, onMsg);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void Disconnect()
        {
            lock (locker)
            {
                // Set before Close so that, when the read then fails on the Run thread, it sees
                // the flag and skips onDisconnect.
                isClosed = true;
            }
            Close();
        }

        public void Send(string str)
        {
            NetworkStream s;
            lock (locker)
            {
                // Only the reference is read under the lock; the write itself happens outside it.
                s = stream;
            }
            if (s == null)
            {
                return;
            }
            try
            {
                WriteMsg(s, str);
            }
            catch (Exception)
            {
                // 发送失败就关闭, 收消息线程随之结束并通知断开
                Close();
            }
        }

        private void Run(string ip, string port, Action onConnect, Action onFailed, Action onDisconnect, Action<string> onMsg)
        {
            TcpClient c = new TcpClient();
            lock (locker)
            {
                // A Disconnect made before the thread started ends it here with no callback.
                if (isClosed)
                {
                    c.Close();
                    return;
                }
                client = c;
            }

            // 连接 (超时视为失败)
            try
            {
                int iport = int.Parse(port);
                Task task = c.ConnectAsync(ip, iport);
                // Wait returning false after 5000 ms becomes a TimeoutException, handled like any
                // other connect failure.
                if (task.Wait(k_connect_timeout_ms) == false)
                {
                    throw new TimeoutException("connect timeout " + ip + ":" + port);
                }
                c.NoDelay = true;
                lock (locker)
                {
                    stream = c.GetStream();
                }
            }
            catch (Exception e)
            {
                Debug.Log("MySocketClient 连接失败:" + ip + ":" + port + " " + e.Message);
                // Close clears client and stream, so the later Close calls on this path do
                // nothing.
                Close();
                if (IsClosed() == false)
                {
                    Invoke(onFailed);
                }
                return;
            }

            // Covers a Disconnect that arrived while connecting: the socket is closed and
            // onConnect is not called.
            if (IsClosed() == true)
            {
                Close();
                return;
            }
            Invoke(onConnect);

            // 收消息, 直到断开
            NetworkStream s;
            lock (locker)
            {
                s = stream;
            }
            try
            {
                while (s != null)
                {
                    string msg = ReadMsg(s);
                    if (msg == null)
                    {
                        break;
                    }
                    // A message read after Disconnect is dropped instead of delivered.
                    if (IsClosed() == true)
                    {
                        break;
                    }
                    try
                    {
                        onMsg?.Invoke(msg);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("MySocketClient 消息处理出错:" + e);
                    }
                }
            }
            catch (Exception)
            {
                // 读出错(被关闭等)视为断开
            }

            Close();
            // onDisconnect fires for a remote close, a read error or a failed Send, but not after
            // Disconnect.
            if (IsClosed() == false)
            {
                Invoke(onDisconnect);
            }
        }

        private bool IsClosed()
        {
            lock (locker)
            {
                return isClosed;
            }
        }

        private void Close()
        {
            TcpClient c;
            lock (locker)
            {
                c = client;
                client = null;
                stream = null;
            }
            if (c != null)
            {
                c.Close();
            }
        }

        private static void Invoke(Action cb)
        {
            try
            {
                cb?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogError("MySocketClient 回调出错:" + e);
            }
        }

        // 写一条消息: 长度 + 内容, 一次写出
        public static void WriteMsg(NetworkStream s, string str)
        {
            // A null string is sent as an empty message. The header is the body length big-endian:
            // 300 bytes gives 00 00 01 2C.
            byte[] body = Encoding.UTF8.GetBytes(str ?? "");
            byte[] buf = new byte[4 + body.Length];
            buf[0] = (byte)(body.Length >> 24);
            buf[1] = (byte)(body.Length >> 16);
            buf[2] = (byte)(body.Length >> 8);
            buf[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, buf, 4, body.Length);
            // 多个线程(心跳和主线程)会同时发送, 整条消息一起写
            lock (s)
            {
                s.Write(buf, 0, buf.Length);
            }
        }

        // 读一条消息, 对方关闭返回null
        public static string ReadMsg(NetworkStream s)
        {
            byte[] head = new byte[4];
            if (ReadFull(s, head, 4) == false)
            {
                return null;
            }
            // Rebuilds the big-endian length: 00 00 01 2C gives 300. A header with the top bit set
            // yields a negative length and is rejected.
            int len = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (len < 0 || len > k_max_msg_len)
            {
                throw new IOException("bad msg len " + len);
            }
            byte[] body = new byte[len];
            // A body cut off by a close returns null, the same as a close between messages; a zero
            // length gives "".
            if (ReadFull(s, body, len) == false)
            {
                return null;
            }
            return Encoding.UTF8.GetString(body);
        }

        private static bool ReadFull(NetworkStream s, byte[] buf, int len)
        {
            int off = 0;
            while (off < len)
            {
                // Read may return fewer bytes than asked, so it loops until len is filled; 0 means
                // the peer closed.
                int n = s.Read(buf, off, len - off);
                if (n <= 0)
                {
                    return false;
                }
                off += n;
            }
            return true;
        }
    }
}
