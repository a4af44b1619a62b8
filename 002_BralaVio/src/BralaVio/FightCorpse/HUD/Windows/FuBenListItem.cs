/*
 * Shows one row in the dungeon list for a given difficulty: its energy cost, open or passed state,
 * earned stars and lock display. SetData reads the energy, status and star fields for difficulty
 * 1, 2 or 3. A status above 0 means opened and above 1 means passed. Only opened rows get a click
 * handler, which reports the row and its map through OnClickFuBenListItem. OnChangeModel redraws
 * the same map for another difficulty.
 */
using UnityEngine;
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Common;


/// <summary>
/// 副本列表ITEM
/// </summary>
namespace BralaVio.FightCorpse.HUD.Windows
{
    public class FuBenListItem : MonoBehaviour
    {

        public UILabel labName;
        public UILabel labPower;
        public UILabel labNew;
        public UILabel labLock;
        public UILabel labPass;
        public UILabel labClose;
        public UILabel labLockMsg;
        public UISprite spLock;
        public UISprite bg;
        public GameObject[] Stars;

        [HideInInspector]
        public MapVO mapVO;
        [HideInInspector]
        public ClickFuBenListItemDelegateEvent OnClickFuBenListItem;
        [HideInInspector]
        public bool isOpened;
        [HideInInspector]
        public bool isPass;

        void Awake()
        {
            // The fixed "passed", "new" and "locked" captions are set once here, not on each
            // SetData call.
            labPass.text = LanguageManager.Instance.GetValueByKey("LABLE_210");
            labNew.text =  LanguageManager.Instance.GetValueByKey("LABLE_209");
            labLock.text = LanguageManager.Instance.GetValueByKey("LABLE_211");
        }
        public void OnChangeModel(int model)
        {
            // This uses the stored mapVO, so SetData must have run first.
            SetData(mapVO, model);
        }
        public void SetData(MapVO vO ,int model)
        {
            mapVO = vO;
            labName.text = vO.name;
            // All flags and stars are reset before the switch. Any model other than 1 to 3 leaves
            // the row locked and keeps the power label from before.
            foreach (GameObject item in Stars)
            {
                item.SetActive(false);
            }
            isOpened = false;
            isPass = false;

            switch (model)
            {
                case 1:
                  
                    labPower.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_POWER") + vO.energy1.ToString();
                    if (vO.status_1>0)
                    {
                        isOpened = true;
                    }
                    if (vO.status_1>1)
                    {
                        isPass = true;
                    }
                    break;
                case 2:
                   
                    labPower.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_POWER") + vO.energy2.ToString();
                    if (vO.status_2 > 0)
                    {
                        isOpened = true;
                    }
                    if (vO.status_2 > 1)
                    {
                        isPass = true;
                    }
                    break;
                case 3:
                   
                    labPower.text = LanguageManager.Instance.GetValueByKey("FUBEN_WINDOW_POWER") + vO.energy3.ToString();
                    if (vO.status_3 > 0)
                    {
                        isOpened = true;
                    }
                    if (vO.status_3 > 1)
                    {
                        isPass = true;
                    }
                    break;
            }

            // 根据开启条件
            UIEventListener clicker = base.GetComponent<UIEventListener>();
            if (clicker == null)
            {
                clicker = base.gameObject.AddComponent<UIEventListener>();
            }

            // 已经开放
            if (isOpened)
            {

                if (isPass)
                {
                    labPass.gameObject.SetActive(true);
                    int index = 0;
                    switch (model)
                    {
                        case 1:
                            index = mapVO.star_1;
                            break;
                        case 2:
                            index = mapVO.star_2;
                            break;
                        case 3:
                            index = mapVO.star_3;
                            break;
                    }

                    // Shows star_N stars for the chosen difficulty, capped at Stars.Length: with 5
                    // stars earned and 3 slots, all 3 light up.
                    for (int i = 0; i < index; i++)
                    {
                        if (i < Stars.Length)
                        {
                            Stars[i].SetActive(true);
                        }
                    }
                    labNew.gameObject.SetActive(false);
                }
                else
                {
                    labPass.gameObject.SetActive(false);
                    labNew.gameObject.SetActive(true);
                }

                labPower.gameObject.SetActive(true);
                labClose.gameObject.SetActive(false);
                labLockMsg.gameObject.SetActive(false);
                spLock.gameObject.SetActive(false);
                // Select(false) also puts back the normal background after an earlier locked draw
                // set it to "instance03".
                Select(false);
                clicker.onClick = OnClickItem;
            }
            // 未开放
            else
            {

                labPass.gameObject.SetActive(false);
                labNew.gameObject.SetActive(false);
                labPower.gameObject.SetActive(false);


                labClose.gameObject.SetActive(true);
                spLock.gameObject.SetActive(true);
                bg.spriteName = "instance03";
                // A locked row gets no click handler, so tapping it does nothing.
                clicker.onClick = null;
            }
        }

        public void Select(bool selected)
        {
            if (selected)
            {

                // Selected rows use "listselbg" and unselected opened rows use "instance02".
                // Locked rows keep "instance03" until the next SetData call.
                bg.spriteName = "listselbg";
            }
            else
            {
                bg.spriteName = "instance02";
            }
        }
        void OnClickItem(GameObject item)
        {
            if (OnClickFuBenListItem != null)
            {
                OnClickFuBenListItem(this, mapVO);
            }
        }
    }
}
