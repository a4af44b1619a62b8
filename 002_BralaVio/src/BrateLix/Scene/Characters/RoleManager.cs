/*
 * A lazily created singleton that holds the logged-in account, the chosen server and the main role
 * data. setRoleBaseInfo replaces the role record and notifies the single update listener.
 */
using BrateLix.Scene.VO;
using BrateLix.Scene.VO.Player;
using BrateLix.Scene.Characters;
using BrateLix.Resources;

namespace BrateLix.Scene.Characters
{
    public class RoleManager
    {
        public int serverID;
        public AccountVo AccountInfo;
        public ServerInfoVo currentServer;

        private PlayerBaseVo _roleBaseInfo;
        private PlayerBaseVo _oringRoleBaseInfo;
        private PlayerAttributeVo _attributeVo;

        public int defCloth;

        public OnMainRoleInfoUpdateDelegateEvent OnMainRoleInfoUpdateDelegateEvent;

        private static RoleManager _instance;

        public static RoleManager Instance {
            get{
                if(_instance == null){
                    _instance = new RoleManager();
                }
                return _instance;
            }
        }
    
        public RoleManager()
        {
            AccountInfo = new AccountVo();
            AccountInfo.accountkey = string.Empty;
            _roleBaseInfo = new PlayerBaseVo();
        }

        /// <summary>
        /// Null is ignored. The record is marked as a player, its attributes are cached and
        /// defCloth is copied in, so defCloth must be set before this call to reach the role.
        /// </summary>
        public void setRoleBaseInfo(PlayerBaseVo info)
        {
            if (info == null)
            {
                return;
            }
            _roleBaseInfo = info;
            _roleBaseInfo.LType = LiveThingType.Player;
            _attributeVo = _roleBaseInfo.attributeVo;
            _roleBaseInfo.defCloth = defCloth;

            if (this.OnMainRoleInfoUpdateDelegateEvent != null)
                this.OnMainRoleInfoUpdateDelegateEvent ();
        }

        /// <summary>
        /// Never returns null; it creates an empty record when needed.
        /// </summary>
        public PlayerBaseVo roleBaseInfo
        {
            get
            {
                if (_roleBaseInfo == null)
                {
                    _roleBaseInfo = new PlayerBaseVo();
                }
                return _roleBaseInfo;
            }
        }

        public PlayerAttributeVo AttributeVo
        {
            get
            {
                if (_attributeVo == null)
                {
                    _attributeVo = new PlayerAttributeVo();
                }
                return _attributeVo;
            }
        }

        /// <summary>
        /// Sums the attribute bonus and the base attack. It reads the cached fields rather than the
        /// lazy getters, so it relies on setRoleBaseInfo having supplied attributes.
        /// </summary>
        public int attack 
        {
            get
            {
                return _attributeVo.attack + _roleBaseInfo.attack;
            }
        }

        /// <summary>
        /// Refills hp to maxHp.
        /// </summary>
        public void ResetPlayerData()
        {
            _roleBaseInfo.hp = _roleBaseInfo.maxHp;
        }
    }
}
