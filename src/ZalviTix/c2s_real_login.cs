/*
 * Carries sessionKey and userid under protokind 1001, msgid 1; only protokind separates it from
 * c2s_login's 1007.
 */
namespace ZalviTix
{
    public class c2s_real_login : IMessage
    {
        public int sessionKey;

        public int userid;

        public c2s_real_login ()
        {
            this.protokind = 1001;
            this.msgid = 1;
        }

    }
}
