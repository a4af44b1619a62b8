/*
 * Shows one tutorial step taken from CurNewStepVO, which must be set before OnStart. ShowStep
 * places a marker (offsetGo) over either a 3D object in the home scene or a 2D element under the
 * windows panel. It also places the avatar and the message panel, sizes the click area and turns
 * off home camera control. A click advances NewStepManager.CurStep, may force a step update, then
 * hands the target to a delegate or runs the step's clickfunction. For clickfunction 2 and 4 the
 * window loads the next step itself and stays open; every other path closes it. OnClose clears the
 * manager's reference and turns camera control back on.
 */
using System;
using UnityEngine;
using BrateLix.HUD.Windows;
using BralaVio.FightCorpse.Common;
using BralaVio.FightCorpse.Scene.NewStep;
using BralaVio.FightCorpse.Scene;
using BrateLix.Scene;
using BralaVio.FightCorpse.VO.Funciton;
using BralaVio.FightCorpse.Utils;
using BrateLix.HUD;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class NewStepWindow : BaseWindow
    {
        public	GameObject arrowSprite;
        public UILabel labMessage;
        public GameObject offsetGo;
        public GameObject btnClick;
        public GameObject messageGo;
        public UISprite clickbg;
        public UISprite txtbg;
        
        public UIAnchor anchorAvatar;
        public UIAnchor anchorMessage;
        public UIAnchor anchorHand;
        public GameObject[] messageArrow;
        public BoxCollider boxCollider;


        public GameObject effectGo;
   
        private NewStepVO _curNewStepVO;

        public ClickButtonDelegateEvent OnClickButtonDelegateEvent;
        /// <summary>
        /// Set only for 2D steps. FixedUpdate copies its position every physics step so the marker
        /// follows a HUD element that moves; it stays null for 3D steps.
        /// </summary>
        private Transform followTarget;

        public NewStepVO CurNewStepVO
        {
            get { return _curNewStepVO; }
            set { _curNewStepVO = value; }
        }

        public override void OnStart()
        {
            base.OnStart();
            // The listener is added once here, so later calls to ShowStep for chained steps reuse
            // it.
            btnClick.AddComponent<UIEventListener>().onClick = OnDoClick;
            ShowStep();
            ShowOnTop();
            NGUITools.BringForward(gameObject);
        }

        public void ShowStep()
        {
            followTarget = null;
            // A handside of 0 casts the current scene to HomeScene, so 3D steps assume the home
            // scene is loaded and the cast throws otherwise. Other handside values leave the
            // marker where it is.
            switch (_curNewStepVO.handside)
            {
                case 0://3d
                    HomeScene scene = (HomeScene)SceneManager.Instance.CurrentSence;
                    scene.MoveTo(_curNewStepVO.keyObject);
                    offsetGo.transform.localPosition = VectorUtils.String2Vet3(_curNewStepVO.goPosition);
                    break;
                case 1://2d
                    // keyObject is a child path resolved under the windows panel, and it must name
                    // the element that later clicks act on.
                    followTarget = HUDManager.windowsPanel.transform.FindChild(_curNewStepVO.keyObject);
                    break;
            }



            // avatarpos 0 is bottom left, 1 is bottom right and -1 hides the avatar; any other
            // value leaves the avatar as the previous step set it.
            if (_curNewStepVO.avatarpos == 0)
            {
                //左下
                anchorAvatar.gameObject.SetActive(true);
                anchorAvatar.side = UIAnchor.Side.BottomLeft;
                anchorAvatar.transform.FindChild("message").localPosition = new Vector3(200, 80);
            }
            else if (_curNewStepVO.avatarpos == 1)
            {
                //右下
                anchorAvatar.gameObject.SetActive(true);
                anchorAvatar.side = UIAnchor.Side.BottomRight;
                anchorAvatar.transform.FindChild("message").localPosition = new Vector3(-100, 80);
            }
            else if (_curNewStepVO.avatarpos == -1)
            {
                //无
                anchorAvatar.gameObject.SetActive(false);
            }

            if (followTarget != null)
            {
                offsetGo.transform.position = followTarget.position;
            }

            // messagepos needs at least three '|'-separated fields: anchor side, pixel offset and
            // arrow index. For example, a first field of 2 and a third of 1 give a Bottom anchor
            // with only messageArrow[1] visible.
            string[] msgPos = _curNewStepVO.messagepos.Split('|');

            int messageItmeSite = int.Parse(msgPos[0]);
            int messagePointTo = int.Parse(msgPos[2]);
            //提示页面位置0:1:2上中下
            if (messageItmeSite == 0)
            {
                anchorMessage.side = UIAnchor.Side.Top;
            }
            else if (messageItmeSite == 1)
            {
                anchorMessage.side = UIAnchor.Side.Center;
            }
            else if (messageItmeSite == 2)
            {
                anchorMessage.side = UIAnchor.Side.Bottom;
            }


            // All arrows are hidden first so exactly one shows, and messagePointTo must be a valid
            // index into messageArrow.
            foreach (GameObject  obj in messageArrow)
            {
                obj.SetActive(false);
            }
            messageArrow[messagePointTo].SetActive(true);
            

            anchorMessage.pixelOffset = VectorUtils.String2Vet3(msgPos[1]);


            labMessage.text  = LanguageManager.Instance.GetValueByKey(_curNewStepVO.message);

            offsetGo.transform.FindChild("go").localPosition = VectorUtils.String2Vet3(_curNewStepVO.goPosition);
            arrowSprite.transform.localRotation = Quaternion.Euler(0, 0, _curNewStepVO.arrowRotation);
            arrowSprite.transform.localPosition = VectorUtils.String2Vet3(_curNewStepVO.arrowPosition);

            // The x and y of clickszie are truncated into the sprite's pixel size, while the
            // collider takes the full vector, so both cover the same clickable area.
            Vector3 size = VectorUtils.String2Vet3(_curNewStepVO.clickszie);
            clickbg.width = (int)size.x;
            clickbg.height = (int)size.y;

            boxCollider.size = size;

            // Camera control in the home scene stays off while a step is shown and is turned back
            // on in OnClose.
            if (SceneManager.Instance.CurrentSence.SceneType == (int)SceneType.HOME)
            {
                HomeScene hs = (HomeScene)SceneManager.Instance.CurrentSence;
                hs.mHomeCameraControll.OnDisable();
            }
        }



        void OnDoClick( GameObject go)
        {
            // CurStep is advanced first, so cases 2 and 4 below fetch the VO for the next step.
            NewStepManager.Instance.CurStep += 1;

            // updatestep 1 forces a step update, and 2 passes 9999 to UpdateNewStep to end the
            // tutorial.
            if (_curNewStepVO.updatestep == 1) //下一步强制回掉
            {
                NewStepManager.Instance.UpdateNewStep();
            }
            else if (_curNewStepVO.updatestep == 2) //关闭新手教程
            {
                NewStepManager.Instance.UpdateNewStep(9999);
            }



            // A delegate, when set, takes priority: it gets the keyObject element under the
            // windows panel, clickfunction is ignored, and the window then closes.
            if (OnClickButtonDelegateEvent != null)
            {
                Transform obj = HUDManager.windowsPanel.transform.FindChild(_curNewStepVO.keyObject);
                OnClickButtonDelegateEvent(obj.gameObject);
            }
            else
            {
                switch (_curNewStepVO.clickfunction)
                {
                    case 0:
                        HomeScene scene = (HomeScene)SceneManager.Instance.CurrentSence;
                        scene.OnClickObject(GameObject.Find(_curNewStepVO.keyObject));
                        break;

                    case 1:
                    {

                        Transform obj = HUDManager.windowsPanel.transform.FindChild(_curNewStepVO.keyObject);
                        // The target's own onClick runs when it is set; otherwise a press down and
                        // a press up are sent so press-driven buttons react too.
                        UIEventListener uiEvent = obj.GetComponent<UIEventListener>();
                        if (uiEvent.onClick != null)
                        {
                            obj.GetComponent<UIEventListener>().onClick(obj.gameObject);
                        }
                        else
                        {
                            obj.GetComponent<UIEventListener>().onPress(obj.gameObject, true);
                            obj.GetComponent<UIEventListener>().onPress(obj.gameObject, false);
                        }
                        break;
                    }
                    case 2:

                        // Case 2 forwards no click; it swaps in the next step and redraws, and the
                        // return keeps the window open.
                        _curNewStepVO = NewStepManager.Instance.GetNewStepVO(NewStepManager.Instance.CurStep);
                        ShowStep();
                        return;

                    case 3: //请求刷怪
                        // Case 3 asks the current scene to start showing monsters before the
                        // window closes.
                        SceneManager.Instance.CurrentSence.StartShowMonster();
                        break;

                    case 4:
                        {
                            Transform obj = HUDManager.windowsPanel.transform.FindChild(_curNewStepVO.keyObject);
                            UIEventListener uiEvent = obj.GetComponent<UIEventListener>();
                            if (uiEvent.onClick != null)
                            {
                                obj.GetComponent<UIEventListener>().onClick(obj.gameObject);
                            }
                            else
                            {
                                obj.GetComponent<UIEventListener>().onPress(obj.gameObject, true);
                                obj.GetComponent<UIEventListener>().onPress(obj.gameObject, false);
                            }
                            // Like case 1, but afterwards the next step is shown in the same
                            // window instead of closing it.
                            _curNewStepVO = NewStepManager.Instance.GetNewStepVO(NewStepManager.Instance.CurStep);
                            ShowStep();
                            return;
                        }
                }
            }

            // Reached by the delegate path, cases 0, 1 and 3, and any clickfunction value without
            // a case.
            Close();
            
        }


        void FixedUpdate()
        {
            if (followTarget != null)
            {
                offsetGo.transform.position =  followTarget.position ;
            }
        }

        public override void OnClose(UnityEngine.GameObject button)
        {
            followTarget = null;
            // Clearing the manager's reference on close lets the manager tell that no step window
            // is open.
            NewStepManager.Instance.newStepWindow = null;


            if (SceneManager.Instance.CurrentSence.SceneType == (int)SceneType.HOME)
            {
                HomeScene hs = (HomeScene)SceneManager.Instance.CurrentSence;
                hs.mHomeCameraControll.OnEnable();
            }


           
            
            base.OnClose(button);
        }

    }
    
}
