namespace Welrinex.GameBase.SDK
{
	// Raised when a file of DownLoadManager.LoadResource fails or takes longer than the time-out; the download stops there.
	public delegate void LoadTimeOutEvent(DownLoadVO vo);
}
