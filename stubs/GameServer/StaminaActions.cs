// Stand-in for the game's server: stamina (see the buy terms, buy stamina with diamonds).
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public static class StaminaActions
	{
		public static void Register(Dictionary<string, Handler> handlers)
		{
			handlers["act_2010"] = Terms;
			handlers["act_2011"] = Buy;
		}

		// times bought, limit, cost in diamonds, act stamina a buy adds.
		static JsonObject Terms(Request req)
		{
			return WithTerms(req, req.Reply(1));
		}

		// 1 bought; 14 no buys left (the client's "VIP level too low"), 11 too few diamonds.
		static JsonObject Buy(Request req)
		{
			Role role = req.Role;
			State state = req.State;
			if (role.StaminaBought >= state.StaminaBuyLimit)
			{
				return WithTerms(req, req.Reply(14));
			}
			if (role.Diamonds < state.StaminaBuyCost)
			{
				return WithTerms(req, req.Reply(11));
			}
			role.Diamonds -= state.StaminaBuyCost;
			role.Stamina += state.StaminaBuyAmount;
			role.StaminaBought++;
			return WithTerms(req, req.Reply(1));
		}

		static JsonObject WithTerms(Request req, JsonObject reply)
		{
			reply["times"] = req.Role.StaminaBought;
			reply["limit"] = req.State.StaminaBuyLimit;
			reply["cost"] = req.State.StaminaBuyCost;
			reply["act"] = req.State.StaminaBuyAmount;
			return reply;
		}
	}
}
