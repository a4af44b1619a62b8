/*
 * Parameterless void callback type; handlers are told nothing about what changed.
 */
namespace BrateLix.Scene.BackPack
{
    public delegate void OnRefreshGoodsList();
}
