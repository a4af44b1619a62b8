/*
 * Empty class with no fields or methods; its instances carry no data.
 */
namespace BrateLix.Scene.VO.Skill
{
    public class BeiDongSKillVo
    {
    }
}
