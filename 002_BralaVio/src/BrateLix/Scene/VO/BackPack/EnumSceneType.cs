namespace BrateLix.Scene.VO.BackPack
{
	// values of GameScene.SceneType
	public enum EnumSceneType
	{
		FUBEN_SCENE = 1
	}
}
