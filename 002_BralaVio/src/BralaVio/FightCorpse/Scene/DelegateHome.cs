/*
 * Keeps one shared multicast callback that takes a bool. Handlers are added and removed through
 * the static instance. RunUpBuild calls every registered handler with the same flag, or does
 * nothing when none are registered.
 */
using BralaVio.FightCorpse.HUD.Windows;
using BrateLix.HUD.Windows;
namespace BralaVio.FightCorpse.Scene

{
	public class DelegateHome
	{



		public delegate void UpgradeBuild (bool b);

		private UpgradeBuild upgradeBuilder;

		private static readonly DelegateHome _instance = new DelegateHome ();

		public static DelegateHome Instance {
			get {
				return _instance;
			}
		}

		public void AddUpBuild (UpgradeBuild fun)
		{ 
			this.upgradeBuilder += fun;
		}

		public void RemoveUpBuild (UpgradeBuild fun)
		{ 
			this.upgradeBuilder -= fun;
		}

		public void RunUpBuild (bool b)
		{ 
			if (this.upgradeBuilder != null) {
				this.upgradeBuilder (b);
			}
		}



	}
}
