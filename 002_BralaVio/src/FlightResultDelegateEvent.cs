/*
 * Callback type that delivers one FightVo to each subscribed handler.
 */
using BrateLix.Scene.VO.Fight;

public delegate void FlightResultDelegateEvent(FightVo fightVo);
