/*
 * Describes one game server as the client lists it: its number, the address and port to connect
 * to, a state byte, the player count, an sn number, a new-server flag and a display name. All
 * members are public fields with no logic.
 */
namespace BrateLix.Scene.VO
{
    public class ServerInfoVo
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int id;
        /// <summary>
        /// 服务器ip
        /// </summary>
        public string ip;
        /// <summary>
        /// 服务端口
        /// </summary>
        public int port;
        /// <summary>
        /// 服务器状态                        
        /// </summary>
        public byte state;
        /// <summary>
        /// 服务器人数
        /// </summary>
        public ushort count;

        /// <summary>
        /// 服务器 sn 号
        /// </summary>
        public int sn;

        /// <summary>
        /// 判断是否为新服 0 不是 1 是
        /// </summary>
        public int isnew;

        public string name;
    }
}
