namespace BrateLix.Scene.BackPack
{
    /// <summary>
    /// 装备物品
    /// </summary>
    public delegate void OnEquipGoodsDelegate(int id, bool isEquip);
}
