// Stand-in for the game's server: a role's mail (list, claim a mail's rewards, delete mails). A
// claimed mail stays in the box, marked claimed (rFlag 1), until it is deleted.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class MailActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_8001"] = List;
			handlers["act_8002"] = Claim;
			handlers["act_8003"] = Delete;
		}

		// lt: the mails, each with its rewards (rwdLt in the rwd form).
		static JsonObject List(Request req)
		{
			JsonArray mails = new JsonArray();
			foreach (Mail mail in req.Role.Mails)
			{
				JsonArray rewards = new JsonArray();
				foreach (KeyValuePair<int, int> reward in mail.Rewards)
				{
					rewards.Add(new JsonObject { ["id"] = reward.Key, ["type"] = Rewards.ItemType(reward.Key), ["num"] = reward.Value, ["zh"] = 0 });
				}
				mails.Add(new JsonObject
				{
					["seq"] = mail.Seq, ["content"] = mail.Content, ["type"] = 1, ["rFlag"] = mail.Claimed ? 1 : 0, ["title"] = mail.Title,
					["utime"] = mail.Time, ["days"] = mail.Days, ["rwdLt"] = rewards
				});
			}
			JsonObject reply = req.Reply(1);
			reply["lt"] = mails;
			return reply;
		}

		// Gives the mail's rewards; 2 no such mail, 3 already claimed.
		static JsonObject Claim(Request req)
		{
			Mail mail = req.Role.Mails.Find(m => m.Seq == req.Int("seq"));
			if (mail == null || mail.Claimed)
			{
				return req.Reply(mail == null ? 2 : 3);
			}
			foreach (KeyValuePair<int, int> reward in mail.Rewards)
			{
				Rewards.Give(req.Role, reward.Key, reward.Value);
			}
			mail.Claimed = true;
			return req.Reply(1);
		}

		// Deletes the mails whose seqs seqLt holds; 2 when one of them is not there.
		static JsonObject Delete(Request req)
		{
			List<int> seqs = new List<int>();
			foreach (JsonNode seq in req.Body["seqLt"] as JsonArray ?? new JsonArray())
			{
				seqs.Add(int.Parse(seq.ToString()));
			}
			if (!seqs.TrueForAll(s => req.Role.Mails.Exists(m => m.Seq == s)))
			{
				return req.Reply(2);
			}
			req.Role.Mails.RemoveAll(m => seqs.Contains(m.Seq));
			return req.Reply(1);
		}
	}

	public sealed partial class Role
	{
		/// <summary>The role's mail; a new role finds a welcome gift there.</summary>
		public readonly List<Mail> Mails = new List<Mail>
		{
			new Mail { Seq = 1, Title = "开服礼包", Content = "欢迎来到游戏，这是开服礼包。", Time = "2015-06-01", Days = 7, Rewards = { [1] = 100 } }
		};
	}

	public sealed class Mail
	{
		public int Seq;
		public string Title;
		public string Content;
		public string Time;
		/// <summary>Days left before the mail is deleted.</summary>
		public int Days;
		public bool Claimed;
		/// <summary>Item id (silver 1, ingots 2, or an item of the tables) to the number given.</summary>
		public readonly Dictionary<int, int> Rewards = new Dictionary<int, int>();
	}
}
