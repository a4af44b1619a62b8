/*
 * Five chat message kinds, SYSTEM through CELEBRITY, numbered 0 to 4.
 */
namespace BrateLix.Scene.Chat
{
    public enum MessageType
    {
        SYSTEM,
        PUBLIC,
        GROUP,
        PRIVATE,
        CELEBRITY
    }
}
