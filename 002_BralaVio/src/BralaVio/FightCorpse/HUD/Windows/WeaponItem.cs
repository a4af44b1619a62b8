/*
 * Shows one equipment slot and turns raw press events into click, long-press and release
 * callbacks. SetData resets the slot and fills icon, count, equipped mark, strengthen number and
 * stars from an EquipVO, wiring the press handler only for non-empty slots. OnPressItem,
 * FixedUpdate and OnDrag time each press against a 0.3 s threshold. They route results through
 * OnItemEvent with type 0 for a click, 1 for a long press and 2 for a release after a long press
 * or a drag.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using UnityEngine;
    using BralaVio.FightCorpse.Utils;
    using BralaVio.FightCorpse.VO.Equip;
    using BrateLix.Scene.BackPack;
    using BrateLix.Scene.VO.BackPack;

    public class WeaponItem : MonoBehaviour
    {
        public UITexture icon;
        public UILabel labCount;
        public UILabel labEquip;
        public UIButton btn;
        public GameObject check;
        public UISprite bg;
        public UILabel labStrenNum;
        [HideInInspector]
        public bool showNum = false;
        [HideInInspector]
        public bool showChecked = false;
        [HideInInspector]
        public EquipVO equipVO = null;
        [HideInInspector]
        public ItemDelegateEvent ClickItemDelegateEvent;
        [HideInInspector]
        public ItemDelegateEvent LongPressItemDelegateEvent;
        [HideInInspector]
        public ItemDelegateEvent UnLongPressItemDelegateEvent;
        [HideInInspector]
        public ItemSelectDelegateEvent ItemSelectDelegateEvent;
        /// <summary>
        /// Flipped by each click through OnItemEvent; SetSelect sets it directly.
        /// </summary>
        [HideInInspector]
        private bool selected = false;
        /// <summary>
        /// True between a press and its release, or until the long press fires; pressTime records
        /// when the press began and pressItem the object to report.
        /// </summary>
        private bool isPress;
        private float pressTime;
        private GameObject pressItem;
        /// <summary>
        /// Slot size of 88 by 88, applied to the background and collider in SetData; the icon gets
        /// 10 less on each side, so 78.
        /// </summary>
        public int width = 0x58;
        public int height = 0x58;

        private void Awake()
        {
            this.labCount.text = string.Empty;
            this.labEquip.text = string.Empty;
            if (this.labStrenNum != null)
            {
                this.labStrenNum.text = string.Empty;
            }
            if (this.check != null)
            {
                this.check.SetActive(false);
            }
        }

        private void FixedUpdate()
        {
            // The long press fires only once, 0.3 s after the press, because OnLongPressItem
            // clears isPress.
            if (this.isPress && ((Time.time - this.pressTime) > 0.3f))
            {
                this.OnLongPressItem(this.pressItem);
            }
        }

        /// <summary>
        /// Dragging cancels the press and reports type 2 at once. With pressTime zeroed, the later
        /// release also measures over 0.3 s in most cases and reports type 2 again, not a click.
        /// </summary>
        private void OnDrag(Vector2 delta)
        {
            this.isPress = false;
            this.pressTime = 0f;
            this.OnItemEvent(base.gameObject, 2);
        }

        public void OnItemEvent(GameObject go, int type)
        {
            // A click flips selected and shows the check mark only when showChecked is set. It
            // then calls the select delegate with the new state and the click delegate; each
            // delegate is skipped when null.
            if (type == 0)
            {
                this.selected = !this.selected;
                if (this.showChecked)
                {
                    this.SetSelect(this.selected);
                }
                if (this.ItemSelectDelegateEvent != null)
                {
                    this.ItemSelectDelegateEvent(this.equipVO, this.selected);
                }
                if (this.ClickItemDelegateEvent != null)
                {
                    this.ClickItemDelegateEvent(this.equipVO);
                }
            }
            else if (type == 1)
            {
                if (this.LongPressItemDelegateEvent != null)
                {
                    this.LongPressItemDelegateEvent(this.equipVO);
                }
            }
            else if ((type == 2) && (this.UnLongPressItemDelegateEvent != null))
            {
                this.UnLongPressItemDelegateEvent(this.equipVO);
            }
        }

        public void OnLongPressItem(GameObject go)
        {
            this.isPress = false;
            this.OnItemEvent(go, 1);
        }

        public void OnPressItem(GameObject go, bool state)
        {
            this.isPress = state;
            this.pressItem = go;
            if (state)
            {
                this.pressTime = Time.time;
            }
            else if ((Time.time - this.pressTime) < 0.3f)
            {
                this.OnItemEvent(go, 0);
            }
            else
            {
                this.isPress = false;
                this.OnItemEvent(go, 2);
            }
        }

        /// <summary>
        /// A non-null item uses its own num as the count; null clears the slot.
        /// </summary>
        public void SetData(EquipVO item)
        {
            if (item != null)
            {
                this.SetData(item, item.num);
            }
            else
            {
                this.SetData(null, 0);
            }
        }

        public void SetData(EquipVO item, int num)
        {
            // Every field is reset first so a reused slot keeps nothing from its previous item; a
            // BoxCollider must be on the same object.
            if (this.bg != null)
            {
                this.bg.width = this.width;
                this.bg.height = this.height;
            }
            base.GetComponent<BoxCollider>().size = new Vector2((float) this.width, (float) this.height);
            this.equipVO = item;
            EquipUtils.ShowStar(base.transform, item);
            this.labCount.text = string.Empty;
            this.labEquip.text = string.Empty;
            if (this.labStrenNum != null)
            {
                this.labStrenNum.text = string.Empty;
            }
            this.icon.mainTexture = null;
            if (base.GetComponent<UIEventListener>() == null)
            {
                base.gameObject.AddComponent<UIEventListener>();
            }
            // Press handling is cleared and the button disabled; both return only when an item is
            // present, so empty slots ignore presses.
            base.GetComponent<UIEventListener>().onPress = null;
            this.btn.enabled = false;
            if (item != null)
            {
                if (this.showNum)
                {
                    this.labCount.text = num.ToString();
                }
                this.icon.mainTexture = item.basic.goodsIcon();
                this.icon.width = this.width - 10;
                this.icon.height = this.height - 10;
                // Location value 1 marks the slot with "E".
                if (item.location == 1)
                {
                    this.labEquip.text = "E";
                }
                if (this.labStrenNum != null)
                {
                    // The strengthen number shows only when the item can be strengthened and
                    // stren_num is above zero.
                    if (item.CanStren() && (item.stren_num > 0))
                    {
                        this.labStrenNum.text = item.stren_num.ToString();
                    }
                    else
                    {
                        this.labStrenNum.text = string.Empty;
                    }
                }
                this.btn.enabled = true;
                this.btn.tweenTarget = this.icon.gameObject;
                this.btn.defaultColor = Color.white;
                base.GetComponent<UIEventListener>().onPress = new UIEventListener.BoolDelegate(this.OnPressItem);
            }
        }

        /// <summary>
        /// Sets the state directly without calling any delegate; the check mark follows it when
        /// present.
        /// </summary>
        public void SetSelect(bool flag)
        {
            this.selected = flag;
            if (this.check != null)
            {
                this.check.SetActive(this.selected);
            }
        }
    }
}
