namespace ZalviTix
{
    /// <summary>
    /// One received packet being put together from the socket's chunks: CompleteSize is the whole
    /// packet (6-byte head plus wDataLen), CurrentSize what has arrived so far. It starts complete
    /// so the first chunk opens a new packet.
    /// </summary>
    public class stPackage
    {
        public BuffBuilder bb = new BuffBuilder(1024);
        public bool IsComplete = true;
        public int CompleteSize;
        public int CurrentSize;

        public void Reset()
        {
            bb.Reset();
            CompleteSize = 0;
            CurrentSize = 0;
        }

        public byte[] GetPackage()
        {
            return bb.GetBuff();
        }
    }
}
