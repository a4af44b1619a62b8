/*
 * Shows one equipment entry in a list. OnAwake caches four child widgets, and each reFlush stores
 * an EquipVO and repaints those widgets from it. When clicks are enabled, a tap passes the stored
 * EquipVO to DelegateBagWindow.
 */
using UnityEngine;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.VO.Equip;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class WeaponItemUI : GameBehaviour
    {
        private Transform trans;
        private UITexture icon;
        private UILabel txtName;
        private UILabel txtId;
        private UISprite sprColor;
        private EquipVO _equip;
        private bool _isclick;
        private Color _color;
        private GoodsBasic basic;

        public override void OnAwake()
        {
            base.OnAwake();
            trans = transform;
            // The prefab must have children named "icon", "LabName", "labID" and "color". If one
            // is missing, GetComponent is called on null and OnAwake throws.
            icon = trans.FindChild("icon").GetComponent<UITexture>();
            txtName = trans.FindChild("LabName").GetComponent<UILabel>();
            txtId = trans.FindChild("labID").GetComponent<UILabel>();
            sprColor = trans.FindChild("color").GetComponent<UISprite>();
            _color = new Color();
        }

        public EquipVO equip
        {
            get { return _equip; }
        }

        /// <summary>
        /// Same as reFlush(vo, true), so the entry reacts to taps.
        /// </summary>
        public void reFlush(EquipVO vo)
        {
            reFlush(vo, true);
        }

        public void reFlush(EquipVO vo, bool isClick)
        {
            _equip = vo;
            _isclick = isClick;
            update();
        }

        private void update()
        {
            // A null EquipVO, or one without basic data, returns here. The widgets keep whatever
            // an earlier call drew, while _equip already holds the new value.
            if (_equip == null || _equip.basic == null) return;

            // This only assigns a handler. A later call with isClick false does not remove a
            // handler set earlier.
            if (_isclick)
            {
                UIEventListener.Get(gameObject).onClick = OnClickHandler;
            }

            basic = _equip.basic;

            if (basic.color != 0)
            {
                sprColor.color = color;
            }

            // The colour sprite is shown only when basic.color is nonzero, the same test that
            // guards the tint above.
            sprColor.enabled = !(basic.color == 0);
            txtId.text = _equip.id.ToString();
            txtName.text = basic.goods_name;
            icon.mainTexture = basic.goodsIcon();
        }


        private void OnClickHandler(GameObject go)
        {
            DelegateBagWindow.Instance.RunClickItem(_equip);
        }

        private Color color
        {
			get {
				switch(basic.color)
				{
				case (int)GoodsColorType.WHITE:
					return _color;
				case (int)GoodsColorType.GREEN:
					return _color;
				case (int)GoodsColorType.BLUE:
					return _color;
				case (int)GoodsColorType.PURPLE:
					return _color;
				case (int)GoodsColorType.GOLD:
					return _color;
				default:
					return _color;
				}
            }
        }
    }
}
