/*
 * Loading indicator that HUDManager creates once and then shows or hides. Show delays the label
 * and spinner by half a second, so short loads show only the faint mask, and OnClose hides the
 * window instead of destroying it.
 */
using UnityEngine;
using BrateLix.HUD;
using BrateLix.Net;
using BralaVio.FightCorpse.Common;

namespace BrateLix.HUD.Windows
{
    public class LoadingWin : BaseWindow
    {
        public UILabel title;
        public Transform LoadingIcon;
        bool isLoading = false;

        public LoadingWin()
        {
            isModle = true;
        }

        public override void OnAwake()
        {
            // The label is set before base.OnAwake, which runs Initialize and builds the modal
            // collider.
            transform.FindChild("Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_16");
            base.OnAwake();
            GameObject bckMask = InstantiateHUDObject("bgmask");
            bckMask.transform.parent = this.transform;
            bckMask.transform.localPosition = Vector3.zero;
            bckMask.transform.localScale = Vector3.one;
            bckMask.layer = this.gameObject.layer;
            UISprite sprite = bckMask.GetComponent<UISprite>();
            sprite.depth = -10;
            // This extra mask is nearly transparent at alpha 0.1 and sits behind the content at
            // depth -10.
            sprite.alpha = 0.1f;
        }

        public void Show()
        {
            // isLoading stops repeated calls from restarting the delay; only OnClose clears it, so
            // a window hidden through HUDManager.ShowLoading(false) skips the delayed reveal the
            // next time it is shown.
            if (!isLoading)
            {
                title.gameObject.SetActive(false);
                LoadingIcon.gameObject.SetActive(false);
                CancelInvoke("OnShow");
                Invoke("OnShow", 0.5f);
                isLoading = true;
            }
            LoadingIcon.renderer.sharedMaterial.renderQueue = 6000;
        }

        private void OnShow()
        {
            NGUITools.BringForward(this.gameObject);
            title.gameObject.SetActive(true);
            LoadingIcon.gameObject.SetActive(true);
        }

        public override void OnClose(GameObject button)
        {
            // Replaces the base close, so no OnCloseEvent, modal-list update or destroy happens
            // here.
            CancelInvoke("OnShow");
            this.gameObject.SetActive(false);
            isLoading = false;
        }
    }
}
