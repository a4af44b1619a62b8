/*
 * Task kind codes, copied into TaskVO.type from the task table.
 */
namespace BrateLix.Scene.Task
{
	public class TaskType
	{
		public const int DIALY = 1;
		public const int CHALLENGE = 2;
		public const int ACHIEVEMENT = 3;
	}
}
