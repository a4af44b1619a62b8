/*
 * Shows or hides a notice badge: setting isNotice toggles noticeGo and resizes its sprite to 24 by
 * 49, and Awake applies the stored flag, so the badge starts hidden unless the flag was set before
 * Awake.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class NoticeItem : MonoBehaviour
    {
        public GameObject noticeGo;
        private bool _isNotice;
        [HideInInspector]
        public bool isNotice
        {
            get { return _isNotice; }
            set
            {
                _isNotice = value;
                noticeGo.SetActive(_isNotice);

                UISprite bg = noticeGo.GetComponent<UISprite>();
                bg.width = 24  ;
                bg.height = 49  ;

            }
        }

        void Awake()
        {
            noticeGo.SetActive(_isNotice);
        }
    }

}
