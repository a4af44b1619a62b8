/*
 * Turns press events on an equipment icon into click, long-press and long-press-release callbacks.
 * Awake makes sure a UIEventListener exists, and SetData stores the item, shows its stars and
 * texture, and routes the listener's press events to OnPressItem. OnPressItem records when the
 * press started, FixedUpdate fires the long press once 0.3 s have passed while the press is still
 * held, and a release or a drag reports the outcome. OnItemEvent reads the item from the pressed
 * object's WeaponItem or IconItem and calls whichever delegates are assigned.
 */
using UnityEngine;
using BralaVio.FightCorpse.VO.Equip;
using BralaVio.FightCorpse.Utils;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class IconItem : MonoBehaviour
    {
        public UITexture icon;

        [HideInInspector]
        public EquipVO equipVO;

        [HideInInspector]
        //点击物品
        public ItemDelegateEvent ClickItemDelegateEvent;

        [HideInInspector]
        //长安物品
        public ItemDelegateEvent LongPressItemDelegateEvent;

        [HideInInspector]
        //取消长安物品
        public ItemDelegateEvent UnLongPressItemDelegateEvent;

        [HideInInspector]
        //单击选中
        public ItemSelectDelegateEvent ItemSelectDelegateEvent;

        [HideInInspector]
        private bool selected = false;

        private bool isPress = false;

        private float pressTime;

        /// <summary>
        /// Holds the object from the last press so FixedUpdate can report the long press against
        /// the same object later.
        /// </summary>
        private GameObject pressItem;

        /// <summary>
        /// Ensures a listener exists so SetData can fetch it with GetComponent without checking for
        /// null.
        /// </summary>
        private void Awake()
        {
            if (this.GetComponent<UIEventListener>() == null)
            {
                this.gameObject.AddComponent<UIEventListener>();
            }
        }

        public void SetData(EquipVO item)
        {
            this.equipVO = item;
            EquipUtils.ShowStar(this.transform, item);
            // With a null item the texture is left as it was and no press handler is attached, so
            // the icon reports no events.
            if (item != null)
            {
                this.icon.mainTexture = item.basic.goodsIcon();
                this.GetComponent<UIEventListener>().onPress = new UIEventListener.BoolDelegate(this.OnPressItem);
            }
        }

        private void FixedUpdate()
        {
            // Example: pressed at 10.0 s, the first FixedUpdate after 10.3 s calls
            // OnLongPressItem, which clears isPress so the long press fires only once per press.
            if (this.isPress && (Time.time - this.pressTime) > 0.3f)
            {
                this.OnLongPressItem(this.pressItem);
            }
        }

        private void OnDrag(Vector2 delta)
        {
            // A drag cancels any pending long press and always sends an un-long-press, whether or
            // not a long press had fired; pressTime of 0 makes a later release count as past the
            // threshold.
            this.isPress = false;
            this.pressTime = 0;
            this.OnItemEvent(this.gameObject, (int)EquipItemEvent.UNLONGPRESS_EVENT);
        }

        public void OnPressItem(GameObject go, bool state)
        {
            this.isPress = state;
            this.pressItem = go;
            if (state)
            {
                this.pressTime = Time.time;
            }
            else
            {
                // On release, under 0.3 s is a click (pressed at 5.0, released at 5.2 gives a
                // click); anything longer ends a long press with an un-long-press event.
                if ((Time.time - this.pressTime) < 0.3f)
                {
                    this.OnItemEvent(go, (int)EquipItemEvent.CLICK_EVENT);
                }
                else
                {
                    this.isPress = false;
                    this.OnItemEvent(go, (int)EquipItemEvent.UNLONGPRESS_EVENT);
                }
            }
        }

        public void OnLongPressItem(GameObject go)
        {
            this.isPress = false;
            this.OnItemEvent(go, (int)EquipItemEvent.LONGPRESS_EVENT);
        }

        /// <summary>
        /// 物品操作事件响应
        /// </summary>
        public void OnItemEvent(GameObject go, int type)
        {
            WeaponItem weaponItem = go.GetComponent<WeaponItem>();
            // The item comes from a WeaponItem on the pressed object if it has one, otherwise from
            // its IconItem.
            EquipVO thisEquipVO = weaponItem != null ? weaponItem.equipVO : go.GetComponent<IconItem>().equipVO;
            if (type == (int)EquipItemEvent.CLICK_EVENT)
            {
                // Each click flips the selection state, and the selection delegate and the click
                // delegate both receive the same item.
                this.selected = !this.selected;
                if (this.ItemSelectDelegateEvent != null)
                {
                    this.ItemSelectDelegateEvent(thisEquipVO, this.selected);
                }
                if (ClickItemDelegateEvent != null)
                {
                    ClickItemDelegateEvent(thisEquipVO);
                }
            }
            else if (type == (int)EquipItemEvent.LONGPRESS_EVENT)
            {
                if (LongPressItemDelegateEvent != null)
                {
                    LongPressItemDelegateEvent(thisEquipVO);
                }
            }
            else if (type == (int)EquipItemEvent.UNLONGPRESS_EVENT)
            {
                if (UnLongPressItemDelegateEvent != null)
                {
                    UnLongPressItemDelegateEvent(thisEquipVO);
                }
            }
        }
    }
}
