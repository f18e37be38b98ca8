namespace ZalviTix
{
    /// <summary>
    /// Redeems an exchange code from the settings window; the rewards come back as
    /// s2c_exchangereward.
    /// </summary>
    public class c2s_exchangecode : IMessage
    {
        /// <summary>
        /// Byte length of code, set together with it.
        /// </summary>
        public uint len;
        public string code;

        public c2s_exchangecode ()
        {
            this.protokind = 1001;
            this.msgid = 54;
        }
    }
}
