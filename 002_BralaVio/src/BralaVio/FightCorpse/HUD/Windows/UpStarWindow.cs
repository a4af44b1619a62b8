/*
 * Shows an equipment item's current star level beside the next one, with the upgrade material
 * count and before/after stats, and sends the upgrade request. ShowWeapon fills the whole window
 * from an EquipVO and remembers it. OnOK sends command 15020 with that item's id. The matching
 * reply reaches OnReceiveServerData through the NetManager handler added in OnStart and removed in
 * OnClose; it re-inits the item's properties and calls ShowWeapon again. OnAwake must run before
 * ShowWeapon, because it captures the star container positions that ShowWeapon restores.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using BralaVio.FightCorpse.Common;
    using BralaVio.FightCorpse.Scene;
    using BralaVio.FightCorpse.Utils;
    using BralaVio.FightCorpse.VO.Equip;
    using BrateLix.HUD.Windows;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.Scene;
    using BrateLix.Scene.BackPack;
    using BrateLix.Scene.VO.BackPack;

    public class UpStarWindow : BaseWindow
    {
        public UITexture equipIcon1;
        public UITexture equipIcon2;
        public UILabel labName1;
        public UILabel labName2;
        public UISprite[] starArr1;
        public UISprite[] starArr2;
        public GameObject[] properiesArr;
        public GameObject starParent1;
        public GameObject starParent2;
        public UITexture materialIcon;
        public UISlider materialPro;
        public UILabel labmaterialNum;
        public UIButton btnTip;
        public UIButton btnOK;
        /// <summary>
        /// Item shown by the last ShowWeapon call; OnOK and OnPolishBack read it, so both rely on
        /// ShowWeapon having run first.
        /// </summary>
        private EquipVO curEquipVO;
        /// <summary>
        /// Local positions of the two star containers, captured in OnAwake; every ShowWeapon call
        /// puts the containers back at these positions.
        /// </summary>
        private Vector3 pos1;
        private Vector3 pos2;

        /// <summary>
        /// Sends upgrade request 15020 carrying the shown item's id as gid; the result comes back
        /// through OnReceiveServerData.
        /// </summary>
        private void OnOK(GameObject btn)
        {
            BrateLix.Net.Command.CCMD15020 cmd = new BrateLix.Net.Command.CCMD15020 {
                gid = this.curEquipVO.id
            };
            base.SendDataToServer(15020, cmd);
        }

        /// <summary>
        /// Recomputes the item's properties from the reply's effect and redraws the whole window,
        /// so both the old and new columns reflect the item's new state.
        /// </summary>
        private void OnPolishBack(BrateLix.Net.Command.SCMD15010 data)
        {
            this.curEquipVO.initProperties();
            this.ShowWeapon(this.curEquipVO);
        }

        /// <summary>
        /// Only command 15020 is acted on; every other command arriving on the shared NetManager
        /// event is ignored by this window.
        /// </summary>
        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            if (cmd == 15020)
            {
                this.OnPolishBack((BrateLix.Net.Command.SCMD15010) data);
            }
        }

        /// <summary>
        /// The goods id is read from the clicked object's name, which ShowWeapon sets to the
        /// material id, so the two must stay in step; int.Parse throws if the name is not a number.
        /// </summary>
        private void OnShowMaterialTip(GameObject btn)
        {
            int goodsid = int.Parse(btn.name);
            EquipUtils.ShowGoodsTipsByGoodsId(goodsid);
        }

        private void OnTip(GameObject btn)
        {
        }

        public override void OnAwake()
        {
            base.transform.FindChild("Anchor/offset/btnOK/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_129");
            // These captured positions are the baseline ShowWeapon restores on each call.
            this.pos1 = this.starParent1.transform.localPosition;
            this.pos2 = this.starParent2.transform.localPosition;
            base.OnAwake();
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= new ReceiveNetWorkData(this.OnReceiveServerData);
            base.OnClose(button);
        }

        public override void OnStart()
        {
            // The cast requires the current scene to be a HomeScene; any other scene type throws
            // an InvalidCastException here.
            HomeScene currentSence = (HomeScene) SceneManager.Instance.CurrentSence;
            currentSence.SetFullScreenWindow(this.transForm);
            // The -= in OnClose removes this same subscription, because delegates built from the
            // same instance and method compare equal.
            NetManager.Instance.OnReceiveServerData += new ReceiveNetWorkData(this.OnReceiveServerData);
            this.btnOK.gameObject.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnOK);
            this.btnTip.gameObject.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnTip);
            base.OnStart();
            base.ShowOnTop();
        }

        /// <summary>
        /// All star sprites are hidden first so a previously shown item leaves none behind. The
        /// left row shows the current stars and the right row the next level, capped at 5: star 2
        /// lights 2 left and 3 right, star 5 lights 5 on both. Each array must hold at least that
        /// many sprites.
        /// </summary>
        public void ShowWeapon(EquipVO equipVO)
        {
            this.starParent1.transform.localPosition = this.pos1;
            this.starParent2.transform.localPosition = this.pos2;
            this.curEquipVO = equipVO;
            foreach (UISprite sprite in this.starArr1)
            {
                sprite.gameObject.SetActive(false);
            }
            foreach (UISprite sprite2 in this.starArr2)
            {
                sprite2.gameObject.SetActive(false);
            }
            this.labName1.text = equipVO.basic.goods_name;
            this.equipIcon1.mainTexture = equipVO.basic.goodsIcon();
            for (int j = 0; j < equipVO.star; j++)
            {
                this.starArr1[j].gameObject.SetActive(true);
            }
            this.labName2.text = equipVO.basic.goods_name;
            this.equipIcon2.mainTexture = equipVO.basic.goodsIcon();
            if (equipVO.star < 5)
            {
                for (int n = 0; n < (equipVO.star + 1); n++)
                {
                    this.starArr2[n].gameObject.SetActive(true);
                }
            }
            else
            {
                for (int k = 0; k < 5; k++)
                {
                    this.starArr2[k].gameObject.SetActive(true);
                }
            }
            // The star table key joins goods id and star with an underscore, e.g. goods id 1001 at
            // star 2 gives "1001_2". With no row, the else branch fills only the new column and
            // shows no material info.
            EquiStarVO equiStarVO = EquipManager.Instance.GetEquiStarVO(equipVO.basic.goods_id + "_" + equipVO.star);
            if (equiStarVO != null)
            {
                GoodsBasic basicGood = GoodsListManage.Instance.getBasicGood(equiStarVO.material);
                // Assigning onClick, rather than adding to it, keeps repeated ShowWeapon calls
                // from stacking handlers; the icon's parent must already carry UIEventListener and
                // UIButton components.
                this.materialIcon.transform.parent.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.OnShowMaterialTip);
                this.materialIcon.transform.parent.name = equiStarVO.material.ToString();
                this.materialIcon.mainTexture = basicGood.goodsIcon();
                this.materialIcon.transform.parent.GetComponent<UIButton>().tweenTarget = this.materialIcon.gameObject;
                GoodsInfo oneTypeGoods = GoodsListManage.Instance.getOneTypeGoods(equiStarVO.material);
                // Only a stack whose location is the backpack counts. Owning 3 of 10 needed shows
                // "3/10" with a bar value of 0.3; otherwise the bar is empty and the label reads
                // "0/" plus the needed count.
                if ((oneTypeGoods != null) && (oneTypeGoods.location == GoodsLocation.BackPack))
                {
                    this.labmaterialNum.text = oneTypeGoods.num + "/" + equiStarVO.material_num;
                    this.materialPro.value = ((float) oneTypeGoods.num) / ((float) equiStarVO.material_num);
                }
                else
                {
                    this.materialPro.value = 0f;
                    this.labmaterialNum.text = "0/" + equiStarVO.material_num;
                }
                // In the old column, attack, hit and crit come from the item itself, while the
                // last two rows come from the current star row's hole and pro_num.
                this.properiesArr[0].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL21") + "   " + equipVO.attack;
                this.properiesArr[1].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL24") + "   " + equipVO.hit;
                this.properiesArr[2].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL26") + "   " + equipVO.crit;
                this.properiesArr[3].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL47") + "   " + equiStarVO.hole;
                this.properiesArr[4].transform.FindChild("labOldValue").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL48") + "   " + equiStarVO.pro_num;
                // For the new column the lookup moves to the next star row; at star 5 or more it
                // re-reads the current row, so the new column uses the same level's values.
                if (equipVO.star < 5)
                {
                    equiStarVO = EquipManager.Instance.GetEquiStarVO(equipVO.basic.goods_id + "_" + (equipVO.star + 1));
                }
                else
                {
                    equiStarVO = EquipManager.Instance.GetEquiStarVO(equipVO.basic.goods_id + "_" + equipVO.star);
                }
                // Each new stat is the item's stat times the row's multiplier, floored: attack 120
                // with multiplier 1.5 gives 180. This assumes the next-star row exists whenever
                // the current one does, since no null check follows the second lookup.
                this.properiesArr[0].transform.FindChild("labNewValue").GetComponent<UILabel>().text = Mathf.FloorToInt((float) (equipVO.attack * equiStarVO.attack)).ToString();
                this.properiesArr[1].transform.FindChild("labNewValue").GetComponent<UILabel>().text = Mathf.FloorToInt((float) (equipVO.hit * equiStarVO.hit)).ToString();
                this.properiesArr[2].transform.FindChild("labNewValue").GetComponent<UILabel>().text = Mathf.FloorToInt((float) (equipVO.crit * equiStarVO.crit)).ToString();
                this.properiesArr[3].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equiStarVO.hole.ToString();
                this.properiesArr[4].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equiStarVO.pro_num.ToString();
            }
            else
            {
                // Without a star row, the new column shows the item's unchanged attack, hit and
                // crit, and its maxHole in both of the last two rows; the old column keeps its
                // earlier text.
                this.properiesArr[0].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.attack.ToString();
                this.properiesArr[1].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.hit.ToString();
                this.properiesArr[2].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.crit.ToString();
                this.properiesArr[3].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.maxHole.ToString();
                this.properiesArr[4].transform.FindChild("labNewValue").GetComponent<UILabel>().text = equipVO.maxHole.ToString();
            }
        }
    }
}
