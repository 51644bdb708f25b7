/*
 * Turns server JSON messages into client-side game state. Each public static method deserializes
 * one message string with Json.Deserialize, reads the keys that message type must carry, converts
 * the values with System.Convert and either writes them into a singleton or static data manager or
 * returns them to the caller. Entry shapes shared by several messages go through the private
 * helpers FriendData, TaskData and RewardData, and activity start/end strings go through
 * ActivityTime. The class has no fields of its own, so all results land in the managers or in the
 * return value. Every key read is required: a missing key makes the dictionary indexer throw
 * KeyNotFoundException, and a list or object of the wrong type becomes null through "as", which
 * then throws NullReferenceException on Count or on indexing.
 */
using UnityEngine;
using System.Collections.Generic;

/* 有关函数处理纯粹是json数据，没其他过程
 */
public class XHHelpPareJsonData {
	
	public XHHelpPareJsonData () {
		
		
	}
	
	/*好友列表
	 * ufLt: 0好友，1玩家请求列表 
	 * {"uid":"1","uname":"hehe","ol":1,"level":50,"vip":10,"zdl":50001,"head":"1_1",
	 * "ufLt":[{"uid":"2","value":1},{"uid":"2","value":1}],
	 * "reqLt":[{"uid":"2","value":1},{"uid":"2","value":1}]} 
	 */
	public static void ParseFriendData(string mesg) {
		// Nothing is cleared before saving here, unlike the recommend and black-list parsers, so
		// whether repeated calls replace or add entries is decided inside XHFriendDataManager.
		// Both "ufLt" and "reqLt" must be present, even if empty, because Friend reads Count on
		// each list.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["ufLt"] as List<object>;
		// The flag routes the "ufLt" entries to the friend store and the "reqLt" entries to the
		// request store through the same per-entry conversion.
		Friend(array, true);
		array = data["reqLt"] as List<object>;
		Friend(array, false);
	}
	
	/* 推荐好友 和单一好友*/
	public static XHFriend ParseSingleFriendData(string mesg, string str = "uf") {
		// str chooses which top-level object holds the single friend, "uf" by default. The
		// recommend store is cleared before the save, the same clear-then-save order as
		// ParseRecommendFriendListData.
		XHFriendDataManager.Instance.ClearRecommend();
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		data = data[str] as Dictionary<string, object>;
		XHFriend _frend = FriendData(data);
		XHFriendDataManager.Instance.SaveRecommendFriendData(_frend);
		// The returned object is the same instance that was just handed to
		// SaveRecommendFriendData, so changes the caller makes to it also reach whatever the
		// manager keeps.
		return _frend;
	}
	
	/* 推荐好友*/
	public static void ParseRecommendFriendListData(string mesg) {
		// The recommend store is cleared first, and then every entry in "lt" is saved. An empty
		// "lt" therefore leaves the store empty after the clear.
		XHFriendDataManager.Instance.ClearRecommend();
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["lt"] as List<object>;
		int count = array.Count;
		for (int i = 0; i < count; i++) {
			data = array[i] as Dictionary<string, object>;
			XHFriendDataManager.Instance.SaveRecommendFriendData(FriendData(data));
		}
	}
	
	/* 好友*/
	public static void ParseFriendListData(string mesg) {
		// This is the same loop as ParseFriendData's first half, but it reads only "ufLt" and has
		// no request list, so a message without "reqLt" can come through here.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["ufLt"] as List<object>;
		int count = array.Count;
		for (int i = 0; i < count; i++) {
			data = array[i] as Dictionary<string, object>;
			XHFriendDataManager.Instance.SaveFriendData(FriendData(data));
		}
	}
	
	/// <summary>
	/// Converts each element of pack with FriendData and sends it to the friend store when isFriend
	/// is true, or to the request store when it is false. pack must not be null. An element that is
	/// not a JSON object becomes null and then fails inside FriendData on the first key lookup.
	/// </summary>
	public static void Friend(List<object> pack, bool isFriend) {
		int count = pack.Count;
		for (int i = 0; i < count; i++) {
			Dictionary<string, object> data = pack[i] as Dictionary<string, object>;
			XHFriend friend = FriendData(data);
			if (isFriend) {
				XHFriendDataManager.Instance.SaveFriendData(friend);
			} else {
				XHFriendDataManager.Instance.SaveRequestFriendData(friend);
			}
		}	
	}
	
	//{"ufLt":[{"uid":"1_1","uname":"1","ol":0,"level":20,"vip":0,"zdl":3070,
	//"head":"1_16","sex":1,"rTp":1}],"showState":1}
	public static void ParseBlackFriendData(string mesg) {
		// The black-list store is cleared before the entries are read from "blackLt". A message
		// whose list sits under another key, as in the sample above, throws before anything is
		// saved, but only after the clear has run.
		XHFriendDataManager.Instance.ClearBlack();
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["blackLt"] as List<object>;
		int count = array.Count;
		for (int i = 0; i < count; i++) {
			data = array[i] as Dictionary<string, object>;
			XHFriendDataManager.Instance.SaveBalckFriendData(FriendData(data));
		}
	}
	
	//{"uid":"1_1","uname":"1","ol":0,"level":20,"vip":0,"zdl":3070,
	//"head":"1_16","sex":1,"rTp":1},{...}
	private static XHFriend FriendData(Dictionary<string, object> data) {
		// Every one of the seven keys read here must exist in the entry. Other keys such as "sex"
		// and "rTp" are ignored. "ol" goes to state and "zdl" to powe, and any numeric value that
		// Convert.ToInt32 cannot parse, such as the text "1_1", throws FormatException.
		XHFriend friend = new XHFriend();
		friend.uid = System.Convert.ToString(data["uid"]);
		friend.vip = System.Convert.ToInt32(data["vip"]);
		friend.state = System.Convert.ToInt32(data["ol"]);
		friend.level = System.Convert.ToInt32(data["level"]);
		friend.name = System.Convert.ToString(data["uname"]);
		friend.powe = System.Convert.ToInt32(data["zdl"]);
		friend.head = System.Convert.ToString(data["head"]);
		return friend;
	}
	
	//去掉的是lt的头部直接上数组 查看历史信息 {"lt": [{ "sId": "服务器ID","content": "数值","rName": "数值","sName": "数值", "id": "ID"}]
	public static void ParseFriendPrivateChat(string mesg) {
		// Each entry of "lt" must also carry "time" and "rId", which this code reads in addition
		// to the keys in the sample. Every parsed message is passed to both SaveFriendChat and
		// SaveBeingChat.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["lt"] as List<object>;
		int count = array.Count;
		for (int i = 0; i < count; i++) {
			data = array[i] as Dictionary<string, object>;
			XHChat _chat;
			_chat = new XHChat();
			_chat.id = System.Convert.ToInt32(data["id"]);
			_chat.content = System.Convert.ToString(data["content"]);
			_chat.timee = System.Convert.ToString(data["time"]);
			_chat.sId = System.Convert.ToString(data["sId"]);
			_chat.rId = System.Convert.ToString(data["rId"]);
			_chat.rName = System.Convert.ToString(data["rName"]);
			_chat.sName = System.Convert.ToString(data["sName"]);
			XHFriendChatDataManager.Instance.SaveFriendChat(_chat);
			XHFriendChatDataManager.Instance.SaveBeingChat(_chat);
			// The value is overwritten on every pass, so after the loop chatID holds the id of the
			// last entry in "lt". An empty list leaves chatID unchanged.
			XHFriendChatDataManager.Instance.chatID = _chat.id;
		}		
	}
	/*
				<-- 在线奖励    返回我的信息
    名称-----参数名称-----类型-----注释
    当前时段奖励id-----cur.id-----int-----完成服务端开关导致协议通信中断，需要重置数据，仅用于显示使用
	是否可以领取-----cur.recAb-----int-----完成服务端开关导致协议通信中断，需要重置数据，仅用于显示使用0：否 1：可。
	在线时间-----cur.time-----int-----完成服务端开关导致协议通信中断，需要重置数据，仅用于显示使用
	------------------ 
	*/
	public static void ParseOnlineReward(string mesg){
		// Only the "cur" object is read. Its three integers are written straight into the
		// serverOnline record, so "id", "recAb" and "time" must all be present.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		data = data["cur"] as Dictionary<string, object>;
		XHOnlineRewardDataManager.Instance.serverOnline.id = System.Convert.ToInt32(data["id"]);
		XHOnlineRewardDataManager.Instance.serverOnline.recAb = System.Convert.ToInt32(data["recAb"]);
		XHOnlineRewardDataManager.Instance.serverOnline.time = System.Convert.ToInt32(data["time"]);
	}
	
	/*
	 {  "show": {"ptdj":XHPublicParam.ARTIFACT_PLUNDER_DATA.Count, "ptLimit": 0, "gjdj": 0, "gjLimit": 0,
	"cost": -1, "exp": XHPublicParam.ARTIFACT_PLUNDER_DATA.Count, "expMax": 50 },  "add": {"coinAdd": 25, "bs": 10}}
	 */
	public static void ParseSpotGoldData(string mesg, bool isOpen){
		// The seven "show" integers are always copied into the spot-gold manager. Their values,
		// including a negative "cost" as in the sample, are stored without checks.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		Dictionary<string, object> dataShow = data["show"] as Dictionary<string, object>;
		XHSpotGoldDataManager.Instance._ptDJ = System.Convert.ToInt32(dataShow["ptdj"]);
		XHSpotGoldDataManager.Instance._ptDJLimit = System.Convert.ToInt32(dataShow["ptLimit"]);
		XHSpotGoldDataManager.Instance._gjDJ = System.Convert.ToInt32(dataShow["gjdj"]);
		XHSpotGoldDataManager.Instance._gjDJLimit = System.Convert.ToInt32(dataShow["gjLimit"]);
		XHSpotGoldDataManager.Instance._gjDJCost = System.Convert.ToInt32(dataShow["cost"]);
		XHSpotGoldDataManager.Instance._exp = System.Convert.ToInt32(dataShow["exp"]);
		XHSpotGoldDataManager.Instance._expLimit = System.Convert.ToInt32(dataShow["expMax"]);
		// When isOpen is false the message must also contain "add", whose "coinAdd" and "bs" fill
		// spotGoldReward. When isOpen is true, "add" is not read and may be missing.
		if(!isOpen) {
			dataShow = data["add"] as Dictionary<string, object>;
			XHSpotGoldDataManager.Instance.spotGoldReward.coinAdd = System.Convert.ToInt32(dataShow["coinAdd"]);
			XHSpotGoldDataManager.Instance.spotGoldReward.bs = System.Convert.ToInt32(dataShow["bs"]);
		}
	}
	
	/*
	 {"helpObj": "item:7-10020;equip03:3-20001;equip02:4-20001", 
	 "rwd": [ {"id": "-1", "state": "0;10", "studyNum": "0_0;0_0", "praNum": "0_0;0_0", "num": "1000;0", "type": "0;2", "att": "0;0", "zh": "0_0;0_0", "eId": "0", "title": "0_0;0_0",  "color": "0_0;0_0"}]}
	 行动力 
	 用于helpObj是行动力的情况
	 ---------名称-----参数名称-----类型-----注释
	helpObj中是-行动力的时候-----times-----int-----购买的数量
	helpObj中是-行动力的时候-----limit-----int-----每日可购买的数量……
	helpObj中是-行动力的时候-----cost-----int-----购买花费的钻石数
	helpObj中是-行动力的时候-----act-----int-----增加的行动力数量
	------------------ 
	 */
	public static void ParseTiLiData(string mesg, bool isOpen){
		// Reads four top-level integers into the static fields of XHServerCommData. All four keys
		// are required.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		XHServerCommData.buyNum = System.Convert.ToInt32(data["times"]);
		XHServerCommData.buyLimit = System.Convert.ToInt32(data["limit"]);
		XHServerCommData.buyCost = System.Convert.ToInt32(data["cost"]);
		XHServerCommData.addAct = System.Convert.ToInt32(data["act"]);
	}
	
	/*
	 "days": "days通关天数_" "mon": "mon可领取月卡次数_" "daily": "daily可领取次数_" "qdLt": 
	 [{"id": 20, "day_num": "1_2_3_4_5_6_7_8_9_10_11_12_13_14_15_16_17_18_19_20_21_22_23_24_25_26_27", "item_type": "1_2_3_4_5_6_7_8_9_10_11_12_13_14_15_16_17_18_19_20_21_22_23_24_25_26_27", "vip_level": 1, "multiple": 2}]
	 {  "days": 进入游戏天数,  "mon": 月卡数，  "daily": 可领取的签到数，  "recAb":本日该签到次奖励状态（0不可领取，1可领取，2已领取，3超过限制（说明为服务器开关导致的），  "bqk": 当前是否有购买（大于0则表示有购买）， "qdLt": [{"id": 2,      "day_num": ,      "item_type": ,      "vip_level":      "multiple": }],    }
	 //第一应该是签到天数
	 //"days": "_1_55_0_2_1|6_1_5_0_2_1|8_1_5_0_2_1|10_1_5_0_2_0|10_2_5_0_2_1|_186"
	 */
	public static void ParseSignInRewardData(string mesg, int count){
		// The six counters are read on every call, so "dc" must be present along with the keys
		// listed in the sample.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		XHSignInDataManager.Instance._hasDays = System.Convert.ToInt32(data["days"]);
		XHSignInDataManager.Instance._monNumber = System.Convert.ToInt32(data["mon"]);
		XHSignInDataManager.Instance._canDay = System.Convert.ToInt32(data["daily"]);
		XHSignInDataManager.Instance._daySingleState = System.Convert.ToInt32(data["recAb"]);
		XHSignInDataManager.Instance._singleItemNum = System.Convert.ToInt32(data["bqk"]);
		XHSignInDataManager.Instance._totalDay = System.Convert.ToInt32(data["dc"]);
		// The reward table in "qdLt" is parsed only when count is zero or negative. A positive
		// count skips it, and "qdLt" may then be missing from the message.
		if (count <= 0) {
			List<object> array = data["qdLt"] as List<object>;
			int length = array.Count;
			for (int i = 0; i < length; i++) {
				data = array[i] as Dictionary<string, object>;
				XHSignInReward signReward = new XHSignInReward();
				signReward.id = System.Convert.ToInt32(data["id"]);
				// "day_num" lists the days counted, as in the sample above; the last is the count.
				string[] dayNum = XHPublicFunction.GetStrArray(System.Convert.ToString(data["day_num"]), '_');
				signReward.day_num = System.Convert.ToInt32(dayNum[dayNum.Length - 1]);
				signReward.itemReward = System.Convert.ToString(data["item_type"]);
				signReward.vip_level = System.Convert.ToInt32(data["vip_level"]);
				signReward.multiple = System.Convert.ToInt32(data["multiple"]);
				XHSignInDataManager.Instance.SaveSingleReward(signReward);
			}
		}
	}
	
	/*
	 {"vd": 0,  "vlv": 0,  "sc": 0}
	 */
	public static string ParsePayData(string mesg){
		// The three values are joined as "vlv_vd_sc". For example, {"vd": 5, "vlv": 3, "sc": 0}
		// returns "3_5_0", so callers that split on '_' get vlv first.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		return System.Convert.ToString(data["vlv"]) + "_" + System.Convert.ToString(data["vd"]) + "_" + System.Convert.ToString(data["sc"]);
	}
	//{"tm": [{"taskId": 22,       "recAb": 2,       "hNum": 9,       "nNum": 9},]}
	/*{"aNum": 0,  "dNum": 0,  "tm": [{"taskId": 22,      "hNum": 9,      "nNum": 9}], 
	  "atm": [{"taskId": 0,      "recAb": 0,       "hNum": 0,      "nNum": 0}]}
	 */
	public static void ParseTaskData(string mesg, XHTaskType type){
		// dataTask and array start as empty placeholders and are replaced before use. The branches
		// below pick which lists are read.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		Dictionary<string, object> dataTask = new Dictionary<string, object>();
		List<object> array = new List<object>();
		int count = 0;
		// ALL reads both the daily list "tm" and the achievement list "atm"; DAY reads only "tm"
		// and ACH only "atm". "aNum" and "dNum" are read for every type.
		if (type == XHTaskType.ALL || type == XHTaskType.DAY) {
			array = data["tm"] as List<object>;
			count = array.Count;
			for (int i = 0; i < count; i++) {
				dataTask = array[i] as Dictionary<string, object>;
				XHTask task = TaskData(dataTask);
				XHTaskDataManager.Instance.SaveTask(task, true);
			}
		}
		if (type == XHTaskType.ALL || type == XHTaskType.ACH) {
			array = data["atm"] as List<object>;
			count = array.Count;
			for (int i = 0; i < count; i++) {
				dataTask = array[i] as Dictionary<string, object>;
				XHTask task = TaskData(dataTask);
				XHTaskDataManager.Instance.SaveTask(task, false);
			}
		}
		// These two counts are read after the task lists have been saved. A missing "aNum" or
		// "dNum" therefore throws with the tasks already stored.
		XHTaskDataManager.Instance.achHasNum = System.Convert.ToInt32(data["aNum"]);
		XHTaskDataManager.Instance.dayHasNum = System.Convert.ToInt32(data["dNum"]);
	}
	
	//{"taskId": 22,      "recAb": 2,       "hNum": 9,       "nNum": 9}
	private static XHTask TaskData(Dictionary<string, object> data) {
		// Besides the four keys in the sample, each task entry must carry "order_num", which
		// becomes orderNum. "recAb" maps to state, "hNum" to hasNum and "nNum" to needNum.
		return new XHTask() {id = System.Convert.ToInt32(data["taskId"]), state = System.Convert.ToInt32(data["recAb"]), hasNum = System.Convert.ToInt32(data["hNum"]), needNum = System.Convert.ToInt32(data["nNum"]), orderNum = System.Convert.ToInt32(data["order_num"])};
	}
	/*
	 "ggld": [8000, 10, 8000, 3000], //[获取金币概率, 道具掉落概率, 任务提示显示概率(万分比)] "props": {"mscsj": 5, "yscsj": 20, "jscsj": 50, "bccs": 3}
	 //绝对时间都是 毫秒
	 */
	public static void ParseFallData(string mesg){
		// Values from "ggld" are appended to fallDataList in their array order. The list is not
		// cleared here, so each call adds after whatever it already holds.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["ggld"] as List<object>;
		int count = array.Count;
		for (int i = 0; i < count; i++) {
			XHArtifactFallDataManager.Instance.fallDataList.Add(System.Convert.ToInt32(array[i]));
		}
		
		// The four props are appended in a fixed order: mscsj, yscsj, jscsj, then bccs. Readers of
		// propDataList depend on that position, not on the key names.
		data = data["props"] as Dictionary<string, object>;
		XHArtifactFallDataManager.Instance.propDataList.Add(System.Convert.ToInt32(data["mscsj"]));
		XHArtifactFallDataManager.Instance.propDataList.Add(System.Convert.ToInt32(data["yscsj"]));
		XHArtifactFallDataManager.Instance.propDataList.Add(System.Convert.ToInt32(data["jscsj"]));
		XHArtifactFallDataManager.Instance.propDataList.Add(System.Convert.ToInt32(data["bccs"]));
	}
	
	/*
	 {  "rwd": [     {"id":1, "type":1, "num":1000, "zh":1 },  }
	 */
	public static List<XHItemSingle> ParseRewardData(string mesg){
		// Returns a new list in "rwd" order, one XHItemSingle per entry. An empty "rwd" gives an
		// empty list rather than null.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["rwd"] as List<object>;
		List<XHItemSingle> _singleList = new List<XHItemSingle>();
		int count = array.Count;
		for (int i = 0; i < count; i++) {
			data = array[i] as Dictionary<string, object>;
			_singleList.Add(RewardData(data));
		}
		return _singleList;
	}
	//{"id":1, "type":1, "num":1000, "zh":1 }
	private static XHItemSingle RewardData(Dictionary<string, object> data) {
		// "id", "type", "num" and "zh" map to itemId, typeId, count and conver. All four keys are
		// required.
		return new XHItemSingle() {itemId = System.Convert.ToInt32(data["id"]), typeId = System.Convert.ToInt32(data["type"]), count = System.Convert.ToInt32(data["num"]), conver = System.Convert.ToInt32(data["zh"])};
	}
	/*
	 {"sc": 300}
	 */
	public static int PareFirstPay(string mesg){
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		return System.Convert.ToInt32(data["sc"]);
	}
	
	/*
	 {"day": 2, "rec": "1_2"}
	 */
	public static void PareSevenDay(string mesg){
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		// The day is clamped to 7 just below. For example, a server "day" of 9 is stored as 7, so
		// the gift check uses day 7.
		XHSevenDayManager.catDay = System.Convert.ToInt32(data["day"]);
		if (XHSevenDayManager.catDay > 7)
			XHSevenDayManager.catDay = 7;
		// "rec" lists the days claimed, e.g. "1_2"; the day's gift can be claimed (1) while its
		// day is not among them, else 0.
		string[] rec = XHPublicFunction.GetStrArray(System.Convert.ToString(data["rec"]), '_');
		// Traced example: with day 3 and "rec" "1_2", IndexOf finds no "3", returns -1, and the
		// state becomes 1. With day 2, IndexOf returns 1 and the state becomes 0.
		XHSevenDayManager.receieveState = System.Array.IndexOf(rec, XHSevenDayManager.catDay.ToString()) < 0 ? 1 : 0;
	}
	/*
	 {"star": {	 "1_2_3_4_5": {"s": 0, "mpId": 0,"sw": 0},	 "2_3_4_5_6": {"s": 0, "mpId": 0,"sw": 0}},  "pnum": 2,  
	 "snum": 2}
	 */
	public static void PareSource(string mesg){
		// starNumList is cleared first so that Add below does not throw on keys left over from an
		// earlier message. Each key of "star", such as "1_2_3_4_5", is kept as the lookup key.
		XHHeroSourceDataManager.starNumList.Clear();
		
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		
		Dictionary<string, object> dataStar = data["star"] as Dictionary<string, object>;
		foreach (KeyValuePair<string, object> item in dataStar) {
			XHSourceInfo sourceStar = new XHSourceInfo();
			Dictionary<string, object> star = item.Value as Dictionary<string, object>;
			sourceStar.starNum = System.Convert.ToInt32(star["s"]);
			sourceStar.mapId = System.Convert.ToInt32(star["mpId"]);
			sourceStar.wave_Id = System.Convert.ToInt32(star["sw"]);
			XHHeroSourceDataManager.starNumList.Add(item.Key, sourceStar);
		}
		XHHeroSourceDataManager._pNum = System.Convert.ToInt32(data["pnum"]);
		XHHeroSourceDataManager._sNum = System.Convert.ToInt32(data["snum"]);
	}
	/*
	 "actLt": [1, 2, 3, 4, 5], //开启的活动
	 "id": 5 //凌晨活动数据，已经领取的
	 */
	public static void PareActivity(string mesg){
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		// The activity id list is filled only when it is empty, so later messages do not change
		// the list from the first one. "id" is still read on every call.
		if (XHActivityDataManager.Instance.activityIdList.Count == 0) {
			List<object> array = data["actLt"] as List<object>;
			for (int i = 0; i < array.Count; i++)
				XHActivityDataManager.Instance.activityIdList.Add(System.Convert.ToInt32(array[i]));
		}
		XHActivityDataManager.Instance._bunState = System.Convert.ToInt32(data["id"]);
	}
	
	/*
	 "lt": [{ "hNum": "3过关数", "rec": "0领取状态", "id": "1活动id"}], "cost": 5, "costLeast": 升阶消耗最少钻石, 
	 "start": "活动开始时间", "end": "活动结束时间",  "sysj": //时间戳
	 */
	public static void ParePublicActivity(string mesg){
		// Existing public-activity entries are cleared, then each "lt" entry is saved with its
		// hNum, id and rec fields.
		XHActivityDataManager.Instance.ClearPublicActivityData();
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["lt"] as List<object>;
		for (int i = 0; i < array.Count; i++) {
			XHPublciActivity publicActivity = new XHPublciActivity();
			Dictionary<string, object> activity = array[i] as Dictionary<string, object>;
			publicActivity.hasNumber = System.Convert.ToInt32(activity["hNum"]);
			publicActivity.id = System.Convert.ToInt32(activity["id"]);
			publicActivity.state = System.Convert.ToInt32(activity["rec"]);
			XHActivityDataManager.Instance.SavePublicActivityData(publicActivity);
		}
		// StorPublicActivity runs once, after every entry has been saved. ActivityTime then sets
		// the start and end dates from the same message.
		XHActivityDataManager.Instance.StorPublicActivity();
		ActivityTime(System.Convert.ToString(data["start"]), System.Convert.ToString(data["end"]));
		// "sysj" is converted to an int and then passed to SecondConverDay. A value outside the
		// int range makes Convert.ToInt32 throw OverflowException.
		XHActivityDataManager.Instance._hasDay = XHPublicTimeFunction.SecondConverDay(System.Convert.ToInt32(data["sysj"]));
	}
	
	//{"lt": [ {"id": 1,            "recAb": 0 } ],  "record":0,        "restNum": 1项目的----  剩余次数  0 表示未领取, 
	public static void PareLogInActivity(string mesg){
		// This follows the same steps as ParePublicActivity, but each entry supplies "recAb"
		// instead of "rec" and has no "hNum", so hasNumber keeps its default. "start", "end" and
		// "sysj" are still required, while "record" and "restNum" are not read.
		XHActivityDataManager.Instance.ClearPublicActivityData();
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["lt"] as List<object>;
		for (int i = 0; i < array.Count; i++) {
			XHPublciActivity publicActivity = new XHPublciActivity();
			Dictionary<string, object> activity = array[i] as Dictionary<string, object>;
			publicActivity.id = System.Convert.ToInt32(activity["id"]);
			publicActivity.state = System.Convert.ToInt32(activity["recAb"]);
			XHActivityDataManager.Instance.SavePublicActivityData(publicActivity);
		}
		XHActivityDataManager.Instance.StorPublicActivity();
		ActivityTime(System.Convert.ToString(data["start"]), System.Convert.ToString(data["end"]));
		XHActivityDataManager.Instance._hasDay = XHPublicTimeFunction.SecondConverDay(System.Convert.ToInt32(data["sysj"]));
	}
	
	//点击猫获取数据
	/*
	 {"lt": [
	 { "cost": 5, "id": 1, "sycs": 27, "zcs": 29}], 
	 "start": 开始时间, 
	 "end": 结束时间, "sysj": 剩余时间,	 "yb": 
	 */
	static public bool PareCatActivity(string mesg, bool isReward){
		// Every "lt" entry writes the same four cat fields, so with several entries the last one
		// wins. With none, those fields keep their old values.
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		List<object> array = data["lt"] as List<object>;
		int count = array.Count;
		for (int i = 0; i < count; i++) {
			Dictionary<string, object> dataCat = array[i] as Dictionary<string, object>;
			XHActivityDataManager.Instance._catId = System.Convert.ToInt32(dataCat["id"]);
			XHActivityDataManager.Instance._catHaveNumber = System.Convert.ToInt32(dataCat["sycs"]);
			XHActivityDataManager.Instance._catTotalNumber = System.Convert.ToInt32(dataCat["zcs"]);
			XHActivityDataManager.Instance._catCost = System.Convert.ToInt32(dataCat["cost"]);
		}
		// A non-reward message must carry "start", "end" and "sysj". A reward message instead
		// needs only "yb", and its time fields are not touched.
		if (!isReward) {
			ActivityTime(System.Convert.ToString(data["start"]), System.Convert.ToString(data["end"]));
			XHActivityDataManager.Instance._catHasTime = System.Convert.ToInt32(data["sysj"]);
		} else
			XHActivityDataManager.Instance._catReward = System.Convert.ToInt32(data["yb"]);
		// Returns whether "lt" had at least one entry, meaning whether the cat fields were
		// refreshed by this message.
		if (count > 0)
			return true;
		return false;
		
	}
	
	// {"rec": [ 0] } 0还未领取: 1已经领取  活动的id轮回
	static public void PareActivityUpground(string mesg){
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		// The list is cleared and then refilled with the "rec" integers in order. An empty "rec"
		// leaves it empty.
		XHActivityDataManager.Instance.upgroundHasList.Clear();
		List<object> array = data["rec"] as List<object>;
		for (int i = 0; i < array.Count; i++) 
			XHActivityDataManager.Instance.upgroundHasList.Add(System.Convert.ToInt32(array[i]));
	}
	
	//quest 是任务数量 , "buyFlag": 4 == 购买成长基金,  rec 领取过的
	/*
	 {"gfLt": 
	 {"1": {"day": 1, "recLt":  [1,8], "quest": 1, "buyFlag": 0},
	 "2": {"day": 2, "recLt":  [1,9], "quest": 1, "buyFlag": 0}}}
	 */
	static public void PareActivityFund(string mesg){
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		// fundDataList is cleared before every message. Each key of the "gfLt" object becomes one
		// XHServerFundData entry.
		XHActivityDataManager.Instance.fundDataList.Clear();
		Dictionary<string, object> array = data["gfLt"] as Dictionary<string, object>;
		foreach (KeyValuePair<string, object> item in array) {
			Dictionary<string, object> itemDic = item.Value as Dictionary<string, object>;
			XHServerFundData serverData = new XHServerFundData();
			// The object key is parsed as the fund id. A key such as "1" gives 1, while a
			// non-numeric key throws FormatException partway through the refill.
			serverData.fundId = int.Parse(item.Key);
			serverData.buyState = System.Convert.ToInt32(itemDic["buyFlag"]);
			serverData.day = System.Convert.ToInt32(itemDic["day"]);
			List<object> recList = itemDic["recLt"] as List<object>;
			for (int i = 0; i < recList.Count; i++) {
				// Calling Add here needs hasReceieveList to already exist on a freshly constructed
				// XHServerFundData. The "recLt" values are copied in order.
				serverData.hasReceieveList.Add(System.Convert.ToInt32(recList[i]));
			}
			XHActivityDataManager.Instance.fundDataList.Add(serverData);
		}
	}
	
	
	//开始 结束时间 : {"start":"2014-05-30 15:15:10", "end":"2014-05-30 15:15:10"}
	static void ActivityTime(string start, string end){
		// Only the first piece of each string, split on a space, is kept, which is the date part
		// ahead of the time of day. That piece is handed to YearDesc with '-' as its separator.
		string[] time = XHPublicFunction.GetStrArray(start, ' ');
		XHActivityDataManager.Instance._startTime = XHPublicTimeFunction.YearDesc(time[0], '-');
		time = XHPublicFunction.GetStrArray(end, ' ');
		XHActivityDataManager.Instance._endTime = XHPublicTimeFunction.YearDesc(time[0], '-');
	}
	
	//开启界面 {"sycs": 27, "zdcs": 3, "gmjg": 20,}//secs剩余可胜利次数 zdcs:通关的最大层数 gmjg: 重置消耗
	static public void PareTrialTowerOpen(string mesg){
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		XHTrialTowerDataManager.Instance._resetHaveNum = System.Convert.ToInt32(data["sycs"]);
		// The stored value is one more than "zdcs". For example, a server "zdcs" of 5 is stored as
		// 6.
		XHTrialTowerDataManager.Instance._hasTowerNum = System.Convert.ToInt32(data["zdcs"]) + 1;
		XHTrialTowerDataManager.Instance._buyResetPrice = System.Convert.ToInt32(data["gmjg"]);
	}
	
	//重置 //剩余可重置 次数{"sycs": 27}
	static public void PareTrialTowerReset(string mesg){
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		// Only the remaining-count field changes. The other trial-tower values from the open
		// message stay as they were.
		XHTrialTowerDataManager.Instance._resetHaveNum = System.Convert.ToInt32(data["sycs"]);
	}
	//{"em": {"name": 30, "lv": 30, "hdicon": 30},  "cs": 1,  "bx": 0,  "zdcs": 0,  "sycz": 0 }
	static public void PareQianLiZou(string mesg, bool isReceieve){
		Dictionary<string, object> data = Json.Deserialize(mesg) as Dictionary<string, object>;
		// When isReceieve is false, the progress fields are read first, so "zdcs", "bx", "sycz",
		// "cs" and "diff" must all be present. When it is true, only "em" is read.
		if (!isReceieve) {
			XHQianLiZouDataManager._hasMaxLayer = System.Convert.ToInt32(data["zdcs"]);
			XHQianLiZouDataManager._hasReceieveBox = System.Convert.ToInt32(data["bx"]);
			XHQianLiZouDataManager._hasResetNum = System.Convert.ToInt32(data["sycz"]);
			XHQianLiZouDataManager._qianLiData.hasLayer = System.Convert.ToInt32(data["cs"]);
			XHQianLiZouDataManager._qianLiData.checkDiff = System.Convert.ToInt32(data["diff"]);
            // A "diff" of 0 is stored as 1, while any other value is kept as it is. For example, 0
            // becomes 1 and 3 stays 3.
            if (XHQianLiZouDataManager._qianLiData.checkDiff == 0)
            {
                XHQianLiZouDataManager._qianLiData.checkDiff = 1;
            }
			// The untouched message string is passed on after checkDiff has been set. This happens
			// only on the non-receive path.
			Singleton<TcpRidingHero>.instance.ExplainData(mesg);
		}
		
		// "em" is read on both paths, so every message handled here must contain it with "name",
		// "lv" and "hdicon".
		Dictionary<string, object> dataEm = data["em"] as Dictionary<string, object>;
		XHQianLiZouDataManager._qianLiData.aiName = System.Convert.ToString(dataEm["name"]);
		XHQianLiZouDataManager._qianLiData.aiLevel = System.Convert.ToInt32(dataEm["lv"]);
		XHQianLiZouDataManager._qianLiData.aiHdIcon = System.Convert.ToInt32(dataEm["hdicon"]);
	}
}
