namespace Welrinex.GameBase.SDK
{
	// Raised once every file of DownLoadManager.LoadResource is saved.
	public delegate void DownLoadAllEvent();
}
