// Stand-in for the game's server: where an item comes from (act_5006): the stars of the stages the
// source panel names (key "1_n": normal wave n, MapActions' stages), the item and the sweep tickets
// the role has. The source panel's sweeps go to MapActions (act_7006).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class SourceActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_5006"] = Source;
		}

		// star {key: {s stars, mpId the map's index, sw the wave's place in its map}}, pnum the item, snum sweep tickets.
		static JsonObject Source(Request req)
		{
			Role role = req.Role;
			JsonObject stars = new JsonObject();
			foreach (string key in req.Str("src").Split(':', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] stage = key.Split('_');
				int wave = int.Parse(stage[1]), map = MapActions.MapOfWave(wave);
				role.WaveStars.TryGetValue(wave, out int s);
				stars[key] = new JsonObject { ["s"] = stage[0] == "1" ? s : 0, ["mpId"] = map - 1, ["sw"] = wave - MapActions.FirstWave(map) + 1 };
			}
			JsonObject reply = req.Reply(1);
			reply["star"] = stars;
			reply["pnum"] = role.Count(req.Int("id"));
			reply["snum"] = role.Count(MapActions.SweepTicket);
			return reply;
		}
	}
}
