/*
 * Drives one city button on the map. On Awake it looks up its CityVO by cityId and sets the
 * button's look and clickability; a click passes that CityVO to OnCityClickDelegateEvent.
 */
using UnityEngine;
using BrateLix.Scene.Map;
using BrateLix.Scene.VO.map;
using BralaVio.FightCorpse.Scene.OpenFunction;
using BralaVio.FightCorpse.VO.Funciton;
using BralaVio.FightCorpse.Common;

namespace BralaVio.FightCorpse.HUD.Windows
{
    [AddComponentMenu("BralaVio/Windows/CityItem")]
    public class CityItem : MonoBehaviour
    {
        public delegate void CityClickDelegateEvent(CityVO vo);

        public int cityId;
        public GameObject bg;
        public UILabel labName;
        public UISprite[] starArr;

        [HideInInspector]
        public CityVO cityVO;
        [HideInInspector]
        public CityClickDelegateEvent OnCityClickDelegateEvent;

        /// <summary>
        /// Id of the one city that SetData treats as special.
        /// </summary>
        int s_cityId = 9999;

        void Awake()
        {
            foreach (UISprite sp in starArr)
            {
                sp.gameObject.SetActive(false);
            }
            // Stars start hidden and are shown only for opened, ordinary cities.
            cityVO = MapManager.Instance.GetCityVOById(cityId);
            SetData(cityVO);

			
        }

        void SetData(CityVO vo)
        {
            cityVO = vo;

            if (cityVO != null)
            {
                labName.text = cityVO.name;

                // The special city is always clickable. While function 18 is locked, its name is
                // replaced by the OPEN_LEVEL text with '#' swapped for the unlock level.
                if (cityVO.id == s_cityId)
                {
                    cityVO.IsSpecCity = true;
                    if (OpenFunctionManager.Instance.CheckFunctionOpen(18) == false)
                    {
                        FuncitonLockVO flVO = OpenFunctionManager.Instance.GetFuncitonLockVO(18);
                        string temp = LanguageManager.Instance.GetValueByKey("OPEN_LEVEL");
                        temp = temp.Replace("#", flVO.level.ToString());
                        labName.text = temp;
                    }
                    this.gameObject.AddComponent<UIEventListener>().onClick = OnClickHandler;
                }
                else if (cityVO.isOpened == false)
                {
                    // Closed cities, like missing data below, lose their background and button and
                    // get no click listener.
                    this.bg.SetActive(false);
                    this.GetComponent<UIButton>().enabled = false;
                }
                else
                {
                    foreach (UISprite sp in starArr)
                    {
                        sp.gameObject.SetActive(true);

                    }
                    // Highlights the first passStar stars, e.g. 2 of 3; passStar must not exceed
                    // the length of starArr.
                    for (int i = 0; i < cityVO.passStar; i++)
                    {
                        starArr[i].spriteName = "winstar01";
                    }

                    this.gameObject.AddComponent<UIEventListener>().onClick = OnClickHandler;
                }
            }
            else
            {
                this.bg.gameObject.SetActive(false);
                this.GetComponent<UIButton>().enabled = false;
            }

        }

        void OnClickHandler(GameObject go)
        {
            // The delegate is read at click time, so it may be assigned after Awake; with none
            // set, a click does nothing.
            if (OnCityClickDelegateEvent != null)
            {
                OnCityClickDelegateEvent(cityVO);
            }
        }
    }
}
