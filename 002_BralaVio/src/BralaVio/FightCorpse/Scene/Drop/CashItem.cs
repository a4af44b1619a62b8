namespace BralaVio.FightCorpse.Scene.Drop{
	using UnityEngine;
	using BrateLix.Scene.Characters;
	using BrateLix.Resources;

	using BralaVio.FightCorpse.Audio;
	using BralaVio.FightCorpse.Common;
	using BralaVio.FightCorpse.VO.drop;

	/// <summary>
	/// A drop of type 7 that spins each frame. When touched, it shows the zuanshibz effect with
	/// sound 1120, and the base class removes it through DropManager.
	/// </summary>
	public class CashItem : DropItem {
		private GameObject box;
		public CashItem() : base() {}
		
		void Update () {
			transform.Rotate(0,5,0);
		}

		public override int type { get { return 7; }}
		public override void OnTouch (Vector3 vet3)
		{
			box = EffectManager.Instance.ShowEffect(vet3,"zuanshibz");
			AudioManager.Instance.PlaySound(SoundsManager.Instance.GetAudioVoById(1120),box);
			base.OnTouch(vet3);
		}
	}
}
