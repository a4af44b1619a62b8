/*
 * Callback type that hands one JewelVo to each subscribed handler.
 */
using BrateLix.Scene.VO;

public delegate void AddJewelDelegateEvent(JewelVo jewelVo);
