/*
 * Builds the dungeon list for one city and drives the detail panel beside it. SetData looks up the
 * city, restores the saved difficulty mode and creates one list item per shown map. It then
 * selects the last opened or passed item and scrolls the list toward it. Clicking an item,
 * changing the mode or pressing start all go through selectItem and selModel, so the detail panel
 * and every item always show the same mode. Starting a dungeon saves the scroll position and the
 * mode before it asks SceneManager to enter the scene. The server listener added in OnAwake is
 * removed again in OnClose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Resources;
using BrateLix.Scene;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenWindow : BaseWindow
    {
        /// <summary>
        /// Prefix of the local-storage key for the saved scroll position; OnStarFuBen appends "_"
        /// and the city id.
        /// </summary>
        public static String FUBEN_LAST_VIEW_POS = "FUBEN_LAST_VIEW_POS";
        public UILabel titleTxt;
        public FuBenDetail fuBenDetail;
        public GameObject mapList;
        public UIScrollView FubenListScrollView;
        public UIButton btnModel;
        public UIButton btnAward;
        /// <summary>
        /// Current difficulty mode. SetData keeps it in the range 1 to 3, and it is passed to every
        /// list item, to the detail panel and to SceneManager.
        /// </summary>
        public int selModel = 1;
        private CityVO cityVo;
        private List<MapVO> mapArr;
        /// <summary>
        /// Item whose detail is showing; ClickFuBenListItem deselects it before replacing it.
        /// </summary>
        private FuBenListItem selectItem;
        private List<FuBenListItem> fuBenListItemList;

        public FuBenWindow() {
        }

        public override void OnAwake() {
            transform.FindChild("Anchor_Left/MapList/top/btnAward/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_39");
            transform.FindChild("Anchor_Left/MapInfo/Power/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_40");
            transform.FindChild("Anchor_Left/MapInfo/Monster/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_41");
            transform.FindChild("Anchor_Left/MapInfo/Dorp/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_42");
            transform.FindChild("Anchor_Left/MapInfo/btnStart/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_43");
            transform.FindChild("Anchor_Left/MapInfo/filghtFriend/spAdd/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_44");

            // btnModel opens the mode picker and btnAward opens the city's award window; the
            // detail panel's start button calls back into OnStarFuBen.
            btnModel.gameObject.AddComponent<UIEventListener>().onClick = OnSelModel;
            btnAward.gameObject.AddComponent<UIEventListener>().onClick = OnShowFuBenAward;
            fuBenDetail.OnStarFuBenDelegateEvent = OnStarFuBen;
            fuBenListItemList = new List<FuBenListItem>();
            base.OnAwake();
            // Paired with the removal in OnClose, so the handler stops running once the window
            // closes.
            NetManager.Instance.OnReceiveServerData += OnReceiveServerData;
        }

        public override void OnStart()
        {
            NewStepManager.Instance.CheckNewStep();
            base.OnStart();
        }

        /// <summary>
        /// 设置city数据
        /// </summary>
        public void SetData(int city_id) {
            fuBenDetail.gameObject.SetActive(false);
            // The detail panel gets the list object so it can work with the list's layout.
            fuBenDetail.mapList = mapList;
            cityVo = MapManager.Instance.GetCityVOById(city_id);
            if (cityVo != null) {
                if (cityVo.IsSpecCity) {
                    btnAward.gameObject.SetActive(false);
                }
                // A saved mode of 0 or above 3 is replaced with 1, so a city with nothing stored
                // starts on the first mode.
                selModel = BrateLix.LocalData.LocalDataManager.Instance.GetFuBenModel(cityVo.id);
                if (selModel == 0 || selModel > 3) {
                    selModel = 1;
                }
                // On the first call the item list is still empty, so this only sets the mode
                // label; items created below get selModel directly.
                OnSelFuBenModel(selModel);
                titleTxt.text = cityVo.name;
                mapArr = cityVo.maps;
                int num = 0;
                UITable table = FubenListScrollView.transform.FindChild("content").GetComponent<UITable>();
                FuBenListItem item = null;

                foreach (MapVO vo in mapArr) {
                    // Only maps flagged isShow get an item. Their order follows cityVo.maps.
                    if (vo.isShow) {
                        GameObject go = InstantiateHUDObject("FubenListItem");
                        Transform tf = go.transform;
                        go.AddComponent<UIDragScrollView>().scrollView = FubenListScrollView;
                        tf.parent = table.transform;
                        tf.localPosition = new Vector3(-15, -44, 0);
                        tf.localScale = Vector3.one;
                        item = go.GetComponent<FuBenListItem>();
                        fuBenListItemList.Add(item);
                        item.SetData(vo, selModel);
                        go.name = vo.id.ToString();
                        item.OnClickFuBenListItem = ClickFuBenListItem;
                        // Each opened or passed map overwrites selectItem, so the last such map in
                        // list order ends up selected; num counts them for the scroll below.
                        if (item.isOpened || item.isPass) {
                            selectItem = item;
                            num++;
                        }
                    }
                }
                // Lays out the new children and resets the scroll before the relative move, so the
                // offset is measured from the top.
                table.repositionNow = true;
                FubenListScrollView.ResetPosition();


                if (selectItem != null) {
                    ClickFuBenListItem(selectItem, selectItem.mapVO);
                }
                // About three rows fit without scrolling. Each extra opened map scrolls one
                // 88-unit row: for example 5 opened maps give (5-3)*88 = 176.
                if (num > 3) {
                    num = num - 3;
                    FubenListScrollView.MoveRelative(new Vector3(0, num * 88, 0));
                }
            }
            // Starts the list two screen widths to the left and slides it to x = -232 over 0.5
            // seconds. This runs even when the city lookup failed.
            mapList.transform.localPosition = new Vector3(-2 * Screen.width, 0);
            TweenPosition.Begin(mapList, 0.5f, new Vector3(-232, 0, 0));
            btnAward.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.ChecFubenNotice(cityVo);
        }

        private void OnSelModel(GameObject item) {
            // The picker gets the city's passLevel and the current mode, and reports the choice
            // through OnSelFuBenModel.
            FuBenModelWindow wnd = ShowWindow("FuBenModelWindow").GetComponent<FuBenModelWindow>();
            wnd.OnSelFuBenModel = OnSelFuBenModel;
            wnd.SetData(cityVo.passLevel, selModel);
        }

        /// <summary>
        /// 选择副本
        /// </summary>
        private void ClickFuBenListItem(FuBenListItem item, MapVO vo) {
            // Keeps exactly one item highlighted, and the detail panel is refilled with the
            // current mode.
            if (selectItem != null) {
                selectItem.Select(false);
            }
            selectItem = item;
            fuBenDetail.SetData(vo, selModel);
            selectItem.Select(true);

        }

        private void OnSelFuBenModel(int modle) {
            selModel = modle;
            // Mode 1 reads the label key "LABEL16", mode 2 reads "LABEL17", and so on.
            modle += 15;
            btnModel.transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL" + modle);

            int index = 0;
            foreach (FuBenListItem item in fuBenListItemList) {
                item.OnChangeModel(selModel);
                // Every item is switched to the new mode, and the first item in the list becomes
                // the selection, replacing whatever was selected before.
                if (index == 0) {
                    ClickFuBenListItem(item, item.mapVO);
                }
                index++;
            }
            FubenListScrollView.ResetPosition();
        }

        private void OnShowFuBenAward(GameObject go) {
            FuBenAwardWindow wnd = ShowWindow("FuBenAwardWindow").GetComponent<FuBenAwardWindow>();
            wnd.SetData(cityVo);
        }

        public void OnStarFuBen(int mapId) {
            // SceneManager is given the mode before the enter request, so the scene knows which
            // difficulty to load.
            SceneManager.Instance.CurFubenLevel = selModel;
            // The view's own position in its local space is the origin, so vt is the world origin
            // negated into the view's local space. Its y is stored as the list's vertical offset
            // for this city.
            Vector3 bt = FubenListScrollView.transform.InverseTransformPoint(FubenListScrollView.transform.position);
            Vector3 zt = FubenListScrollView.transform.InverseTransformPoint(Vector3.zero);
            Vector3 vt = bt - zt;
            BrateLix.LocalData.LocalDataManager.Instance.SaveValue(FUBEN_LAST_VIEW_POS + "_" + cityVo.id, vt.y);
            BrateLix.LocalData.LocalDataManager.Instance.SaveFuBenModel(cityVo.id, selModel);
            SceneManager.Instance.RequestEnterScence(cityVo.id, mapId);
        }

        private void OnReceiveServerData(int cmd, BaseCommand data) {
            switch (cmd) {
                // When the passed-map list arrives, the award button's notice mark is recalculated
                // for this city.
                case (int) ServerCommand.MAP_PASSMAP_LIST:
                    btnAward.GetComponent<NoticeItem>().isNotice = NoticeManager.Instance.ChecFubenNotice(cityVo);
                    
                    break;
            }
        }

        public override void OnClose(GameObject button) {
            NetManager.Instance.OnReceiveServerData -= OnReceiveServerData;
            base.OnClose(button);
        }
    }
}
