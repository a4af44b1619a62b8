/*
 * Base class for every HUD window, driving it from awake to close. OnAwake registers a WindowType
 * back-reference, calls the virtual Initialize hook, wires the close button, points child anchors
 * at the HUD camera and, for modal windows, adds a full-screen collider and background mask.
 * OnStart plays the chosen entry animation, marks it finished after a fixed delay, fires
 * OnShowEvent and asks the current scene to refresh its modal state. Close and OnClose fire
 * OnCloseEvent once, remove a modal window from the scene's modal list and destroy the object;
 * subclasses may override OnClose to hide instead.
 */
using UnityEngine;
using BrateLix.Core;
using BrateLix.Net;
using BrateLix.Resources;
using BrateLix.Net.Command;
using BrateLix.Scene;
using BrateLix.HUD;
using System.Collections.Generic;
using BralaVio.FightCorpse.HUD.Windows;
using BralaVio.FightCorpse.Common;

namespace BrateLix.HUD.Windows
{
    public class BaseWindow : GameBehaviour
    {
        /// <summary>
        /// Read in OnAwake to choose between a full-screen blocking collider with an optional mask
        /// and a disabled collider.
        /// </summary>
        public bool isModle = false;
        public bool isMask = true;
        public bool isFullWin = false;
        public ShowAnimationType ShowAnimationType;
        public Transform closeBtn;
        public DelegateEvent OnShowEvent;
        public DelegateEvent OnCloseEvent;

        protected Transform transForm;
        protected BoxCollider maskBoxCollider;
        protected bool IsShowAnimationEnd = false;
        [HideInInspector]
        public string mTitle = null;//标题名字面板中
        [HideInInspector]
        public List<TitleType> mTitleInfo = new List<TitleType>();//需要显示的扩展信息
        public bool disableMainButton = false;

        protected GameObject uIEffectCamera;//2d特效相机
        protected GameObject bgmask;//半透明背景
        /**System */

        private bool isDispose = false;

        /** Base */

        public BaseWindow()
        { }

        public override void OnAwake()
        {
            uIEffectCamera = HUDManager.Instance.mUIEffectCamera;
            // The WindowType component lets other code reach this BaseWindow from its GameObject;
            // an existing one is left untouched.
            WindowType wType = this.GetComponent<WindowType>();
            if (wType == null)
                this.gameObject.AddComponent<WindowType>().windowType = this;
            mTitleInfo.Add(TitleType.Gold);
            mTitleInfo.Add(TitleType.Cash);
            mTitleInfo.Add(TitleType.Power);
            transForm = transform;           
            // Initialize runs before the close button is wired and before the collider is set up,
            // so subclasses use it for label text and their own button listeners.
            Initialize();
            if (closeBtn != null)
            {
                closeBtn.gameObject.AddComponent<UIEventListener>().onClick = OnClose;
            }
            Transform parent = this.gameObject.transform;
            // Only direct children are checked for UIAnchor; deeper anchors keep whatever camera
            // they had.
            for (int i = 0, max = parent.childCount; i < max; i++)
            {
                Transform child = parent.GetChild(i);
                UIAnchor anchor = child.GetComponent<UIAnchor>();
                if (anchor != null)
                    anchor.uiCamera = HUDManager.mHUDCamera;
            }
            maskBoxCollider = this.gameObject.GetComponent<BoxCollider>();
            if (maskBoxCollider == null)
                maskBoxCollider = this.gameObject.AddComponent<BoxCollider>();
            if (isModle)
            {
                if (isMask)
                {
                    bgmask = this.InstantiateHUDObject("bgmask");
                    bgmask.transform.parent = this.transform;
                    bgmask.transform.localPosition = Vector3.zero;
                    bgmask.transform.localScale = Vector3.one;
                    bgmask.layer = this.gameObject.layer;
                    UISprite sprite = bgmask.GetComponent<UISprite>();
                    sprite.depth = -10;
                }
                // The collider spans the current screen resolution, e.g. 1920 by 1080, so clicks
                // outside the window's own widgets hit this collider rather than what lies behind
                // it.
                float width;
                float height;
                Resolution res = Screen.currentResolution;
                width = res.width;
                height = Screen.currentResolution.height;
                maskBoxCollider.size = new Vector3(width, height, 0f);
                NGUITools.BringForward(this.gameObject);
            }
            else
                maskBoxCollider.enabled = false;
        }
        public void ShowOnTop()
        {
            // Changes only local z, to -300, keeping x and y.
            Vector3 pos = this.transform.localPosition;
            pos.z = -300f;
            this.transform.localPosition = pos;
        }

        /// <summary>
        /// Routes through the current scene rather than calling HUDManager directly.
        /// </summary>
        public GameObject ShowWindow(string name)
        {
            return SceneManager.Instance.CurrentSence.ShowWindow(name);
        }

        public GameObject InstantiateHUDObject(string name)
        {
            return MainManager.Instance.ResourcesManager.InstantiateGameObject(ResourcesManager.HUD_Prefab_Path + "/" + name);
        }

        public override void OnStart()
        {
            // showTime stays 0.5 s for every animated type, so for the 0.3 s tweens
            // IsShowAnimationEnd is set about 0.2 s after the motion stops.
            float showTime = .5f;
            switch (ShowAnimationType)
            {
                case ShowAnimationType.LEFT_RIGHT:
                    // The window starts two screen widths to the left, e.g. x -2560 on a 1280-wide
                    // screen, and slides to the local origin; the other slide cases mirror this on
                    // the other side or axis.
                    Vector3 pos = this.transform.localPosition;
                    pos.x = -2 * Screen.width;
                    this.transform.localPosition = pos;
                    TweenPosition.Begin(this.gameObject, .5f, Vector3.zero);
                    break;
                case ShowAnimationType.RIGHT_LEFT:
                    pos = this.transform.localPosition;
                    pos.x = 2 * Screen.width;
                    this.transform.localPosition = pos;
                    TweenPosition.Begin(this.gameObject, .5f, Vector3.zero);
                    break;
                case ShowAnimationType.DOWN_SHOW:
                    pos = this.transform.localPosition;
                    pos.y = 2 * Screen.height;
                    this.transform.localPosition = pos;
                    TweenPosition.Begin(this.gameObject, .3f, Vector3.zero);
                    break;
                case ShowAnimationType.UP_SHOW:
                    pos = this.transform.localPosition;
                    pos.y = -2 * Screen.height;
                    this.transform.localPosition = pos;
                    TweenPosition.Begin(this.gameObject, .3f, Vector3.zero);
                    break;
                case ShowAnimationType.ALPHA_SHOW:
                    // The zero-length tween sets alpha to 0 at once, and the second fades it to 1
                    // over 0.5 s.
                    TweenAlpha.Begin(this.gameObject, .0f, .0f);
                    TweenAlpha.Begin(this.gameObject, .5f, 1f);
                    break;
                case ShowAnimationType.SCALE_SHOW:
                    this.transform.localScale = Vector3.one * 0.1f;
                    TweenScale.Begin(this.gameObject, .3f, Vector3.one);
                    break;
            }
            // NONE marks the show finished immediately instead of waiting for showTime.
            if (ShowAnimationType == ShowAnimationType.NONE)
                OnShowAnimationEnd();
            else
                Invoke("OnShowAnimationEnd", showTime);
            if (OnShowEvent != null)
                OnShowEvent();
            // Lets the current scene refresh its modal-window state each time a window starts.
            SceneManager.Instance.CurrentSence.SetWinModel();
        }

        public virtual void OnShowAnimationEnd()
        {
            IsShowAnimationEnd = true;
        }

        public virtual void Initialize()
        {

        }

        /// <summary>
        /// Each overload fills in the OK type and a null delegate as needed and ends in the current
        /// scene's AlertMessageBox.
        /// </summary>
        public void AlertMessageBox(string msg)
        {
            this.AlertMessageBox(AlertMessageType.OK, msg);
        }
        public void AlertMessageBox(string msg, DelegateEvent onOKEvent)
        {
            this.AlertMessageBox(AlertMessageType.OK, msg, onOKEvent);
        }
        public void AlertMessageBox(AlertMessageType type, string msg)
        {
            this.AlertMessageBox(type, msg, null);
        }
        public void AlertMessageBox(AlertMessageType type, string msg, DelegateEvent onOKEvent)
        {
            SceneManager.Instance.CurrentSence.AlertMessageBox(type, msg, onOKEvent);
        }

        /// <summary>
        ///简单提示
        /// </summary>
        /// <param name="msg"></param>
        public void AlertMessageTip(string msg)
        {
            FontTipsManager.Instance.ShowTip(msg);
        }

        public void AlertConfirm(string msg, DelegateEvent onOKEvent)
        {
            this.AlertMessageBox(AlertMessageType.OKAndCancel, msg, onOKEvent);
        }

        public void SendDataToServer(ushort cmd)
        {
            this.SendDataToServer(cmd, null);
        }

        /// <summary>
        /// Forwards the command id and optional payload to NetManager; the one-argument form sends
        /// a null payload.
        /// </summary>
        public void SendDataToServer(ushort cmd, BaseCommand data)
        {
            NetManager.Instance.SendData(cmd, data);
        }

        /// <summary>
        /// Hiding only deactivates the object, so it keeps its state and OnFront can show it again.
        /// </summary>
        public virtual void OnBack()
        {
            this.gameObject.SetActive(false);
        }

        public virtual void OnFront()
        {
            this.gameObject.SetActive(true);
            // Restores the mask to its main background sprite at full opacity whenever the window
            // comes back to the front.
            if (bgmask != null)//恢复背景图片
            {
                UISprite bg = bgmask.GetComponent<UISprite>();
                bg.spriteName = "mainbg";
                bg.alpha = 1f;
            }
        }

        /// <summary>
        /// 播放UI特效
        /// </summary>
        /// <param name="name"></param>
        public virtual GameObject AddUIEffect(string name)
        {
            // The effect and all its children go on layer 16, are scaled up 360 times and centred;
            // it is parented to this window only when the effect camera was found at awake,
            // otherwise it stays wherever InstantiateEffect put it.
            GameObject go = ResourcesManager.Instance.InstantiateEffect(name, Vector3.zero);
            NGUITools.SetLayer(go, 16);
            NGUITools.SetChildLayer(go.transform, 16);
            if (uIEffectCamera != null)
                go.transform.parent = this.transform;
            go.transform.localScale = Vector3.one * 360;
            go.transform.localPosition = Vector3.zero;
            SetEeffctRenderQueue(go);
            return go;
        }

        /// <summary>
        /// 设置特效的渲染队列
        /// </summary>
        /// <param name="effectGo"></param>
        protected void SetEeffctRenderQueue(GameObject effectGo)
        {
            // sharedMaterial is the material asset shared by every renderer that uses it, so the
            // queue of 9999 applies to all of them, not only to this effect.
            Renderer[] renderers = effectGo.GetComponentsInChildren<Renderer>();
            foreach (Renderer curRenderer in renderers)
            {
                if (curRenderer.sharedMaterial != null)
                {
                    curRenderer.sharedMaterial.renderQueue = 9999;
                }
            }
        }
        /** Common Method */

        /// <summary>
        /// 标签控制器
        /// </summary>
        /// <param name="tabArr"></param>
        public void InitTab(GameObject[] tabArr)
        {
            InitTab(tabArr, 150, 45);
        }
        /// <summary>
        /// Tabs are laid out left to right with a one-unit gap, e.g. with width 150 tab 2 sits at x
        /// 302; each background is two units shorter than its selection sprite, and every tab
        /// reports clicks to OnTabClick.
        /// </summary>
        public void InitTab(GameObject[] tabArr, int tabWidth, int tabHeight)
        {
            GameObject tabObj;
            UISprite sprite = null;
            int tabListLen = tabArr.Length;
            for (int i = 0; i < tabListLen; i++)
            {
                tabObj = tabArr[i];
                sprite = tabObj.transform.Find("selbg").GetComponent<UISprite>();
                sprite.width = tabWidth;
                sprite.height = tabHeight;

                sprite = tabObj.transform.Find("Background").GetComponent<UISprite>();
                sprite.width = tabWidth;
                sprite.height = tabHeight - 2;

                tabObj.transform.localPosition = new Vector3(i * (tabWidth + 1), 1, 0);
                tabObj.AddComponent<UIEventListener>().onClick = OnTabClick;
            }
        }

        public virtual void OnTabClick(GameObject button)
        {

        }

        public void Close()
        {
            Close(false);
        }

        public void Close(bool isDispose)
        {
            // The flag stays on the instance and decides whether OnClose skips the modal-list
            // bookkeeping.
            this.isDispose = isDispose;
            OnClose(null);
        }

        public virtual void OnClose(GameObject button)
        {
            if (OnCloseEvent != null)
            {
                OnCloseEvent();
            }
            // Clearing the delegate after firing keeps a second close from calling it again.
            OnCloseEvent = null;
            if (this.gameObject != null && this.gameObject.transform != null)
            {
                NGUITools.PushBack(this.gameObject);
                // Disposing skips both the modal-list removal and the scene's modal refresh.
                if (!isDispose && isModle)
                {
                    SceneManager.Instance.CurrentSence.modelWinList.Remove(this.gameObject);
                    SceneManager.Instance.CurrentSence.SetWinModel();
                }
                ResourcesManager.Instance.DestoryGameObject(this.gameObject);
                uIEffectCamera = null;
            }
        }
    }
}
