/*
 * Shows another player's profile. OnStart subscribes to NetManager and requests command 15606 for
 * uid; the reply is routed to ShowUserInfo. ShowUserInfo fills the name, id, VIP mark, level,
 * experience bar and a multi-line attribute list. The list is built in a reused StringBuilder
 * through pairs of calls: append writes "label : value", and appendAddtion adds an optional
 * colored bonus plus the line break. uid must be set before OnStart, since both the profile
 * request and the add-friend button send it.
 */
namespace BralaVio.FightCorpse.HUD.Windows
{
    using System.Runtime.CompilerServices;
    using System.Text;
    using UnityEngine;
    using BralaVio.FightCorpse.Common;
    using BrateLix.HUD.Windows;
    using BrateLix.Net;
    using BrateLix.Net.Command;
    using BrateLix.Scene.Friend;
    using BrateLix.Scene.VO.Player;

    public class UserInfoWindow : BaseWindow
    {
        public UILabel labName;
        public UILabel labID;
        public UILabel labLevel;
        public UILabel labVip;
        public UILabel labMsg;
        public UISlider expro;
        public UILabel txtProg;
        public GameObject PlayerMsg;
        public UISprite spVip;
        public UIButton btnAddFriend;
        [HideInInspector]
        public int uid;
        private PlayerInfoUI playerInfo;
        /// <summary>
        /// Shared buffer reused by every ShowUserInfo call and emptied at the start of each one.
        /// </summary>
        private StringBuilder builder = new StringBuilder();

        /// <summary>
        /// Sends a friend request for the displayed player's uid.
        /// </summary>
        private void ApplyAddFriend(GameObject button)
        {
            FriendManager.Instance.ApplyAddFriend(this.uid);
        }

        /// <summary>
        /// Writes "name : num" with no line break; the appendAddtion call that follows ends the
        /// line.
        /// </summary>
        private void append(string name, int num)
        {
            this.builder.Append(name);
            this.builder.Append(" : ");
            this.builder.Append(num);
        }

        /// <summary>
        /// Renders a fraction as a percent, so 0.15 becomes "name : 15%"; C# picks this overload
        /// when the value's static type is float.
        /// </summary>
        private void append(string name, float num)
        {
            this.builder.Append(name);
            this.builder.Append(" : ");
            this.builder.Append((100f * num) + "%");
        }

        /// <summary>
        /// A positive bonus adds "(+n )" wrapped in an NGUI color tag and closed by [-]; zero or a
        /// negative value adds nothing. The newline is always written, so each attribute ends up on
        /// its own line.
        /// </summary>
        private void appendAddtion(int num)
        {
            if (num > 0)
            {
                this.builder.Append(" [66ff00](+");
                this.builder.Append(num);
                this.builder.Append(" )[-]");
            }
            this.builder.Append("\n");
        }

        /// <summary>
        /// Same as the int version but as a percent: 0.2 appends "(+20%)".
        /// </summary>
        private void appendAddtion(float num)
        {
            if (num > 0f)
            {
                this.builder.Append(" [66ff00](+");
                this.builder.Append(100f * num);
                this.builder.Append("%)[-]");
            }
            this.builder.Append("\n");
        }

        private void OnReceiveServerData(int cmd, BaseCommand data)
        {
            // Only the 15606 reply is handled; it is cast to SCMD15606 and its userInfo is
            // displayed.
            if (cmd == 15606)
            {
                this.ShowUserInfo(((BrateLix.Net.Command.SCMD15606) data).userInfo);
            }
        }

        public override void OnAwake()
        {
            // Static captions are localized from fixed keys, and the add-friend click is wired
            // here, before base.OnAwake runs.
            this.disableMainButton = true;
            base.transform.FindChild("Anchor_TOP/Right/msgBox/txtMgs").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_130");
            base.transform.FindChild("Anchor_TOP/Right/msgBox/expPro/labShuLianDu").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_131");
            base.transform.FindChild("Anchor_TOP/Right/msgBox/labName").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_132");
            base.transform.FindChild("Anchor_TOP/Right/msgBox/labLevel").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_133");
            base.transform.FindChild("Anchor_TOP/Right/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_134");
            base.transform.FindChild("Anchor_TOP/PlayerMsg/clothes/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_135");
            base.transform.FindChild("Anchor_TOP/PlayerMsg/gun1/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_136");
            base.transform.FindChild("Anchor_TOP/PlayerMsg/fashion/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_137");
            base.transform.FindChild("Anchor_TOP/PlayerMsg/hat/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_138");
            base.transform.FindChild("Anchor_TOP/PlayerMsg/shoes/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_140");
            base.transform.FindChild("Anchor_TOP/PlayerMsg/pants/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABLE_141");
            base.transform.FindChild("Anchor_TOP/PlayerMsg/btnAddFriend/Label").GetComponent<UILabel>().text = LanguageManager.Instance.GetValueByKey("LABEL53");
            this.btnAddFriend.gameObject.AddComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.ApplyAddFriend);
            base.OnAwake();
        }

        public override void OnClose(GameObject button)
        {
            NetManager.Instance.OnReceiveServerData -= new ReceiveNetWorkData(this.OnReceiveServerData);
            base.OnClose(button);
        }

        public override void OnStart()
        {
            // The handler is added before the request goes out so the 15606 reply has a listener;
            // OnClose removes it.
            NetManager.Instance.OnReceiveServerData += new ReceiveNetWorkData(this.OnReceiveServerData);
            CCMD15606 cmd = new CCMD15606 {
                uid = this.uid
            };
            base.SendDataToServer(15606, cmd);
            base.OnStart();
            base.ShowOnTop();
        }

        /// <summary>
        /// Equipped-item entry point: it opens the tip with TYPE_ONBODY.
        /// </summary>
        private void SelWeaponOnBody(BralaVio.FightCorpse.VO.Equip.EquipVO item)
        {
            this.ShowTips(item, WeaponTip.TYPE_ONBODY);
        }

        /// <summary>
        /// Opens the WeaponTip window in view-only mode for the item; a null item opens nothing.
        /// </summary>
        private void ShowTips(BralaVio.FightCorpse.VO.Equip.EquipVO item, int type)
        {
            if (item != null)
            {
                GameObject tip = base.ShowWindow("WeaponTip");
                WeaponTip component = tip.GetComponent<WeaponTip>();
                component.viewOnly = true;
                component.ShowTipMsg(item, type);
            }
        }

        private void ShowUserInfo(PlayerBaseVo userInfo)
        {
            // A PlayerInfoUI component is attached to PlayerMsg and given the player data so it
            // can draw its own part.
            this.playerInfo = this.PlayerMsg.AddComponent<PlayerInfoUI>();
            this.playerInfo.playerBaseVo = userInfo;
            this.playerInfo.ReFreshData(userInfo);
            this.labName.text = LanguageManager.Instance.GetValueByKey("LABEL19") + userInfo.name;
            this.labID.text = "ID：" + userInfo.id;
            // The VIP sprite is visible only for VIP players, and labVip is always cleared.
            if (userInfo.isVip)
            {
                this.spVip.gameObject.SetActive(true);
            }
            else
            {
                this.spVip.gameObject.SetActive(false);
            }
            this.labLevel.text = LanguageManager.Instance.GetValueByKey("LABEL20") + userInfo.level;
            this.labVip.text = string.Empty;
            // The experience bar is exp divided by maxExp as floats: 30 of 120 gives 0.25 and the
            // text "30/120".
            this.expro.value = ((float) userInfo.exp) / ((float) userInfo.maxExp);
            this.txtProg.text = userInfo.exp + "/" + userInfo.maxExp;
            // Emptying the buffer keeps a second reply from appending to the previous list.
            this.builder.Remove(0, this.builder.Length);
            // Each row pairs a localized label with the player's total and then the matching
            // attributeVo bonus; the int or percent overloads run according to each field's type.
            this.append(LanguageManager.Instance.GetValueByKey("LABEL21"), userInfo.attack);
            this.appendAddtion(userInfo.attributeVo.attack);
            // The HP row shows total hp minus the attribute hp: with hp 500 and attribute hp 50,
            // the row reads 450 and the bonus 50 follows.
            this.append(LanguageManager.Instance.GetValueByKey("LABEL22"), userInfo.hp - userInfo.attributeVo.hp);
            this.appendAddtion(userInfo.attributeVo.hp);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL23"), userInfo.def);
            this.appendAddtion(userInfo.attributeVo.def);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL24"), userInfo.hit);
            this.appendAddtion(userInfo.attributeVo.hit);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL25"), userInfo.dodge);
            this.appendAddtion(userInfo.attributeVo.dodge);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL26"), userInfo.crit);
            this.appendAddtion(userInfo.attributeVo.crit);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL27"), userInfo.ten);
            this.appendAddtion(userInfo.attributeVo.ten);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL28"), userInfo.penetration);
            this.appendAddtion(userInfo.attributeVo.penetration);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL29"), userInfo.ant_penetration);
            this.appendAddtion(userInfo.attributeVo.ant_penetration);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL30"), userInfo.bullet_num);
            this.appendAddtion(userInfo.attributeVo.bullet_num);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL32"), userInfo.crit_hurt);
            this.appendAddtion(userInfo.attributeVo.crit_hurt);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL33"), userInfo.exp_get);
            this.appendAddtion(userInfo.attributeVo.exp_get);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL34"), userInfo.euip_drop);
            this.appendAddtion(userInfo.attributeVo.euip_drop);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL35"), userInfo.glod_get);
            this.appendAddtion(userInfo.attributeVo.glod_get);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL40"), userInfo.tjbq_anti);
            this.appendAddtion(userInfo.attributeVo.tjbq_anti);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL41"), userInfo.wxcfq_anti);
            this.appendAddtion(userInfo.attributeVo.wxcfq_anti);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL42"), userInfo.sdq_anti);
            this.appendAddtion(userInfo.attributeVo.sdq_anti);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL43"), userInfo.jjbq_anti);
            this.appendAddtion(userInfo.attributeVo.jjbq_anti);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL44"), userInfo.cfq_anti);
            this.appendAddtion(userInfo.attributeVo.cfq_anti);
            this.append(LanguageManager.Instance.GetValueByKey("LABEL45"), userInfo.qjq_anti);
            this.appendAddtion(userInfo.attributeVo.qjq_anti);
            // The finished text is assigned to the label in one step.
            this.labMsg.text = this.builder.ToString();
        }
    }
}
