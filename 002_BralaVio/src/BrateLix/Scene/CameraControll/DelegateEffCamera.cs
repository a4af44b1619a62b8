/*
 * Parameterless callback type that passes no data and returns nothing.
 */
namespace BrateLix.Scene.CameraControll
{
    public delegate void DelegateEffCamera();
}
