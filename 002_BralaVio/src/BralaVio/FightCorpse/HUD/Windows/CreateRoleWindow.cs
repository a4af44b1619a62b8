/*
 * Runs the character creation screen. OnAwake loads the random-name table from a protobuf file and
 * builds two fixed BaseRoleVo templates, and OnStart fires the door-opening delegate shortly
 * afterward. OnSelRole, called from outside with a sex value, picks a template, narrows the name
 * pool and slides the button bar up. The bar's buttons then either fill in a random name or
 * validate the typed name with WordFilter and pass the template to OnCreateRoleDelegateEvent. The
 * first creation after a selection waits beginEffectTime + 0.2 s for the intro effect, and later
 * clicks send at once.
 */
using UnityEngine;
using BrateLix.HUD.Windows;
using BrateLix.Scene.VO;
using BralaVio.FightCorpse.VO.Role;
using BralaVio.FightCorpse.Common;
using System.Collections.Generic;


namespace BralaVio.FightCorpse.HUD.Windows
{
    public class CreateRoleWindow : BaseWindow
    {
        /// <summary>
        /// 角色名
        /// </summary>
        public UILabel roleName;

        /// <summary>
        /// 自动起名
        /// </summary>
        public UIButton autoRoleName;

        /// <summary>
        /// 创建角色
        /// </summary>
        public UIButton createRoleBtn;

        /// <summary>
        /// 底部选角界面
        /// </summary>
        public GameObject barPanle;

        [HideInInspector]
        public BeginCreateRoleDelegateEvent OnOpenDoorDelegateEvent;

        [HideInInspector]
        public BeginCreateRoleDelegateEvent OnBeginCreateRoleDelegateEvent;

        [HideInInspector]
        public CreateRoleDelegateEvent OnCreateRoleDelegateEvent;

        [HideInInspector]
        public DelegateEvent OnFadeCameraDelegateEvent;


        /// <summary>
        /// rolesName is the subset of allRolesName that matches the selected sex, rebuilt by
        /// OnSelRole.
        /// </summary>
        private List<RandNameVo> rolesName = new List<RandNameVo>();
        private List<RandNameVo> allRolesName = new List<RandNameVo>();

        /// <summary>
        /// Index 0 holds the Sex 2 template and index 1 the Sex 1 template; OnSelRole relies on
        /// this order.
        /// </summary>
        private List<BaseRoleVo> baseRoleList = new List<BaseRoleVo>();

        /// <summary>
        /// -1 means no selection, and both bar buttons refuse to act until OnSelRole sets 0 or 1.
        /// OnStart resets it to -1.
        /// </summary>
        private int selIndex = -1;


        private BaseRoleVo selBaseRole;

        public float beginEffectTime = 3.0f;

        public float beginBlackTime = 8.0f;

        /// <summary>
        /// Becomes true when SendCreateRole runs; a new selection clears it, so the delayed intro
        /// plays again.
        /// </summary>
        public bool isTryAgian = false;

        public CreateRoleWindow()
        { }

        public override void OnAwake()
        {
            //init language
            transform.FindChild("Anchor/offset/createRoleBtn/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_95");
            transform.FindChild("Anchor/offset/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_96");


            base.OnAwake();

            // protobuf-net deserializes the whole stream into a List<RandNameVo>.
            using (System.IO.Stream ms = BrateLix.LocalData.LocalDataManager.Instance.LoadProtoBufFile("randname.txt"))
            {
                allRolesName = ProtoBuf.Serializer.Deserialize<List<RandNameVo>>(ms);
                ms.Close();
                ms.Dispose();
            }


            BaseRoleVo roleVo = null;

            roleVo = new BaseRoleVo();
            roleVo.Career = 1;
            roleVo.Realm = 100;
            roleVo.Sex = 2;
            baseRoleList.Add(roleVo);


            roleVo = new BaseRoleVo();
            roleVo.Career = 1;
            roleVo.Realm = 100;
            roleVo.Sex = 1;
            baseRoleList.Add(roleVo);

            autoRoleName.gameObject.AddComponent<UIEventListener>().onClick = OnAutoRoleName;
            createRoleBtn.gameObject.AddComponent<UIEventListener>().onClick = OnCreateRole;


            // The bar starts 100 units below its rest point, and ShowBarPanle tweens it to zero.
            barPanle.transform.localPosition = new Vector3(0, -100f, 0);
        }


        public override void OnStart()
        {
            base.OnStart();
            selIndex = -1;

            // Invoked by method name, so OnOpenDoor must keep its name.
            base.Invoke("OnOpenDoor", 0.1f);
        }

        private void OnOpenDoor()
        {
            if (OnOpenDoorDelegateEvent != null)
            {
                OnOpenDoorDelegateEvent();
            }
        }


        /// <summary>
        /// Restores the click handlers and button states that hideBarPanle clears, then slides the
        /// bar to its rest point in 0.35 s; the two methods undo each other.
        /// </summary>
        public void ShowBarPanle()
        {
            autoRoleName.gameObject.GetComponent<UIEventListener>().onClick = OnAutoRoleName;
            createRoleBtn.gameObject.GetComponent<UIEventListener>().onClick = OnCreateRole;

            autoRoleName.enabled = true;
            createRoleBtn.enabled = true;

            TweenPosition.Begin(barPanle, 0.35f, Vector3.zero);
        }

        public void hideBarPanle()
        {
            autoRoleName.enabled = false;
            createRoleBtn.enabled = false;

            autoRoleName.gameObject.GetComponent<UIEventListener>().onClick = null;
            createRoleBtn.gameObject.GetComponent<UIEventListener>().onClick = null;

            TweenPosition.Begin(barPanle, 0.35f, new Vector3(0, -300f, 0));
        }

        //随机起名
        private void OnAutoRoleName(GameObject button)
        {
            if (selIndex == -1)
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_SEL_ROLE"));
                return;
            }
            // The int overload of Random.Range excludes its upper bound, so the index stays inside
            // rolesName.
            roleName.text = rolesName[Random.Range(0, rolesName.Count)].name;
        }

        //创建角色
        private void OnCreateRole(GameObject button)
        {

            if (selIndex == -1)
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("PLEASE_SEL_ROLE"));
                return;
            }

            // The trimmed name passes through WordFilter with '*'. Any change from filtering, or
            // any exception from the filter, rejects it. Example: a name with a filtered word
            // comes back with asterisks, differs from the input, and shows INVALID_ROLE_NAME.
            string name = roleName.text.Trim();
            WordFilter.Instance.SourctText = name;
            try
            {
                string str = WordFilter.Instance.Filter('*');
                if (str != name)
                {
                    AlertMessageTip(LanguageManager.Instance.GetValueByKey("INVALID_ROLE_NAME"));
                    return;
                }
            }
            catch
            {
                AlertMessageTip(LanguageManager.Instance.GetValueByKey("INVALID_ROLE_NAME"));
                return;
            }

            // The name is written into the shared template object itself, and that same object is
            // what the delegate receives.
            selBaseRole.Name = name;

            //第一次
            if (!isTryAgian)
            {
                if (OnBeginCreateRoleDelegateEvent != null)
                {
                    OnBeginCreateRoleDelegateEvent();
                }
                // With the default beginEffectTime of 3.0, the send happens 3.2 s after
                // OnBeginCreateRoleDelegateEvent.
                base.Invoke("SendCreateRole", beginEffectTime + 0.2f);
            }
            else
            {
                SendCreateRole();
            }
        }


        private void DoFadeCamera()
        {
            if (OnFadeCameraDelegateEvent != null)
            {
                OnFadeCameraDelegateEvent();
            }
        }

        private void SendCreateRole()
        {

            // Set before raising the event, so any later click made without a new selection sends
            // immediately.
            isTryAgian = true;
            if (OnCreateRoleDelegateEvent != null)
            {
                OnCreateRoleDelegateEvent(selBaseRole);
            }
        }

        //点击选择角色
        public void OnSelRole(int sex)
        {
            // Sex 2 maps to index 0; any other value maps to index 1 with sex id 1.
            isTryAgian = false;
            rolesName.Clear();

            int sexId = 0;
            if (sex == 2)
            {
                selIndex = 0;
                sexId = 2;
            }
            else
            {
                selIndex = 1;
                sexId = 1;
            }
            selBaseRole = baseRoleList[selIndex];

            foreach (RandNameVo vo in allRolesName)
            {
                if (vo.sex == sexId)
                {
                    rolesName.Add(vo);
                }
            }

            // Only an empty name field is auto-filled, so a name already typed is kept across
            // selections.
            if (roleName.text.Trim() == string.Empty)
            {
                OnAutoRoleName(null);
            }

            ShowBarPanle();
        }
    }
}
