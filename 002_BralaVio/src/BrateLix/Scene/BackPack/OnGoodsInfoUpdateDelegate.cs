namespace BrateLix.Scene.BackPack
{
    /// <summary>
    /// 物品信息更新事件
    /// </summary>
    public delegate void OnGoodsInfoUpdateDelegate(int id);
}
