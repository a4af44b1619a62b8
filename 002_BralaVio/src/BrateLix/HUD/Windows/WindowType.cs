/*
 * Component added by BaseWindow.OnAwake that holds a reference back to the window on the same
 * object.
 */
using UnityEngine;

namespace BrateLix.HUD.Windows
{
    /// <summary>
    /// 窗体类型
    /// </summary>
    public class WindowType : MonoBehaviour
    {
        public BaseWindow windowType;

        public WindowType()
        { }
    }
}
