/*
 * Callback type that delivers one HitedVo, named hitedvo, to its handlers.
 */
using BrateLix.Scene.VO.Fight;

public delegate void HitByBuffEvent(HitedVo hitedvo);
