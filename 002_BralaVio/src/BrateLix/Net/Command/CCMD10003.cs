// Create role; paramData gives the fields as form fields of the same name.
using System.Collections.Generic;
using LitJson;

namespace BrateLix.Net.Command
{
    public class CCMD10003 : BaseCommand
    {
        public int serverSN;
        /// <summary>
        /// accid and accname are LitJson values, so paramData sends their ToString text rather than
        /// a typed number or string.
        /// </summary>
        public JsonData accid;
        public JsonData accname;
        public int realm;
        public int career;
        public int sex;
        /// <summary>
        /// Starts empty, so an unset name goes out as an empty field instead of null.
        /// </summary>
        public string nickName = string.Empty;
        public int hair;
        public int face;

        public override Dictionary<string, string> paramData()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            form["serverSN"] = serverSN.ToString();
            // A null accid or accname is sent as an empty value rather than skipped, so the form
            // always carries all nine keys.
            form["accid"] = accid == null ? string.Empty : accid.ToString();
            form["accname"] = accname == null ? string.Empty : accname.ToString();
            form["realm"] = realm.ToString();
            form["career"] = career.ToString();
            form["sex"] = sex.ToString();
            form["nickName"] = nickName;
            form["hair"] = hair.ToString();
            form["face"] = face.ToString();
            return form;
        }
    }
}
