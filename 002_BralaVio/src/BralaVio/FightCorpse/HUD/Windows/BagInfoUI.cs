/*
 * Shows the backpack as pages of item slots in a scrolling box: RefreshData copies the backpack
 * goods into EquipVO entries, optionally keeping only equipment or only materials, and
 * ShowGoodsInfo writes them into the slot objects. Empty slots carry the id "-1", which
 * SelectWeapon skips. After a drag, OnDragFinish works out the page from the box position, springs
 * the box there and moves the page indicator ball. goodsList is created in Start, so RefreshData
 * needs Start to have run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.Scene.VO.BackPack;
using BralaVio.FightCorpse.VO.Equip;
using BrateLix.Scene.BackPack;
using BrateLix.Scene.Characters;
using BrateLix.HUD;
using BrateLix.Local;
using BralaVio.FightCorpse.HUD.DelegateClass;
using BralaVio.FightCorpse.Utils;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BagInfoUI : GameBehaviour
    {
        private const int ITEMCOUNT = 20;
        private const int ROW_NUM = 5;
        private const int WIDTH = 500;

        public delegate void OnChangeWindowShow(int type);

        private Transform boxTrans;
        private Transform thisTrans;

        public List<EquipVO> goodsList;
        private List<GameObject> uiList;

        public bool showEquipOnly = false;
        public bool showMaterialOnly = false;

        private int nowPage;
        /// <summary>
        /// Page indexes run from 0 to totalPage - 1; updatePage clamps nowPage into that range.
        /// </summary>
        private int totalPage = 3;

        /// <summary>
        /// Spring target for the box; only its x is changed, to the page offset.
        /// </summary>
        private Vector3 viewVet3;
        private float oldPX;
        /// <summary>
        /// OnDragFinish works only on every second call: a call with this set to false just resets
        /// it and returns.
        /// </summary>
        private bool first = true;

        private DelegateBagWindow delegayeBag;

        public OnChangeWindowShow onChangeWindowShow;

        private void Start()
        {
			goodsList = new List<EquipVO>();
            RefreshData();
        }

        private void updatePage()
        {
            nowPage = (nowPage >= 0) ? nowPage : 0;
            nowPage = (nowPage < totalPage) ? nowPage : totalPage - 1;
            StartCoroutine(TwScale());
        }

        private IEnumerator TwScale()
        {
            // Page indicator balls are numbered from 1, so page 0 uses ltBall1.
            Transform ltTrans = thisTrans.FindChild("ltBall" + (nowPage + 1));
            Transform bigTrans = thisTrans.FindChild("bigBall");
            // Shrinks the big ball, moves it onto the current page's ball partway through the
            // shrink, then grows it back.
            TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(0.5f, 0.5f, 0));
            yield return new WaitForSeconds(0.05f);
            bigTrans.position = ltTrans.position;
            TweenScale.Begin(bigTrans.gameObject, 0.1f, new Vector3(1, 1, 0));
        }

        private void updateItem(GameObject obj, EquipVO item)
        {
            Transform trans = obj.transform;
            EquipUtils.ShowStar(trans, item);
            if (item != null)
            {
                trans.FindChild("labID").GetComponent<UILabel>().text = item.id.ToString();
                // A count appears only for stacks above one; a single item shows an empty label.
                if (item.num > 1)
                {
                    trans.FindChild("LabName").GetComponent<UILabel>().text = item.num.ToString();
                }
                else
                {
                    trans.FindChild("LabName").GetComponent<UILabel>().text = string.Empty;
                }
                trans.FindChild("icon").GetComponent<UITexture>().mainTexture = item.basic.goodsIcon();
            }
            else
            {
                // "-1" marks the slot as empty for SelectWeapon.
                trans.FindChild("labID").GetComponent<UILabel>().text = "-1";
                trans.FindChild("LabName").GetComponent<UILabel>().text = string.Empty;
                trans.FindChild("icon").GetComponent<UITexture>().mainTexture = null;
            }
        }

        private void OnDragFinish()
        {
            if (!first)
            {
                first = true;
                return;
            }
            first = false;

            float resultPX = boxTrans.localPosition.x;
            // Whole page widths scrolled. For example, with oldPX -530 and x -700 the page is 1
            // and the 170-pixel drag exceeds 100, so it becomes page 2; at x -620 the 90-pixel
            // drag keeps page 1.
            int tempPage = (int)(Math.Abs(resultPX) / WIDTH);
            if (oldPX - resultPX > 100)
            {
                nowPage = tempPage + 1;
            }
            else
            {
                nowPage = tempPage;
            }
            updatePage();
            // Pages are 530 apart (WIDTH plus 30), so page 2 springs to x -1060.
            oldPX = -(WIDTH + 30) * nowPage;
            viewVet3.x = oldPX;
            SpringPanel.Begin(boxTrans.gameObject, viewVet3, 3f);
        }

        public void RefreshData()
        {
            EquipVO equip = null;
            Dictionary<int, GoodsInfo> list = GoodsListManage.Instance.BackPackGoodsList;
            goodsList.Clear();

            foreach (GoodsInfo vo in list.Values)
            {
                equip = new EquipVO();
                equip.id = vo.id;
                equip.basicId = vo.goods_id;
                equip.name = vo.name;
                equip.initProperties();

                // With both filters on, an item must pass both checks to be kept.
                if (showEquipOnly && !equip.isEquip())
                {
                    continue;
                }
                if (showMaterialOnly && !equip.isMaterial())
                {
                    continue;
                }
                goodsList.Add(equip);
            }

            ShowGoodsInfo();
        }

        public void ShowGoodsInfo()
        {
            EquipVO goods = null;
            int len = goodsList.Count;
            for (int i = 0; i < uiList.Count; i++)
            {
                goods = null;
                // Slots beyond the number of goods get null and are shown empty.
                if ((len - 1) >= i)
                {
                    goods = goodsList[i];
                }
                updateItem(uiList[i], goods);
            }
            updatePage();
        }

        private EquipVO GetWeaponById(int id)
        {
            EquipVO weapon;
            foreach(EquipVO equip in goodsList)
            {
                weapon = equip;
                if (weapon != null && weapon.id == id)
                {
                    return weapon;
                }
            }
            return null;
        }

        private void SelectWeapon(GameObject go)
        {
            Transform labIdTrans = go.transform.Find("labID");
            // The id comes from the slot's labID text, which updateItem set.
            int id = int.Parse(labIdTrans.gameObject.GetComponent<UILabel>().text);
            if (id != -1)
            {
                EquipVO equip = GetWeaponById(id);
                delegayeBag.RunSelInBag(equip);
            }
        }
    }
}
