/*
 * Holds one decoded UDP message and its id until UdpNet.UpdateRecv dispatches it.
 */
using System;

namespace ZalviTix
{
    /// <summary>
    /// 消息对象类
    /// </summary>
    internal class PackageObject
    {
        public int msgid;
        public Object obj;
    }
}
