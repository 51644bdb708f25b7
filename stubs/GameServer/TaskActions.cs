// Stand-in for the game's server: daily and achievement tasks (the lists with progress, claim a finished task's reward).
// The tasks are the rows of the tables Task_day and Task_ach; an achievement shows once the one it follows (pre_id) is
// claimed. Progress is what the role's state holds (other actions or a test count it); a task is finished at its para.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class TaskActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_11001"] = List;
			handlers["act_11002"] = req => Claim(req, "Task_day");
			handlers["act_11003"] = req => Claim(req, "Task_ach");
		}

		static JsonObject List(Request req)
		{
			return WithTasks(req.Role, req.Reply(1));
		}

		// 1 claimed (rwd and the lists); 2 already claimed, 3 not finished, 4 no such task.
		static JsonObject Claim(Request req, string table)
		{
			Role role = req.Role;
			var row = Tables.Find(table, "id", req.Int("taskId"));
			if (row == null)
			{
				return req.Reply(4);
			}
			int state = State(role, row);
			if (state != 1)
			{
				return req.Reply(state == 2 ? 2 : 3);
			}
			role.TasksClaimed.Add(int.Parse(row["id"]));
			JsonObject reply = WithTasks(role, req.Reply(1));
			reply["rwd"] = Rewards.GiveCell(role, row["reward"], 1);
			return reply;
		}

		// tm (daily) and atm (achievements): taskId, recAb (0 open, 1 finished, 2 claimed), hNum/nNum progress,
		// order_num; dNum and aNum the finished ones.
		static JsonObject WithTasks(Role role, JsonObject reply)
		{
			int finished;
			reply["tm"] = Tasks(role, "Task_day", out finished);
			reply["dNum"] = finished;
			reply["atm"] = Tasks(role, "Task_ach", out finished);
			reply["aNum"] = finished;
			return reply;
		}

		static JsonArray Tasks(Role role, string table, out int finished)
		{
			JsonArray tasks = new JsonArray();
			finished = 0;
			foreach (var row in Tables.Rows(table))
			{
				if (row["pre_id"] != "0" && !role.TasksClaimed.Contains(int.Parse(row["pre_id"])))
				{
					continue;
				}
				int id = int.Parse(row["id"]);
				int state = State(role, row);
				finished += state == 1 ? 1 : 0;
				role.TaskProgress.TryGetValue(id, out int progress);
				tasks.Add(new JsonObject { ["taskId"] = id, ["recAb"] = state, ["hNum"] = progress, ["nNum"] = int.Parse(row["para"]), ["order_num"] = int.Parse(row["order"]) });
			}
			return tasks;
		}

		static int State(Role role, Dictionary<string, string> row)
		{
			int id = int.Parse(row["id"]);
			if (role.TasksClaimed.Contains(id))
			{
				return 2;
			}
			role.TaskProgress.TryGetValue(id, out int progress);
			return progress >= int.Parse(row["para"]) ? 1 : 0;
		}
	}

	public sealed partial class Role
	{
		/// <summary>Tasks: progress by task id (Task_day, Task_ach), and the tasks whose reward is claimed.</summary>
		public readonly Dictionary<int, int> TaskProgress = new Dictionary<int, int>();
		public readonly HashSet<int> TasksClaimed = new HashSet<int>();
	}
}
