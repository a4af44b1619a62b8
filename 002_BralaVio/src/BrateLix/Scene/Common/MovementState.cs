using UnityEngine;

namespace BrateLix.Scene.Common
{
    /// <summary>
    /// 角色的移动状态
    /// </summary>
    public enum MovementState
    {
        Idle,

        /// <summary>
        /// 行走
        /// </summary>
        Walking,

        /// <summary>
        /// 跑步
        /// </summary>
        Running,

        /// <summary>
        /// 游泳
        /// </summary>
        Swimming,

        /// <summary>
        /// 跳跃
        /// </summary>
        Jumping,

        /// <summary>
        /// 坠落
        /// </summary>
        Falling,
    }
}
