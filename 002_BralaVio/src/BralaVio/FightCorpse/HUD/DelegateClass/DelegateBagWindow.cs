/*
 * Serves as a single event hub for the bag window, where each event is a private delegate chain
 * with Add, Remove and Run methods. Add and Remove attach or detach a handler with += and -=. Run
 * invokes the chain in the order handlers were added and does nothing when none is attached. The
 * hub keeps every handler until it is removed, so a window should remove what it added when it
 * closes. Most events pass an EquipVO, while the weapon-replace event passes an id.
 */
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.DelegateClass
{
    /// <summary>
    /// 2012-08-26
    /// 
    /// 背包界面内会触发的事件
    /// 
    /// </summary>
    public class DelegateBagWindow
    {

        //改变type后的reload list
        public delegate void VoidChangeType();

        //选中武器刻字
        public delegate void VoidSelWeaponInBag(EquipVO item);
        //选中已装备界面
        public delegate void VoidSelWeaponOnBody(EquipVO item);

        //武器替换
        public delegate void Delegate1(int id);

        //查看小窗口关闭
        public delegate void DelegateHideBagWindow();

        public delegate void DelegateShowBagWindow();


        //背包界面选中物品
        public delegate void DelegateClickItem(EquipVO vo);

        private static readonly DelegateBagWindow instance = new DelegateBagWindow();

        public static DelegateBagWindow Instance
        {
            get
            {
                return instance;
            }
        }


        private VoidChangeType changeType;
        public void AddToChangeType(VoidChangeType func)
        {
            changeType += func;
        }
        public void RemoveToChangeType(VoidChangeType func)
        {
            // Removing a handler that was never added leaves the chain unchanged.
            changeType -= func;
        }
        public void RunChangeType()
        {
            // The null check covers both an event never subscribed to and one whose last handler
            // was removed, since -= sets the field back to null in that case.
            if (changeType != null)
            {
                changeType();
            }
        }


        private VoidSelWeaponInBag selInBag;
        public void AddToSelInBag(VoidSelWeaponInBag fun)
        {
            selInBag += fun;
        }
        public void RemoveInSelInBag(VoidSelWeaponInBag fun)
        {
            selInBag -= fun;
        }
        public void RunSelInBag(EquipVO item)
        {
            if (selInBag != null)
            {
                selInBag(item);
            }
        }


        private VoidSelWeaponOnBody selectOnBody;
        public void AddToSelOnBody(VoidSelWeaponOnBody fun)
        {
            selectOnBody += fun;
        }
        public void RemoveToSelOnBody(VoidSelWeaponOnBody fun)
        {
            selectOnBody -= fun;
        }
        public void RunSelOnBody(EquipVO item)
        {
            if (selectOnBody != null)
            {
                selectOnBody(item);
            }
        }
        /// <summary>
        /// 以id方式
        /// </summary>
        /// <param name="id"></param>
        public void RunSelOnBody(int id)
        {

            // Resolves the id through EquipManager and raises the same on-body selection event
            // with the result, so listeners receive only the EquipVO form.
            EquipVO vo = EquipManager.Instance.GetEquipById(id);
            RunSelOnBody(vo);
        }



        /// <summary>
        /// Backs the weapon-replace event; its handlers receive the id passed to RunWREquip.
        /// </summary>
        private Delegate1 delegate1;
        /// <summary>
        /// 武器替换
        /// </summary>
        /// <param name="fun"></param>
        public void AddToWREquip(Delegate1 fun)
        {
            delegate1 += fun;
        }
        public void RemoveToWREquip(Delegate1 fun)
        {
            delegate1 -= fun;
        }

        public void RunWREquip(int id)
        {
            if (delegate1 != null)
            {
                delegate1(id);
            }
        }

        private DelegateHideBagWindow hideWin;
        public void AddHideWin(DelegateHideBagWindow fun)
        {
            hideWin += fun;
        }
        public void RemoveHideWin(DelegateHideBagWindow fun)
        {
            hideWin -= fun;
        }
        /// <summary>
        /// 背包界面关闭小窗口会触发
        /// </summary>
        public void RunHideWin()
        {
            if (hideWin != null)
            {
                hideWin();
            }
        }


        /// <summary>
        /// Show and hide are separate chains, so a listener that needs both must subscribe to each.
        /// </summary>
        private DelegateShowBagWindow showWin;
        public void AddShowWin(DelegateShowBagWindow fun)
        {
            showWin += fun;
        }
        public void RemoveShowWin(DelegateShowBagWindow fun)
        {
            showWin -= fun;
        }
        /// <summary>
        /// 背包界面打开小窗口会触发
        /// </summary>
        public void RunShowWin()
        {
            if (showWin != null)
            {
                showWin();
            }
        }


        private DelegateClickItem clickItem;
        public void AddClickItem(DelegateClickItem fun)
        {
            clickItem += fun;
        }
        public void RemoveClickItem(DelegateClickItem fun)
        {
            clickItem -= fun;
        }
        /// <summary>
        /// Each handler receives the same EquipVO reference, so a change one handler makes is seen
        /// by the handlers after it.
        /// </summary>
        public void RunClickItem(EquipVO vo)
        {
            if (clickItem != null)
            {
                clickItem(vo);
            }
        }
    }
}
