// One sound to play through SoundManager.Play: the clip's Resources path, background music or effect, loop, volume and hearing distance.
namespace Welrinex.GameBase.SDK
{
	public class SoundVO
	{
		public string name;
		public string path;
		public string type;
		public bool isBg;
		public bool loop;
		public float volume = 1f;
		public float distance;
	}
}
