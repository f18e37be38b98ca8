using System.Net.Sockets;
using System.Threading;

namespace ZalviTix
{
    /// <summary>
    /// State handed through NetWork's async connect/receive calls, like LoadingTimer in NetLoading.
    /// </summary>
    public class SocketObject
    {
        public Socket sock;
        public RegisteredWaitHandle RegHandle;
        public AutoResetEvent AsyncWaitHandle = new AutoResetEvent(false);
    }
}
