namespace BrateLix.Scene.VO
{
	/**
	 * 活物类型
	 */
	public enum LiveThingType
	{
        /// <summary>
        /// 玩家自身
        /// </summary>
		Player = 0,
        /// <summary>
        /// 其他好友玩家
        /// </summary>
		OtherPlayer = 1,
        /// <summary>
        /// 怪物
        /// </summary>
		Monster = 2,
	}
}
