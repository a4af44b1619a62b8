namespace BrateLix.Scene.Animations
{
    /// <summary>
    /// 角色移动速度类型
    /// </summary>
   public enum MOVE_TYPE
   {
       WALK = 1,
       RUN = 2
   }
}
