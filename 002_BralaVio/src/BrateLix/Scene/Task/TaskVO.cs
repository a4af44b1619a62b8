using ProtoBuf;

namespace BrateLix.Scene.Task
{
	// a row of task.txt (key = task_id); id, num, total_num and state come from the player's task (player_task)
	[ProtoContract]
	public class TaskVO
	{
		[ProtoMember(1)]
		public int task_id;
		[ProtoMember(2)]
		public int type;//TaskType
		[ProtoMember(3)]
		public string title = string.Empty;
		[ProtoMember(4)]
		public string desc = string.Empty;
		[ProtoMember(5)]
		public int beforetask;//0 = given at start, else given when that task is awarded
		[ProtoMember(6)]
		public string condition = string.Empty;//"op|args..."
		[ProtoMember(7)]
		public string award = string.Empty;//"cash|n,exp|n,gold|n,goods|id|[star|]num"

		public int id;
		public int num;
		public int total_num;
		public int state;//TaskState
	}
}
