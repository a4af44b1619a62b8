/*
 * Task state codes kept in TaskVO.state; UpdateTask drops TASK_AWARD tasks.
 */
namespace BrateLix.Scene.Task
{
	public class TaskState
	{
		public const int TASK_NEW = 0;
		public const int TASK_READ = 1;
		public const int TASK_FINISH = 2;
		public const int TASK_AWARD = 3;
	}
}
