/*
 * Callback type that hands one PlayerBaseVo to each subscribed handler.
 */
using BrateLix.Scene.VO.Player;

public delegate void AddPlayerDelegateEvent(PlayerBaseVo playerVo);
