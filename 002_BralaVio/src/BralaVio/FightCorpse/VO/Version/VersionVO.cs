/*
 * Plain records for a version and its file entries: VersionVO holds an id, an isappstore value, an
 * update URL and a fileList that starts empty.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using LitJson;

namespace BralaVio.FightCorpse.VO.Version
{
    public class VersionVO
    {
        public int id;
        public int isappstore;
        public List<FileVO> fileList = new List<FileVO>();
        public string updateURL;
    }

    public class FileVO
    {
        public int id;
        public string type;
        public string name;
        public string path;
    }
}
