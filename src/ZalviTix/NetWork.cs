/*
 * Keeps one TCP connection to a server and turns messages into framed packets and back. Send
 * builds a 22-byte header plus an optional body, which m_rc4 transforms once a key is set, and
 * queues it; UpdateSend later drains that queue with blocking socket writes. Connect opens the
 * socket and starts an asynchronous receive loop, in which OnEndRecv copies each chunk into
 * m_recvBuffs and CheckRecvPackage cuts the byte stream into whole packets for m_recvPackages.
 * UpdateRecv takes one finished packet per call, parses its header, undoes the body transform and
 * passes the result to the registered callback. Receive, send and connect errors close the socket,
 * log, and call ReSend while m_error_retry is below m_error_retry_time.
 */
using UnityEngine;   
using System;   
using System.IO;   
using System.Net.Sockets;   
using System.Threading;
using System.Collections.Generic;
using System.Text;

namespace ZalviTix 
{
    //数据包结构头：Package
    public struct stPackageHead
    {
        /// <summary>
        /// Three ushorts, six bytes when marshalled; IsLastPackageBuff adds Marshal.SizeOf of this
        /// struct to wDataLen to get a packet's full size, so a new field here changes the framing.
        /// </summary>
        public ushort wCheckSum;
        public ushort wMark;
        /// <summary>
        /// Counts the bytes after this head: the 16-byte message head plus the body, so a 100-byte
        /// body gives 116.
        /// </summary>
        public ushort wDataLen;
    };

    /// <summary>
    /// Sixteen bytes on the wire (2+2+4+4+4). On send, the slot read here as dwErrCode carries
    /// PlayerId instead.
    /// </summary>
    public struct  stMessageHead
    {
        public ushort wMsgLen;
        public ushort wProto;
        public uint dwMsgId;
        public uint dwSynIndex;
        public uint dwErrCode;
    };

    public partial class NetWork 
    {

        /// <summary>
        /// 16383 bytes, used for both socket buffer options and m_recvBuff, so one receive delivers
        /// at most this many bytes.
        /// </summary>
        const int BUFFSIZE = 16 * 1024 - 1; //缓冲区大小
        private const int m_conn_timeout = 5000;	// 连接超时5秒
        private const int m_recv_timeout = 5000;	// 接受超时5秒
        private const int m_alive_timeout = 5;	// 客户端主动发送alive的超时时间，单位秒

        private string m_ip;		//ip
        private int m_port;			//端口
        
        private Socket m_socket;	//套接字
        
        private bool m_isConnecting; //是否连接
        private bool m_isNetworkErr; //是否出现了网络错误
        private int m_error_retry_time;//重连时间
        /// <summary>
        /// Counts retries against m_error_retry_time; it is set back to 0 when the limit is
        /// reached, when a connect completes in OnEndConnect and on each receive callback.
        /// </summary>
        private int m_error_retry;  //重连次数
        private DateTime m_LastCloseTime; //最后一次关闭的时间

        // 自定义变量
        private RC4 m_rc4 = new RC4();		//rc4值
        private bool m_keyed;   // set with Key: from then on every packet body goes through m_rc4
        private byte[] m_headPart;  // fewer than six bytes of a packet head, left at the end of a chunk
        public delegate void OnRecvCallback(uint protokind, uint id, uint err, uint len, byte[] obj);
        private OnRecvCallback mOnRecvProc;	//收到消息后的回调

        private byte[] m_recvBuff = new byte[BUFFSIZE]; //接受数据缓冲区
        /// <summary>
        /// Written into each outgoing header and then incremented; Connect and Reset set it back to
        /// 0.
        /// </summary>
        uint dwSynIndex = 0;

        // 数据包处理相关
        private stPackageHead packhead;
        private stMessageHead msghead;
        /// <summary>
        /// Reassembly state that carries a packet split across several chunks from one receive
        /// callback to the next.
        /// </summary>
        private stPackage m_package = new stPackage();
        /// <summary>
        /// Chunks waiting to be framed; only the receive path touches this list, and it takes no
        /// lock.
        /// </summary>
        private List<byte[]> m_recvBuffs = new List<byte[]>();
        private List<byte[]> m_recvPackages = new List<byte[]>();

        // 发送消息队列
        private List<SendMessage> m_sendMessages = new List<SendMessage>();
        // 重发消息队列
        private List<SendMessage> m_reSendMessages = new List<SendMessage>();

        /// <summary>
        /// sendLocker guards both send lists, recvLocker guards m_recvPackages, and sockLocker
        /// serialises connecting, re-arming the receive and closing.
        /// </summary>
        object sendLocker = new object();
        object recvLocker = new object();
        object sockLocker = new object();

        public NetWork(string ip, int port) 
        {
            this.m_ip = ip;
            this.m_port = port;
        }
        public void RegRecvCallback(OnRecvCallback proc)
        {
            this.mOnRecvProc = proc;
        }

        /// <summary>
        /// Closes first so a retry starts from a fresh socket, then shows message 34 and logs
        /// before deciding whether to retry.
        /// </summary>
        public void OnConnectError(string s)
        {
            Close();
            m_isNetworkErr = true;
            UISingleton<MessageCtrl>.Instance.Show(34, UIMessageType.none);
            ClientLog.Instance.LogError(string.Format("Network Connect Error {0}", s));

            // 连接错误重连
            if (m_error_retry < m_error_retry_time)
            {
                m_error_retry++;
                ReSend();
            }
            else
            {
                m_error_retry = 0;
            }
        }

        public void OnConnectTimeout()
        {
        }

        public void OnRecvErorr(string s)
        {
            Close();
            m_isNetworkErr = true;
            ClientLog.Instance.LogError(string.Format("Network On Recv Error {0}", s));

            // 接受错误重连
            if (m_error_retry < m_error_retry_time)
            {
                m_error_retry++;
                ReSend();
            }
            else
            {
                m_error_retry = 0;
            }
        }

        public void OnRecvTimeout()
        {
            Close();
            m_isNetworkErr = true;
            ClientLog.Instance.LogError(string.Format("Network On Recv Timeout"));

            // 接受错误重连
            if (m_error_retry < m_error_retry_time)
            {
                m_error_retry++;
                ReSend();
            }
            else
            {
                m_error_retry = 0;
            }
        }

        /// <summary>
        /// RegRecvCallback must have been called before the first packet arrives; with no callback,
        /// mOnRecvProc is null and Invoke throws.
        /// </summary>
        public void OnRecvOK(byte[] buffbuffObj, uint protokind, uint dwMsgId, uint dwErrCode, uint dwLen)
        {
            mOnRecvProc.Invoke(protokind, dwMsgId, dwErrCode, dwLen, buffbuffObj);
        }

        public uint PlayerId { get; set; }

        public string Key 
        { 
            // Write-only. The UTF-8 bytes of the string seed m_rc4, and that one instance serves
            // both Send's encryption and UpdateRecv's decryption.
            set
            { 
                m_rc4.initkey(Encoding.UTF8.GetBytes(value)); 
                m_keyed = true;
            } 
        }

        #region Connect

        /// <summary>
        /// Does not reconnect and leaves the queues and m_package untouched; call Connect
        /// afterwards to use the new endpoint.
        /// </summary>
        public void Reset(string ip, int port)
        {
            Close();
            m_ip = ip;
            m_port = port;
            dwSynIndex = 0;
        }

        /// <summary>
        /// Completes an asynchronous connect, wakes whoever waits on the handle and clears the
        /// retry count.
        /// </summary>
        private void OnEndConnect(IAsyncResult ar)
        {
            SocketObject so = ar.AsyncState as SocketObject;
            Socket sock = so.sock;
            sock.EndConnect(ar);
            so.AsyncWaitHandle.Set();
            m_error_retry = 0;
        }

        /// <summary>
        /// m_isConnecting blocks a second call while one is in progress; it is cleared on success
        /// and by Close, which OnConnectError calls.
        /// </summary>
        public void Connect()
        {
            if (m_isConnecting)
            {
                return;
            }
           
            m_isConnecting = true;

            m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, BUFFSIZE);
            m_socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, BUFFSIZE);
            m_socket.LingerState.Enabled = true;
            m_socket.LingerState.LingerTime = 0;

            // Each new connection numbers its messages from 0 again.
            dwSynIndex = 0;

            SocketObject so = new SocketObject();
            so.sock = m_socket;

            try
            {
                lock (sockLocker)
                {
                    // A blocking connect made under sockLocker, so Close cannot run on another
                    // thread halfway through.
                    m_socket.Connect(m_ip, m_port);
                    if (m_socket.Connected == false)
                    {
                        OnConnectTimeout();
                    }
                    else
                    {
                        m_isConnecting = false;
                        // Every receive reuses m_recvBuff; OnEndRecv copies the bytes out before
                        // it re-arms, so the buffer is free for the next read.
                        m_socket.BeginReceive(m_recvBuff, 0, m_recvBuff.Length, SocketFlags.None, new AsyncCallback(OnEndRecv), so);
                    }
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                OnConnectError(e.ToString());
            }
        }

        /// <summary>
        /// Has the shape of a registered-wait callback: on timeout it reports; otherwise the
        /// connect signalled in time, so it unregisters the wait.
        /// </summary>
        private void ConnectWatchTimeOut(object state, bool timeout)
        {
            SocketObject so = state as SocketObject;
            Socket so_sock = so.sock;
            m_isConnecting = false;
            if (timeout)
            {
                OnConnectTimeout();
            }
            else
            {
                so.RegHandle.Unregister(so.AsyncWaitHandle);
            }
        }

        #endregion

        #region Send

        //创建一个新包：封包
        public void Send(byte[] buffbuffObj, ushort wProto, uint dwMsgId, bool bloading)
        {
            ushort bodylen = 0;
            if (buffbuffObj == null)
            {
                bodylen = 0;
            }
            else
            {
                // The cast wraps bodies longer than 65535 bytes, and wDataLen, which adds 16,
                // wraps sooner, above 65519.
                bodylen = (ushort)buffbuffObj.Length;
            }

            packhead.wMark = 0xAA55;
            packhead.wDataLen = (ushort)(16 + bodylen);
            // The checksum depends only on wDataLen and not on the body; for an empty body
            // wDataLen is 16, 16 ^ 0xBBCC is 0xBBDC, and masking that gives 0x8888.
            packhead.wCheckSum = (ushort)((packhead.wDataLen ^ 0xBBCC) & 0x88AA);

            // 22 = six-byte packet head plus 16-byte message head.
            BuffBuilder bb = new BuffBuilder(22 + bodylen);

            bb.PushUint16(packhead.wCheckSum);
            bb.PushUint16(packhead.wMark);
            bb.PushUint16(packhead.wDataLen);
            // wMsgLen; the order of the pushes below must match the pops in UpdateRecv.
            bb.PushUint16(bodylen);
            bb.PushUint16(wProto);
            bb.PushUint32(dwMsgId);
            bb.PushUint32(dwSynIndex);
            // Sent in the place UpdateRecv reads as dwErrCode.
            bb.PushUint32(PlayerId);

            // Runs only after Key has been set and only when there is a body; a null body gives a
            // header-only packet.
            if (m_keyed && buffbuffObj != null) m_rc4.encryption(buffbuffObj, bodylen);
            bb.PushBytes(buffbuffObj);

            byte[] buff = bb.GetBuff();
            // The header already holds the value before the increment, while SendMessage records
            // the value after it: the first message after Connect carries 0 on the wire and 1 in
            // the queue.
            dwSynIndex++;
            lock (sendLocker)
            {
                // Only queued here; nothing is written until UpdateSend runs.
                m_sendMessages.Add(new SendMessage(buff, dwSynIndex, bloading, dwMsgId));
            }
        }

        #endregion

        #region Recv

        //收到数据的回调
        private void OnEndRecv(IAsyncResult ar) 
        {
            try
            {
                SocketObject so = (SocketObject)ar.AsyncState;
                Socket sock = so.sock;

                // Runs on the receive callback thread; signalling the handle tells a registered
                // wait that data arrived.
                so.AsyncWaitHandle.Set();
                m_error_retry = 0;

                if (sock.Connected == false)
                {
                    return;
                }

                int recvLen = sock.EndReceive(ar);

                if (recvLen == 0)
                {
                    OnRecvErorr("closed by the server");  // Socket.Connected stays true after the peer's close, so IsConnect never saw it
                    return;
                }

                //过滤数据包
                BuffBuilder bb = new BuffBuilder(recvLen);
                bb.PushBytes(m_headPart);  // a head cut short at the end of the last chunk goes first
                m_headPart = null;
                // Copies just recvLen bytes out of the shared buffer, after any head piece left
                // over from the last chunk.
                bb.PushRangeBuff(m_recvBuff, recvLen);
                m_recvBuffs.Add(bb.GetBuff());

                //检查包
                CheckRecvPackage();
                // Re-armed only after CheckRecvPackage returns, so with one receive outstanding
                // the framing state is never used by two callbacks at once.
                lock (sockLocker)
                {
                    sock.BeginReceive(m_recvBuff, 0, m_recvBuff.Length, SocketFlags.None, new AsyncCallback(OnEndRecv), so);
                }
            }
            catch (System.Net.Sockets.SocketException e)
            {
                OnRecvErorr(e.ToString());
            }
            catch (ObjectDisposedException)
            {
                // the client closed its socket between the receive and its re-arm: the receive loop ends
            }
        }

        private void RecvWatchTimeOut(object state, bool timeout)
        {
            // The loading indicator ends whether the wait timed out or not.
            NetLoading.Singleton().EndLoading();
            SocketObject so = state as SocketObject;
            Socket so_sock = so.sock;
            if (timeout)
            {
                OnRecvTimeout();
            }
            else
            {
                so.RegHandle.Unregister(so.AsyncWaitHandle);
            }
        }

        #endregion

        /// <summary>
        /// Pops one message at a time under sendLocker but writes outside it, so Send is never
        /// blocked by a slow socket.
        /// </summary>
        public void UpdateSend()
        {
            lock (sendLocker)
            {
                if (m_sendMessages.Count == 0)
                {
                    return;
                }
            }
            
            byte[] buff = null;
            SendMessage msgObj = null;
            while (true)
            {
                lock (sendLocker)
                {
                    if (m_sendMessages.Count == 0)
                    {
                        break;
                    }

                    msgObj = m_sendMessages[0];
                    m_sendMessages.RemoveAt(0);
                    if (msgObj == null)
                    {
                        continue;
                    }

                    buff = msgObj.m_sendbuff;
                    if (buff == null)
                    {
                        continue;
                    }
                }

                try
                {
                    int n = m_socket.Send(buff, buff.Length, SocketFlags.None);
                    if (buff.Length != n)
                    {
                        // On a short write it stops at once; messages still in the queue wait for
                        // the next call.
                        return;
                    }
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    // Handled like a receive error: close, log and possibly retry.
                    OnRecvErorr(e.ToString());
                }
            }
        }

        /// <summary>
        /// Frames the stream: looks at m_recvBuffs[0], adds bytes to m_package and returns true
        /// once a whole packet is held. The head entry is removed when fully used, or replaced by
        /// its unused tail.
        /// </summary>
        private bool IsLastPackageBuff(byte[] buf)
        {
            // && binds tighter than ||, so a short buffer is set aside only when a new packet head
            // is due; m_headPart then puts it in front of the next chunk.
            if (buf == null || buf.Length < 6 && m_package.IsComplete)
            {
                m_headPart = buf;
                m_recvBuffs.RemoveAt(0);
                return false;
            }
            if (m_package.IsComplete)
            {
                m_package.Reset();

                stPackageHead packhead = new stPackageHead();  // this thread's own: Send and UpdateRecv fill the field on the main thread
                BuffParser parser = new BuffParser(buf);
                packhead.wCheckSum = parser.PopUint16();
                packhead.wMark = parser.PopUint16();
                packhead.wDataLen = parser.PopUint16();

                // Whole packet size: wDataLen plus six. A 30-byte chunk whose head says wDataLen
                // 16 gives 22, so 22 bytes complete the packet and an 8-byte tail stays in the
                // list.
                m_package.CompleteSize = packhead.wDataLen + System.Runtime.InteropServices.Marshal.SizeOf(packhead);
                if (buf.Length < m_package.CompleteSize)
                {
                    m_package.bb.PushBytes(buf);
                    m_package.IsComplete = false;
                    m_package.CurrentSize = buf.Length;
                    m_recvBuffs.RemoveAt(0);
                    return false;
                }
                else if (buf.Length > m_package.CompleteSize)
                {
                    m_package.bb.PushRangeBuff(buf, m_package.CompleteSize);
                    m_package.IsComplete = true;
                    byte[] lastPackageBuff = new byte[buf.Length - m_package.CompleteSize];
                    Array.Copy(buf, m_package.CompleteSize, lastPackageBuff, 0, buf.Length - m_package.CompleteSize);
                    m_recvBuffs[0] = lastPackageBuff;
                    return true;
                }
                else
                {
                    m_package.bb.PushBytes(buf);
                    m_package.IsComplete = true;
                    m_recvBuffs.RemoveAt(0);
                    return true;
                }
            }
            else
            {
                // Continues a packet begun in an earlier chunk; CurrentSize counts the bytes held
                // so far.
                if (m_package.CurrentSize + buf.Length < m_package.CompleteSize)
                {
                    m_package.bb.PushBytes(buf);
                    m_package.CurrentSize += buf.Length;
                    m_recvBuffs.RemoveAt(0);
                    return false;
                }
                else if (m_package.CurrentSize + buf.Length > m_package.CompleteSize)
                {
                    // Bytes still needed: with CompleteSize 122, CurrentSize 100 and a 40-byte
                    // chunk, 22 finish the packet and 18 stay for the next one.
                    int nExceedSize = m_package.CompleteSize - m_package.CurrentSize;
                    m_package.bb.PushRangeBuff(buf, nExceedSize);
                    m_package.IsComplete = true;
                    byte[] lastPackageBuff = new byte[buf.Length - nExceedSize];
                    Array.Copy(buf, nExceedSize, lastPackageBuff, 0, buf.Length - nExceedSize);
                    m_recvBuffs[0] = lastPackageBuff;
                    return true;
                }
                else
                {
                    m_package.bb.PushBytes(buf);
                    m_package.IsComplete = true;
                    m_recvBuffs.RemoveAt(0);
                    return true;
                }
            }
        }

        /// <summary>
        /// Each IsLastPackageBuff call either removes the head entry or replaces it with a shorter
        /// one, so the loop ends once the list is empty.
        /// </summary>
        private void CheckRecvPackage()
        {
            if (m_recvBuffs.Count == 0)
            {
                return;
            }

            byte[] buf = null;
            while (true)
            {
                if (m_recvBuffs.Count == 0)
                {
                    break;
                }

                buf = m_recvBuffs[0];

                if (IsLastPackageBuff(buf))
                {
                    byte[] packageBuff = m_package.GetPackage();
                    lock (recvLocker) m_recvPackages.Add(packageBuff);  // UpdateRecv takes them on the main thread
                }
            }
        }

        /// <summary>
        /// Delivers at most one packet per call and reuses the packhead and msghead fields as
        /// scratch space.
        /// </summary>
        public void UpdateRecv()
        {
            byte[] packageBuff = null;

            lock (recvLocker)
            {
                if (m_recvPackages.Count == 0)
                {
                    return;
                }

                packageBuff = m_recvPackages[0];
                m_recvPackages.RemoveAt(0);
            }

            if (packageBuff == null)
            {
                return;
            }

            BuffParser parser = new BuffParser(packageBuff);
            packhead.wCheckSum = parser.PopUint16();
            packhead.wMark = parser.PopUint16();
            packhead.wDataLen = parser.PopUint16();
            msghead.wMsgLen = parser.PopUint16();
            msghead.wProto = parser.PopUint16();
            msghead.dwMsgId = parser.PopUint32();
            msghead.dwSynIndex = parser.PopUint32();
            msghead.dwErrCode = parser.PopUint32();
            // The body length comes from the packet's real size, not from wMsgLen: a 122-byte
            // packet yields a 100-byte body.
            int protoLen = packageBuff.Length - 22;
            packageBuff = parser.PopBytes(protoLen);
            if (m_keyed) m_rc4.decryption(packageBuff, protoLen);

            OnRecvOK(packageBuff, msghead.wProto, msghead.dwMsgId, msghead.dwErrCode, (uint)protoLen);
        }

        /// <summary>
        /// Drops the leading run of resend entries whose index is at or below syn; with indexes 3,
        /// 4, 5 and 7 and syn 5, the first three go. It relies on the list being in ascending
        /// order.
        /// </summary>
        private void AckResendMessage(uint syn)
        {
            lock (sendLocker)
            {
                if (m_reSendMessages.Count == 0)
                {
                    return;
                }

                int i = 0;
                for (; i < m_reSendMessages.Count; i++)
                {
                    SendMessage message = m_reSendMessages[i];
                    if (message == null)
                    {
                        continue;
                    }

                    if (message.m_syncindex > syn)
                    {
                        break;
                    }
                }

                if (i > 0)
                {
                    m_reSendMessages.RemoveRange(0, i);
                }
            }


        }

        public bool IsConnect()
        {
            return m_socket != null && m_socket.Connected && !m_isConnecting;
        }

        /// <summary>
        /// Shuts down only a connected socket and leaves m_socket set; clearing m_isConnecting lets
        /// Connect run again.
        /// </summary>
        public void Close()
        {
            lock (sockLocker)
            {
                if (m_socket != null && m_socket.Connected)
                {
                    m_socket.Shutdown(SocketShutdown.Both);
                    m_socket.Close();
                }
            }
            m_isConnecting = false;
        }
    }
}
