// Stand-in for the TalkingData Game Analytics SDK (TalkingDataGA, TDGAAccount): records nothing, sends nothing.

public static class TalkingDataGA
{
	public static void OnStart(string appId, string channelId)
	{
	}

	public static void OnEnd()
	{
	}
}

public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId)
	{
		return new TDGAAccount();
	}

	public void SetLevel(int level)
	{
	}

	public void SetGameServer(string gameServer)
	{
	}
}
