namespace ZalviTix
{
    public partial class NetWork
    {
        /// <summary>
        /// Reconnects and puts the packets still waiting for an ack back at the head of the send
        /// queue, in their order.
        /// </summary>
        public void ReSend()
        {
            Connect();
            lock (sendLocker)
            {
                m_sendMessages.InsertRange(0, m_reSendMessages);
                m_reSendMessages.Clear();
            }
        }
    }
}
