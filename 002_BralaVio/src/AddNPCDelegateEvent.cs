/*
 * Callback type that hands one NPCVo to each subscribed handler.
 */
using BrateLix.Scene.VO;

public delegate void AddNPCDelegateEvent(NPCVo nPCVo);
