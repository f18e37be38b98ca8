/*
 * Sends and receives game messages over UDP with a 12-byte header: total size, user id, room id
 * and message id, followed by the encoded body. Receiving runs as a chain of asynchronous
 * receives; each completion decodes a registered message, queues it under a lock and starts the
 * next receive. UpdateRecv takes the queue and calls the callbacks on the caller's thread. Init
 * opens the socket once until UnInit closes it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace ZalviTix 
{
    public class UdpNet
    {
        UdpClient udpclient = null;

        bool beInited = false;
        IPEndPoint remoteEP;

        Dictionary<int, FuncDelegateDe> _decoders = new Dictionary<int, FuncDelegateDe>();
        Dictionary<int, CallBackFunc> _callbacks = new Dictionary<int, CallBackFunc>();

        public int UserId { get; set; }
        public UInt16 RoomId { get; set; }

        BuffBuilder bb = new BuffBuilder(1024);
        List<PackageObject> m_recvObjs = new List<PackageObject>();

        public UdpNet()
        {

        }

        public void Init(string ip, int port)
        {
            if (beInited)
            {
                return;
            }

            beInited = true;
            // This constructor fixes the remote host, so Send passes no endpoint.
            udpclient = new UdpClient(ip, port);
            udpclient.BeginReceive(OnRecv, null);
        }

        public void UnInit()
        {
            beInited = false;
            if (udpclient == null)
            {
                return;
            }

            udpclient.Close();
            udpclient = null;
        }

        public void RegisteProtocol(int msgid, FuncDelegateDe decoder, CallBackFunc callback)
        {
            // A repeated id makes the first Add throw ArgumentException. Because ids always go
            // into both maps together, a repeat leaves both maps unchanged.
            _decoders.Add(msgid, decoder);
            _callbacks.Add(msgid, callback);
        }

        public void Send(IMessage msg)
        {
            if (udpclient == null)
            {
                return;
            }

            // Nothing is sent until UserId is set to a nonzero value.
            if (UserId == 0)
            {
                return;
            }

            byte[] content = GenericBuilder.GenericsEncode(msg);

            // size counts the header too: a 20-byte body gives 4 + 4 + 2 + 2 + 20 = 32.
            int size = content.Length + 12;
            bb.Reset();
            bb.PushInt(size);
            bb.PushInt(UserId);
            bb.PushUint16(RoomId);
            bb.PushUint16(msg.MSGID);
            bb.PushBytes(content);

            byte[] send = bb.GetBuff();
            udpclient.Send(send, send.Length);
        }

        void OnRecv(IAsyncResult  ar)
        {
            if (udpclient == null)
            {
                return;
            }

            try
            {
                byte[] recv = udpclient.EndReceive(ar, ref remoteEP);

                // A datagram must be longer than the header, and its declared size must be at
                // least 12 and fit in what arrived. Shorter, inconsistent or unregistered messages
                // are dropped. userid and roomid are read only to move past them.
                if (recv.Length > 12)
                {
                    BuffParser parser = new BuffParser(recv);

                    int size = parser.PopInt();
                    int userid = parser.PopInt();
                    int roomid = parser.PopUint16();
                    int msgid = parser.PopUint16();

                    FuncDelegateDe decoder;
                    if (size >= 12 && recv.Length >= size && _decoders.TryGetValue(msgid, out decoder))
                    {
                        byte[] content = parser.PopBytes(size - 12);
                        // The decoder runs on the receive thread. An exception it throws is not
                        // caught here, so the next receive is not started.
                        object obj = decoder.Invoke(content);

                        lock (m_recvObjs)
                        {
                            m_recvObjs.Add(new PackageObject() { msgid = msgid, obj = obj});
                        }
                    }
                }
            }
            catch (ObjectDisposedException)
            {
                // UnInit closed the client under this receive: the receive loop ends here
                return;
            }
            catch (System.Net.Sockets.SocketException) { }  // the server's port is gone (ICMP refused): keep receiving, TCP reports the loss
            try { udpclient?.BeginReceive(OnRecv, null); }
            catch (ObjectDisposedException) { }  // closed since: the receive loop ends here too
        }

        public void UpdateRecv()
        {
            // The unlocked count is only a quick check. The swap under the lock takes every queued
            // pack, and the callbacks run after the lock is released, so they never block the
            // receive thread.
            if (m_recvObjs.Count > 0)
            {
                List<PackageObject> tempobjs = null;
                lock (m_recvObjs)
                {
                    tempobjs = m_recvObjs;
                    m_recvObjs = new List<PackageObject>();
                }

                for (int i = 0; i < tempobjs.Count; i++)
                {
                    PackageObject obj = tempobjs[i];
                    if (_decoders.ContainsKey(obj.msgid) && _callbacks.ContainsKey(obj.msgid))
                    {
                        _callbacks[obj.msgid].Invoke(obj.obj);
                    }
                }
            }
        }
    }
}
