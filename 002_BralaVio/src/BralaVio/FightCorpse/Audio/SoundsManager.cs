/*
 * Loads the sound table from a protobuf file into a dictionary keyed by id and answers lookups by
 * id. InitData must run before any lookup; until then every lookup returns null or an empty name.
 */
using System.IO;
using ProtoBuf;
using System.Collections.Generic;

using BrateLix.LocalData;

namespace BralaVio.FightCorpse.Audio
{
    public class SoundsManager
    {

        public enum AudioType
        {
            FB_OVER = 1116
        }

        private Dictionary<int, AudioVO> _dict;

        public SoundsManager()
        {
        }

        private static readonly SoundsManager _instance = new SoundsManager();

        public void InitData()
        {
            // Calling this again reloads the file and replaces the whole dictionary.
            using (Stream stream = LocalDataManager.Instance.LoadProtoBufFile("sound.txt"))
            {
                this._dict = Serializer.Deserialize<Dictionary<int, AudioVO>>(stream);
                stream.Close();
                stream.Dispose();
            }
        }

        public static SoundsManager Instance
        {
            get
            {
                return _instance;
            }
        }

        public string GetAudioNameById(int id)
        {
            AudioVO vo = GetAudioVoById(id);
            // Returns an empty string both for unknown ids and before the table is loaded.
            return vo != null ? vo.name : string.Empty;
        }

        public AudioVO GetAudioVoById(int id)
        {
            if (_dict == null)
                return null;
            if (_dict.ContainsKey(id))
            {
                return _dict[id];
            }
            return null;
        }
    }
}
