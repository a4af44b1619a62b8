// One queued command: its number, its command object and whether the local models handle it.
using BrateLix.Net.Command;

namespace BrateLix.Scene.Task
{
	public class NetCMDData
	{
		public int cmd;
		public BaseCommand data;
		public bool isLocal;
	}
}
