/*
 * Holds two dungeon events on one shared instance: a close event with no arguments and a
 * boss-appear event carrying a bool. Both use the same add, remove and run pattern. Run invokes
 * the handlers in the order they were added and does nothing when none is attached.
 */
namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary> 
    /// 副本自定义事件回调
    /// </summary>
    public class DelegateFuben
    {

        public delegate void CloseFuben();
        public delegate void DeleBossAppear(bool b);

        /// <summary>
        /// 单例
        /// </summary>
        private static readonly DelegateFuben instance = new DelegateFuben();

        /// <summary>
        /// 单例
        /// </summary>
        public static DelegateFuben Instance
        {
            get { return DelegateFuben.instance; }
        }

        private CloseFuben closeFuben;
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="func"></param>
        public void AddToClose(CloseFuben func)
        {
            closeFuben += func;
        }
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="func"></param>
        public void RemoveClose(CloseFuben func)
        {
            closeFuben -= func;
        }
        /// <summary>
        /// 执行
        /// </summary>
        public void RunClose()
        {
            if (closeFuben != null)
            {
                // Handlers run one after another on the caller's thread, and an exception in one
                // stops the handlers after it.
                closeFuben();
            }
        }

        private DeleBossAppear bossAppear;
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="func"></param>
        public void AddToAppear(DeleBossAppear func)
        {
            bossAppear += func;
        }
        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="func"></param>
        public void RemoveAppear(DeleBossAppear func)
        {
            bossAppear -= func;
        }
        /// <summary>
        /// 执行
        /// </summary>
        /// <param name="b"></param>
        public void RunAppear(bool b)
        {
            if (bossAppear != null)
            {
                // Every handler receives the same bool passed to RunAppear.
                bossAppear(b);
            }
        }
    }
}
