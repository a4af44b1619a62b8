/*
 * Callback type that hands one MonsterVo to each subscribed handler.
 */
using BrateLix.Scene.VO;

public delegate void AddMonsterDelegateEvent(MonsterVo monsterVo);
