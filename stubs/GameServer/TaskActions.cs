// Stand-in for the game's server: daily and achievement tasks (the lists with progress, claim a finished task's reward).
// The tasks are the rows of the tables Task_day and Task_ach; an achievement shows once the one it follows (pre_id) is
// claimed. A task's progress is what its condition counts (Conditions; the role's day for a daily task, all the role did
// for an achievement), up to its para, where it is finished. The stand-in picks: a sweep clears its stage once a time,
// a draw of ten is ten recruits.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class TaskActions
	{
		// The tables' conditions, as the client's go-to reads them (XHTaskView.PerformTask): 1 stages cleared (normal or
		// elite), 2 arena fights, 5 (achievements) and 11 (daily) recruits, 8 spot gold uses; 13 the role's level.
		static readonly Dictionary<int, Deed> Conditions = new Dictionary<int, Deed>
		{
			[1] = Deed.Stage, [2] = Deed.Arena, [5] = Deed.Recruit, [8] = Deed.SpotGold, [11] = Deed.Recruit
		};
		const int LevelCondition = 13;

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
			int state = State(role, table, row);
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
				int state = State(role, table, row);
				finished += state == 1 ? 1 : 0;
				tasks.Add(new JsonObject { ["taskId"] = id, ["recAb"] = state, ["hNum"] = Progress(role, table, row), ["nNum"] = int.Parse(row["para"]), ["order_num"] = int.Parse(row["order"]) });
			}
			return tasks;
		}

		static int State(Role role, string table, Dictionary<string, string> row)
		{
			if (role.TasksClaimed.Contains(int.Parse(row["id"])))
			{
				return 2;
			}
			return Progress(role, table, row) >= int.Parse(row["para"]) ? 1 : 0;
		}

		static int Progress(Role role, string table, Dictionary<string, string> row)
		{
			int condition = int.Parse(row["condition"]);
			int progress = condition == LevelCondition ? role.Level : Conditions.TryGetValue(condition, out Deed deed) ? role.Done(deed, table == "Task_day") : 0;
			return Math.Min(progress, int.Parse(row["para"]));
		}
	}

	public sealed partial class Role
	{
		/// <summary>Tasks: those whose reward is claimed (a daily task's today).</summary>
		public readonly HashSet<int> TasksClaimed = new HashSet<int>();
	}
}
