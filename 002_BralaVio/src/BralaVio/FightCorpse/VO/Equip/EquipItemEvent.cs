/*
 * Numbers equip item click, long-press and long-press-end events from 0 to 2.
 */
namespace BralaVio.FightCorpse.VO.Equip
{
	public enum EquipItemEvent
	{
		CLICK_EVENT = 0,
		LONGPRESS_EVENT = 1,
		UNLONGPRESS_EVENT = 2
	}
}
