// Mail reply: "mail": [{id, type, title, content, award, state}] (mails from the local store or the server alike).
using System.Collections.Generic;
using LitJson;
using BrateLix.Scene.Mail;

namespace BrateLix.Net.Command
{
    /// <summary>
    /// Mail reply. mailList only grows, so each parse adds to the mails this object already holds.
    /// </summary>
    public class SCMD59002 : BaseCommand
    {
        public List<MailVO> mailList = new List<MailVO>();

        public override void PaseData(JsonData data)
        {
            // PaseData routes to NPaseData so the same parsing can also be called directly with an
            // explicit flag.
            NPaseData(data, true);
        }

        /// <summary>
        /// Appends one MailVO per array element; a missing, null or non-array "mail" adds nothing.
        /// Each element must carry all six keys, which are read without checks.
        /// </summary>
        public void NPaseData(JsonData data, bool isLocal)
        {
            if (!data.Keys.Contains("mail") || data["mail"] == null || !data["mail"].IsArray)
            {
                return;
            }
            JsonData mail = data["mail"];
            for (int i = 0; i < mail.Count; i++)
            {
                MailVO vo = new MailVO();
                vo.id = ReadInt(mail[i]["id"]);
                vo.type = ReadInt(mail[i]["type"]);
                vo.title = ReadString(mail[i]["title"]);
                vo.content = ReadString(mail[i]["content"]);
                vo.award = ReadString(mail[i]["award"]);
                vo.state = ReadInt(mail[i]["state"]);
                mailList.Add(vo);
            }
        }
    }
}
