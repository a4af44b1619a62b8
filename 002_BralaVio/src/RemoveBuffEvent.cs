/*
 * Callback type that delivers one SkillVo, named skillvo, to its handlers.
 */
using BrateLix.Scene.VO.Skill;

public delegate void RemoveBuffEvent(SkillVo skillvo);
