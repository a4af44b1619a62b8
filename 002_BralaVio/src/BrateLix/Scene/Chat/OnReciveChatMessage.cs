/*
 * Callback type that hands one ChatVo to each subscribed handler.
 */
using BrateLix.Scene.Chat.Model.Vo;

namespace BrateLix.Scene.Chat
{
    public delegate void OnReciveChatMessage(ChatVo chatVo);
}
