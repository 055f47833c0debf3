/*
 * A logging contract: each message carries a MessageType, and one overload also takes an explicit
 * MessageSource.
 */
namespace Reaction_Editor
{
    public interface ILog
    {
        void Message(string msg, MessageType msgType, MessageSource src);
        void Message(string msg, MessageType msgType);
        void SetSource(MessageSource src);
        void RemoveSource();
        bool Active { get; set; }
    }
}
