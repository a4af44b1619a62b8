namespace Welrinex.GameBase.SDK
{
	// Progress of DownLoadManager.LoadResource: raised after each file with the number of files loaded so far and the total.
	public delegate void DownLoadEvent(int loaded, int total);
}
