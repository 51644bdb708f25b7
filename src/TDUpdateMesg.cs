/*
 * Reports a session to the TalkingData analytics library: Awake stores this object in the static
 * field and starts tracking, and on destroy it sends the player's account, level and server before
 * ending tracking.
 */
using UnityEngine;

public class TDUpdateMesg : MonoBehaviour {

    public static TDUpdateMesg Insatnce;


	// Use this for initialization
	void Awake () {
        Insatnce = this;
        TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "sample-channel");
	}

    void OnDestroy()
    {
        Insatnce.MesgSend();
        TalkingDataGA.OnEnd();
    }

    public void MesgSend()
    {
        TDGAAccount account = TDGAAccount.SetAccount(Singleton<TcpPlayerData>.instance.uId);
        account.SetLevel(Singleton<TcpPlayerBaseData>.instance.lv);
        account.SetGameServer(Singleton<TcpPlayerData>.instance.selectServerId.ToString());
    }
}
