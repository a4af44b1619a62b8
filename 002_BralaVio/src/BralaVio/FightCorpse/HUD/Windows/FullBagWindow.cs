using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// Lists every equipment entry from EquipManager as a scrollable grid of WeaponItem objects,
    /// built once when the window wakes. Show and Hide do not toggle activity. They move the window
    /// by a fixed (10000, 10000) offset, so the two must alternate or the offsets add up.
    /// </summary>
    public class FullBagWindow : BaseWindow
    {
        /// <summary>
        /// Offset that Show subtracts and Hide adds; it is large enough to put the window off
        /// screen.
        /// </summary>
        Vector3 vet3 = new Vector3(10000, 10000, 0);

        GameObject obj;
        WeaponItemUI weaponCls;
        Transform parent;
        UIScrollView view;
        UITable table;
        List<EquipVO> list;

        public override void OnAwake()
        {
            base.OnAwake();
            transForm = transform;
            Init();
        }

        public void Show()
        {
            transForm.localPosition -= vet3;
        }

        public void Hide()
        {
            transForm.localPosition += vet3;
        }

        void Init()
        {
            parent = transform.FindChild("box/Grid");
            view = transform.FindChild("box").GetComponent<UIScrollView>();
            table = parent.GetComponent<UITable>();
            list = EquipManager.Instance.GetEquipList();

            foreach (EquipVO vo in list)
            {
                obj = ResourcesManager.Instance.InstantiateHUDObject("WeaponItem");
                // WeaponItemUI is added at run time and fills the item from its equipment record.
                // The drag forwarder lets the items scroll the box.
                weaponCls = obj.AddComponent<WeaponItemUI>();
                weaponCls.reFlush(vo);
                obj.transform.parent = parent;
                obj.AddComponent<UIDragScrollView>().scrollView = view;
            }

            // Items are parented without positions, and the table lays them out on its next
            // update.
            table.repositionNow = true;
            view.ResetPosition();
        }
    }
}
