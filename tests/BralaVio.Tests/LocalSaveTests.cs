using System.IO;
using System.Threading;
using BrateLix.Local;
using BrateLix.Local.DB;
using BrateLix.Net.Command;
using LitJson;
using Xunit;

namespace BralaVio.Tests {
	public class LocalSaveTests {
		// The account command writes the zb_user table through the local save store; a new run reads it back.
		[Fact]
		public void AccountTableIsSavedAndReadBackByANewRun() {
			string data = Isolated.Run(typeof(LocalSaveTests), nameof(CreateAccount));
			Isolated.Run(typeof(LocalSaveTests), nameof(ReadAccount), data);
		}

		static void CreateAccount() {
			CCMD90000 cmd = new CCMD90000();
			cmd.idfa = "device-1";
			JsonData reply = JsonMapper.ToObject(LocalManager.Instance.HandleCMD(9000, cmd));
			Assert.Equal("device-1", (string)reply["accountkey"]);
			string file = Path.Combine(UnityEngine.Application.persistentDataPath, "zb_user.txt");
			for (int i = 0; i < 1000 && !File.Exists(file); i++) {
				Thread.Sleep(10);
			}
			Assert.True(File.Exists(file));
		}

		static void ReadAccount() {
			MData user = BaseModle.StaticM("zb_user");
			Assert.False(user.IsNull);
			Assert.Equal("device-1", (string)user["accname"]);
		}
	}
}
