/*
 * Shows the world map window: when it starts, each CityItem in CityItemArr gets OnCityClick as its
 * click handler, and a click on a city opens FuBenWindow with that city's id. A null or closed
 * city only raises an alert. Special cities also need OpenFunctionManager to report function 18 as
 * open; if it is not open, the unlock level is shown instead. When SceneManager.isBack is set and
 * no new-step guide is active, OnStart replays a click on the city whose id matches PreCityId, so
 * the player lands back in that city's window.
 */
using System;
using UnityEngine;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.HUD.Buttons;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Funciton;
using BrateLix;
using BrateLix.HUD.Windows;
using BrateLix.Scene;
using BrateLix.Scene.VO.map;

namespace BralaVio.FightCorpse.HUD.Windows
{
    /// <summary>
    /// 世界地图
    /// </summary>
    public class WorldMap : BaseWindow
    {
        /// <summary>
        /// City entries filled in from the Inspector. OnStart dereferences every one of them, so
        /// the array must hold no null entries.
        /// </summary>
        public CityItem[] CityItemArr;

        Transform fuben;
        FuBenWindow fubenCls;

        public override void OnAwake()
        {
            base.OnAwake();
        }

        public override void OnStart()
        {
            foreach (CityItem item in this.CityItemArr)
            {
                item.OnCityClickDelegateEvent = new CityItem.CityClickDelegateEvent(OnCityClick);

                // isBack is cleared on the first match, so at most one city is reopened and the
                // rest of the loop no longer passes this check.
                if (!NewStepManager.Instance.IsNewStep() && SceneManager.Instance.isBack)
                {
                    if (item.cityId == SceneManager.Instance.PreCityId)
                    {
                        SceneManager.Instance.isBack = false;
                        OnCityClick(item.cityVO);
                    }
                }
            }
            // Runs after every handler is wired and any reopen is done, and before base.OnStart.
            NewStepManager.Instance.CheckNewStep();
            base.OnStart();
        }

        private void OnCityClick(CityVO cityVO)
        {
            // A null cityVO is treated like a closed city and gets the CITY_IS_NOT_OPEN text.
            if (cityVO != null && cityVO.isOpened == true)
            {
                if (cityVO.IsSpecCity)
                {
                    // Only special cities are gated. When the check fails, the lock record for the
                    // same id supplies the level to show.
                    if (!OpenFunctionManager.Instance.CheckFunctionOpen(18))
                    {
                        FuncitonLockVO funcitonLockVO = OpenFunctionManager.Instance.GetFuncitonLockVO(18);

                        string messageStr = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");

                        // Every "#" in the localized OPEN_LEVEL text is replaced by the unlock
                        // level, so a template such as "Lv #" with level 15 becomes "Lv 15".
                        messageStr = messageStr.Replace("#", funcitonLockVO.level.ToString());

                        this.AlertMessageTip(messageStr);
                    }
                    else
                    {
                        // ShowWindow returns the window object. Its FuBenWindow component is
                        // cached in fubenCls and handed the city id.
                        fuben = SceneManager.Instance.CurrentSence.ShowWindow("FuBenWindow").transform;
                        fubenCls = fuben.GetComponent<FuBenWindow>();
                        fubenCls.SetData(cityVO.id);
                    }
                }
                else
                {
                    fuben = SceneManager.Instance.CurrentSence.ShowWindow("FuBenWindow").transform;
                    fubenCls = fuben.GetComponent<FuBenWindow>();
                    fubenCls.SetData(cityVO.id);
                }



            }
            else
            {
                this.AlertMessageTip(LanguageManager.Instance.GetValueByKey("CITY_IS_NOT_OPEN"));
            }


        }
    }
}
