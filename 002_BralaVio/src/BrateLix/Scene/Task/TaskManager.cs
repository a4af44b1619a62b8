/*
 * Keeps the task table from task.txt, keyed by task_id, and the player's own tasks, keyed by their
 * player task id. InitData must run before GetTaskVO can find any row. UpdateTask then copies the
 * table's type, title, desc, beforetask and condition onto each task of a reply. ReadTask and
 * GetTaskAward build a command with the ids and hand it to SendDataToServer under its number.
 */
using System.Collections.Generic;
using System.IO;
using ProtoBuf;
using BrateLix.LocalData;
using BrateLix.Net.Command;

namespace BrateLix.Scene.Task
{
	public class TaskManager : BaseManager
	{
		public static readonly TaskManager Instance = new TaskManager();

		//task.txt, key = task_id
		private Dictionary<int, TaskVO> _taskDic = new Dictionary<int, TaskVO>();

		//the player's tasks, key = player task id
		public Dictionary<int, TaskVO> playerTaskDic = new Dictionary<int, TaskVO>();

		public Dictionary<int, TaskVO> TaskDic
		{
			get { return _taskDic; }
		}

		public void InitData()
		{
			using (Stream input = LocalDataManager.Instance.LoadProtoBufFile("task.txt"))
			{
				// Replaces the whole table, so rows loaded earlier are dropped.
				_taskDic = Serializer.Deserialize<Dictionary<int, TaskVO>>(input);
				input.Close();
			}
		}

		/// <summary>
		/// Returns null for an unknown id, so callers must check the result, as UpdateTask does.
		/// </summary>
		public TaskVO GetTaskVO(int task_id)
		{
			if (_taskDic.ContainsKey(task_id)) return _taskDic[task_id];
			return null;
		}

		// merges the player's tasks of a reply; an awarded task leaves the list
		public void UpdateTask(List<TaskVO> list)
		{
			foreach (TaskVO vo in list)
			{
				TaskVO config = GetTaskVO(vo.task_id);
				// A task_id that is missing from the table keeps the reply's own text fields.
				if (config != null)
				{
					vo.type = config.type;
					vo.title = config.title;
					vo.desc = config.desc;
					vo.beforetask = config.beforetask;
					vo.condition = config.condition;
				}
				// Remove ignores an id that is not stored, and any other state inserts the task or
				// replaces it under the same id.
				if (vo.state == TaskState.TASK_AWARD)
				{
					playerTaskDic.Remove(vo.id);
				}
				else
				{
					playerTaskDic[vo.id] = vo;
				}
			}
		}

		public void ReadTask(List<int> ids)
		{
			CCMD15609 cmd = new CCMD15609();
			cmd.task_ids = ids;
			SendDataToServer(15609, cmd);
		}

		public void GetTaskAward(int id)
		{
			CCMD15608 cmd = new CCMD15608();
			cmd.task_id = id;
			SendDataToServer(15608, cmd);
		}
	}
}
