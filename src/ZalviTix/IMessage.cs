/*
 * Base message type holding a protocol kind and message id, which subclasses assign and callers
 * can only read.
 */
namespace ZalviTix
{
    public class IMessage
    {
        // kind and msgid
        protected ushort protokind;
        protected ushort msgid;

        public IMessage()
        {
        }

        public ushort ProtoKind
        {
            get { return protokind; }
        }

        public ushort MSGID
        {
            get { return msgid; }
        }
    }
}
