/*
 * Callback type that delivers one MonsterVo to each subscribed handler.
 */
using BrateLix.Scene.VO;

public delegate void OnPlayerConjureDelegateEvent(MonsterVo monsterVo);
