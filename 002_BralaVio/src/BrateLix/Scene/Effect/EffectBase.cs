/*
 * GameBehaviour subclass that only stores an AutoDestroy flag behind a plain property.
 */
namespace BrateLix.Scene.Effect
{
	public class EffectBase : GameBehaviour
	{
		private bool autoDestroy;

		public bool AutoDestroy
		{
			get
			{
				return this.autoDestroy;
			}
			set
			{
				this.autoDestroy = value;
			}
		}
	}
}
