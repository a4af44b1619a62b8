/*
 * Holds a single BaseRoleVo in a settable property marked SerializeField.
 */
using BrateLix.Net;
using BrateLix.Net.Command;
using BrateLix.Scene.VO;
using UnityEngine;

namespace BralaVio.FightCorpse.HUD.Windows
{
    public class BaseRoleItem
    {
        [SerializeField]
        public BaseRoleVo BaseRoleVo { get; set; }
    }
}
