/*
 * Raises a loading flag when a network wait lasts longer than 2000 ms. NeedLoading starts a
 * one-shot thread pool wait on an event. EndLoading either clears the flag or signals the event,
 * so the wait ends early and is unregistered.
 */
using UnityEngine;   
using System.Net.Sockets;   
using System.Threading;


namespace ZalviTix 
{
    public class LoadingTimer
    {
        // 定时器句柄 
        public RegisteredWaitHandle RegHandle;
        // 等待的事件，需要继承EventWaitHandle 
        public AutoResetEvent AsyncWaitHandle = new AutoResetEvent(false);
    }

    public class NetLoading
    {
        public bool m_bLoading = false;
        private int m_timeout = 2000;
        
        LoadingTimer m_loadingtimer = new LoadingTimer();

        static NetLoading m_instance = new NetLoading();
        public static NetLoading Singleton()
        {
            return m_instance;
        }

        void BeginLoading()
        {
            ClientLog.Instance.LogError("BeginLoading");
            m_bLoading = true;
        }

        public void EndLoading()
        {
            if (m_bLoading)
            {
                ClientLog.Instance.LogError("EndLoading");
                m_bLoading = false;
            }
            else
            {
                // An AutoResetEvent stays signaled until a wait consumes it, so a Set before
                // NeedLoading ends the next wait at once.
                m_loadingtimer.AsyncWaitHandle.Set();
            }
        }

        public void NeedLoading()
        {
             // WatchTimeOut runs once on a pool thread; if the event is still unsignaled after
             // m_timeout, it sets m_bLoading from that thread.
             m_loadingtimer.RegHandle = ThreadPool.RegisterWaitForSingleObject(m_loadingtimer.AsyncWaitHandle,
                 new WaitOrTimerCallback(WatchTimeOut),
                 m_loadingtimer,
                 m_timeout,
                 true);
        }

        private void WatchTimeOut(object state, bool timeout)
        {
            LoadingTimer lt = state as LoadingTimer;
            if (timeout)
            {
                BeginLoading();
            }
            else
            {
                m_loadingtimer.RegHandle.Unregister(null);
            }
        }
    }

}
