// Stand-in for the game's server: what a role has done, counted where its action succeeds (in all and on its day), for
// the tasks and the activities; and the role's days.
// The stand-in picks: a role's first request on a day of the server's (State.Today) is its login that day: the day
// counts as a login day, and what counts by the day starts again (the day's counts, the claims of daily tasks and daily
// activities, today's sign-in; on a new month the month's sign-ins; after the role's first day its daily uses: hero
// trials played, free recruits, spot gold, stamina buys, arena attempts and buys, elite attempts, tower resets and buys,
// riding resets); every fall of a role's ingots is a spend (the actions take ingots only for what they sell) and every
// rise of its ingots paid (VipExp) a pay.
using System;
using System.Collections.Generic;

namespace GameServer
{
	/// <summary>The kinds of action that tasks and activities count.</summary>
	public enum Deed
	{
		Stage, Arena, Recruit, SpotGold, Spent, Paid
	}

	public sealed partial class Role
	{
		/// <summary>The days the role logged in.</summary>
		public int LoginDays;
		// The day the counts of today are of.
		DateTime day;
		readonly Dictionary<Deed, int> done = new Dictionary<Deed, int>();
		readonly Dictionary<Deed, int> doneToday = new Dictionary<Deed, int>();

		/// <summary>Counts an action that succeeded, times times.</summary>
		public void Did(Deed deed, int times = 1)
		{
			done[deed] = Done(deed, false) + times;
			doneToday[deed] = Done(deed, true) + times;
		}

		/// <summary>How often the role did it, today or in all.</summary>
		public int Done(Deed deed, bool today)
		{
			(today ? doneToday : done).TryGetValue(deed, out int times);
			return times;
		}

		/// <summary>A request of the role's on the server's day: a new day is a login day and starts what counts by the day.</summary>
		public void Enter(State state)
		{
			DateTime today = state.Today;
			if (today == day)
			{
				return;
			}
			if (today.Year != day.Year || today.Month != day.Month)
			{
				SignedDays = 0;
			}
			// A new role has its day's uses; on a later day they start again.
			if (LoginDays > 0)
			{
				RecruitFree = state.RecruitFreeTotal;
				ArenaAttempts = ArenaAttemptsADay;
				TowerResets = TowerResetsADay;
				RidingResets = RidingResetsADay;
				SpotGoldFree = SpotGoldPaid = StaminaBought = ArenaBought = TowerBought = 0;
				TrialsPlayed.Clear();
				EliteAttempts.Clear();
			}
			day = today;
			LoginDays++;
			doneToday.Clear();
			SignedToday = false;
			TasksClaimed.RemoveWhere(id => Tables.Find("Task_day", "id", id) != null);
			ActivityClaims.RemoveWhere(claim => ActivityActions.Daily(claim.Type));
		}
	}
}
