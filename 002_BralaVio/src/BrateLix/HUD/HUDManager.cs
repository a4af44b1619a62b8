/*
 * Owns the NGUI root that all HUD windows are parented to and creates windows from prefabs under
 * the HUD prefab path. Initialize builds the root and caches its Windows panel, HUD camera, effect
 * camera and UIRoot; ShowWindow calls it lazily while the panel is still null. The string
 * ShowWindow overloads end in the three-argument form, which instantiates through AddChild, names
 * the object after its prefab and sets the GUI layer, and GetWindows later finds windows by that
 * name. The loading window is created once and reused, while alert and tip windows are new on
 * every call.
 */
using System.Collections.Generic;
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Resources;
using BralaVio.FightCorpse.Configs;
using BralaVio.FightCorpse.HUD.Windows;

namespace BrateLix.HUD
{
    public class HUDManager
    {
        private Dictionary<string, GameObject> winList;
        public static GameObject windowsPanel;
        protected LoadingWin loadingWnd;
        public static Camera mHUDCamera;
        public GameObject mUIEffectCamera;
        public string LOADING_TEXT_DEFUALT = "Loading...";
        public static UIRoot mRoot;

        private static readonly HUDManager instance = new HUDManager();

        public static HUDManager Instance
        {
            get
            {
                return instance;
            }
        }

        public void Initialize()
        {
            var rootObj = MainManager.Instance.ResourcesManager.InstantiateHUDObject("2DRoot");
            // DontDestroyOnLoad keeps the root, and every window parented to it, alive across
            // scene loads.
            Object.DontDestroyOnLoad(rootObj);
            windowsPanel = rootObj.transform.FindChild("Windows").gameObject;
            mHUDCamera = windowsPanel.GetComponent<UIAnchor>().uiCamera;
            mUIEffectCamera = rootObj.transform.FindChild("UIEffectCamera").gameObject;
            mRoot = rootObj.GetComponent<UIRoot>();
            // windowsPanel is already set at this point, so the lazy Initialize check inside
            // ShowWindow does not run again.
            ShowWindow("PanelHUD");
        }

        public GameObject ShowModelWindow(string name)
        {
            return ShowWindow(name, true);
        }

        public GameObject ShowWindow(string name)
        {
            return ShowWindow(name, false);
        }

        public GameObject ShowWindow(string name, bool isTop)
        {
            return ShowWindow(name, isTop, WindowShowType.SHOW);
        }

        /// <summary>
        /// Attaches an existing object instead of loading a prefab; unlike the string overloads it
        /// neither renames the object nor sets its position.
        /// </summary>
        public void ShowWindow(GameObject mContrl, bool isTop)
        {
            NGUITools.AddChild(windowsPanel, mContrl);
            NGUITools.SetChildLayer(mContrl.transform, LayerType.LayerGUI);
            if (isTop)
                NGUITools.BringForward(mContrl);
        }

        public GameObject ShowWindow(string name, bool isTop, WindowShowType showType)
        {
            if (null == windowsPanel)
                Initialize();

            GameObject obj = null;
            obj = AddChild(windowsPanel, BrateLix.Resources.ResourcesManager.Instance.LoadPrefab(ResourcesManager.HUD_Prefab_Path + "/" + name), showType);
            // Naming the instance after the prefab is what lets GetWindows and DelWindow find it
            // later.
            obj.name = name;
            NGUITools.SetChildLayer(obj.transform, LayerType.LayerGUI);
            if (isTop)
                NGUITools.BringForward(obj);
            return obj;
        }

        private GameObject AddChild(GameObject parent, GameObject prefab, WindowShowType showType)
        {
            // The clone is spawned at x 10000 so it is off screen before being parented; only
            // WindowShowType.NOW moves it to the panel origin, and any other type leaves it at
            // local x 10000. If parent is null the clone stays unparented at its spawn point.
            GameObject go = Object.Instantiate(prefab, new Vector3(10000f, 0f, 0f), Quaternion.identity) as GameObject;
            if (go != null && parent != null)
            {
                Transform t = go.transform;
                t.parent = parent.transform;
                if (showType == WindowShowType.NOW)
                    t.localPosition = Vector3.zero;
                else
                    t.localPosition = new Vector3(10000f, 0f, 0f);
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                go.layer = parent.layer;
            }
            return go;
        }

        public void ShowLoading(bool isShow)
        {
            ShowLoading(isShow, string.Empty);
        }

        public GameObject ShowLoading(bool isShow, string msg)
        {
            if (isShow)
            {
                if (loadingWnd == null)
                {
                    loadingWnd = this.ShowWindow("LoadingWnd").GetComponent<LoadingWin>();
                }
                // An empty msg keeps whatever title the window already shows.
                if (msg != string.Empty)
                    loadingWnd.title.text = msg;
                NGUITools.BringForward(loadingWnd.gameObject);
                BringToTop(loadingWnd.transform);
                loadingWnd.gameObject.SetActive(true);
            }
            else
            {
                if (loadingWnd != null)
                    loadingWnd.gameObject.SetActive(false);
            }
            // Returns null only when hiding was requested before the loading window was ever
            // created.
            if (loadingWnd == null)
                return null;
            loadingWnd.Show();
            return loadingWnd.gameObject;
        }

        public GameObject AlertMessageBox(AlertMessageType type, string msg, DelegateEvent onOKEvent)
        {
            // TIP creates a TipWin, which closes itself three seconds after it starts, and ignores
            // onOKEvent; every other type creates an AlertWin whose Type setter arranges its
            // buttons.
            if (type == AlertMessageType.TIP)
            {
                GameObject tipMask = this.ShowWindow("TipWin");
                tipMask.GetComponent<TipWin>().Messsage.text = msg;
                BringToTop(tipMask.transform);
                return tipMask;
            }
            else
            {
                AlertWin alertWnd = this.ShowWindow("AlertWin").GetComponent<AlertWin>();
                if (msg != string.Empty)
                    alertWnd.Messsage.text = msg;
                alertWnd.Type = type;
                alertWnd.OnOKEvent = onOKEvent;
                BringToTop(alertWnd.transform);
                return alertWnd.gameObject;
            }
        }

        public void BringToTop(Transform tr)
        {
            NGUITools.BringForward(tr.gameObject);
            // Moves the window to local z -500, beyond the -300 set by BaseWindow.ShowOnTop and
            // the -350 used by FlowFontTips.
            tr.localPosition = new Vector3(tr.localPosition.x, tr.localPosition.y, -500f);
        }

        public bool DelWindow(string name)
        {
            GameObject win = GetWindows(name);
            if (win != null)
            {
                Object.Destroy(win);
                return true;
            }
            return false;
        }

        public GameObject GetWindows(string name)
        {
            string _name = name;
            // GetComponentsInChildren without includeInactive skips inactive objects, so a hidden
            // window such as the deactivated loading window is not found; with duplicate names the
            // first match in hierarchy order wins, and nested children with the same name can
            // match too.
            Transform[] trs = windowsPanel.GetComponentsInChildren<Transform>();
            foreach (Transform tr in trs)
            {
                if (tr.name == _name)
                    return tr.gameObject;
            }
            return null;
        }
    }
}
