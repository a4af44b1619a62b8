/*
 * Runs the new-player guide: InitData fills a step-id-to-NewStepVO table from newstep.txt, and the
 * current step decides which entry the guide window shows. CheckNewStep swaps in a fresh
 * NewStepWindow bound to that step's data and an optional click callback, while UpdateNewStep
 * reports the step to the server with command 30001. A step of 9999 or more counts as the guide
 * being finished, and InitData must run first or every step logs as missing.
 */
using System.Collections.Generic;
using BralaVio.FightCorpse.VO.Funciton;
using UnityEngine;
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.LocalData;
using BrateLix.Net.Command;
using System.IO;
using ProtoBuf;
namespace BralaVio.FightCorpse.Scene.NewStep
{
    public class NEW_STEP
    {
        /// <summary>
        /// IsNewStep treats every step from this value upward as finished.
        /// </summary>
        public const int STEP_END = 9999;
    }

    public class NewStepManager : BrateLix.Scene.BaseManager
    {
        public NewStepWindow newStepWindow;
        private static NewStepManager _instance;

        /// <summary>
        /// Starts at 0 and changes only through the CurStep setter or UpdateNewStep(int).
        /// </summary>
        private int _curStep = 0;
        public static int NEWSTEP_FIRST_TASK = 9;
        public static int NEWSTEP_BEGIN_BET = 14;
        public static int NEWSTEP_DECOMPOSE_EQUIP = 36;

        /// <summary>
        /// Replaced wholesale by InitData; keys are step ids.
        /// </summary>
        private Dictionary<int, NewStepVO> _dictNewStepVO = new Dictionary<int, NewStepVO>();
        public ClickButtonDelegateEvent OnClickButtonDelegateEvent;

        public static NewStepManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new NewStepManager();
                }
                return _instance;
            }
        }

        public int CurStep
        {
            get { return _curStep; }
            set { _curStep = value; }
        }

        public void InitData()
        {
            using (Stream s = LocalDataManager.Instance.LoadProtoBufFile("newstep.txt"))
            {
                _dictNewStepVO = Serializer.Deserialize<Dictionary<int, NewStepVO>>(s);
                s.Close();
                s.Dispose();
            }
        }

        /// <summary>
        /// 检测新手引导
        /// </summary>
        public void CheckNewStep()
        {
            CheckNewStep(null);
        }

        public void CheckNewStep(ClickButtonDelegateEvent eve)
        {
            if (IsNewStep())
            {
                // Only one guide window exists at a time, and the old one is destroyed even when
                // the new step has no data.
                if (newStepWindow != null && newStepWindow.transform != null)
                {
                    Object.Destroy(newStepWindow.gameObject);
                }
                if (_dictNewStepVO.ContainsKey(_curStep))
                {
                    GameObject newStepObj = BrateLix.Scene.SceneManager.Instance.CurrentSence.ShowWindow("NewStepWindow");
                    newStepWindow = newStepObj.GetComponent<NewStepWindow>();
                    newStepWindow.CurNewStepVO = _dictNewStepVO[_curStep];
                    newStepWindow.OnClickButtonDelegateEvent = eve;
                }
                else
                {
                    // A step with no entry, e.g. 5 when the table holds only 1 to 4, leaves no
                    // guide window on screen.
                    Debug.Log("NO STEP:" + _curStep);
                }
            }
        }

        public bool IsNewStep()
        {
            return _curStep < 9999;
        }

        public NewStepVO GetNewStepVO(int id)
        {
            if (_dictNewStepVO.ContainsKey(id))
            {
                return _dictNewStepVO[id];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 更新新手引导
        /// </summary>
        public void UpdateNewStep()
        {
            CCMD30001 cmd = new CCMD30001();
            cmd.step = _curStep;
            // Sends the stored step, so callers set CurStep first or use the overload below.
            this.SendDataToServer(30001, cmd);
        }

        public void UpdateNewStep(int step)
        {
            // E.g. UpdateNewStep(14) stores 14 and then sends 14; it does not reopen the window,
            // which takes a separate CheckNewStep.
            _curStep = step;
            UpdateNewStep();
        }
    }
}
