/*
 * Message tagged protokind 1007 and msgid 1; accLen starts at 0 and is never derived from account.
 */
namespace ZalviTix
{
    public class c2s_login : IMessage
    {
        public uint version;

        public int isYYB;

        public uint accLen;

        public string account;

        public c2s_login ()
        {
            this.protokind = 1007;
            msgid = 1;
        }
    }
}
