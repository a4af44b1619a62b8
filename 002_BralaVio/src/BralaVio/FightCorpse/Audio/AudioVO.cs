/*
 * Protobuf record for one entry of the sound table, keyed by id in SoundsManager.
 * AudioManager.PlaySound copies isBg, loop, name and volume from it.
 */
using ProtoBuf;

namespace BralaVio.FightCorpse.Audio
{
    [ProtoContract]
    public class AudioVO
    {
        [ProtoMember(1)]
        public int id;
        /// <summary>
        /// 播放几次 目前为0 一次，其他为循环
        /// </summary>
        [ProtoMember(2)]
        public bool isBg;
        /// <summary>
        /// 声音大小
        /// </summary>
        [ProtoMember(3)]
        public float volume = 1;
        /// <summary>
        /// 声音名字
        /// </summary>
        [ProtoMember(4)]
        public string name = string.Empty;
        /// <summary>
        /// 音调
        /// </summary>
        [ProtoMember(5)]
        public float pitch = 1;

        /// <summary>
        /// Separate from isBg; PlaySound passes both to SoundManager unchanged.
        /// </summary>
        [ProtoMember(6)]
        public bool loop;
    }
}
