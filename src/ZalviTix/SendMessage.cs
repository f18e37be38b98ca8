namespace ZalviTix
{
    /// <summary>
    /// One framed packet waiting in NetWork's send (or resend) queue, with the sync index it was
    /// sent under.
    /// </summary>
    public class SendMessage
    {
        public byte[] m_sendbuff;
        public uint m_syncindex;
        public bool m_bloading;
        public uint m_msgid;

        public SendMessage(byte[] sendbuff, uint syncindex, bool bloading, uint msgid)
        {
            m_sendbuff = sendbuff;
            m_syncindex = syncindex;
            m_bloading = bloading;
            m_msgid = msgid;
        }
    }
}
