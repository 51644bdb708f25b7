// Stand-in for the game's server: its data in memory (notices, server list, accounts, roles and their player data).
using System;
using System.Collections.Generic;

namespace GameServer
{
	public sealed partial class State
	{
		public readonly List<Notice> Notices = new List<Notice>
		{
			new Notice { Title = "开服公告", Content = "欢迎来到游戏，新服已开启！", Date = "2015-06-01" },
			new Notice { Title = "维护公告", Content = "1区于每周一上午维护两小时。", Date = "2015-06-08" }
		};

		/// <summary>Every entry points the client at this server (127.0.0.1 and its port); the last one is the client's default pick.</summary>
		public readonly List<ServerEntry> Servers = new List<ServerEntry>
		{
			new ServerEntry { Id = 1, Part = "1区", Name = "桃园结义", Status = 3 },
			new ServerEntry { Id = 2, Part = "2区", Name = "三英战吕布", Status = 2 },
			new ServerEntry { Id = 3, Part = "3区", Name = "草船借箭", Status = 1 }
		};

		public readonly List<Account> Accounts = new List<Account>();
		public readonly List<Role> Roles = new List<Role>();

		// Stamina purchase terms (act_2010/act_2011): buys a role may make a day, diamonds a buy costs, stamina a buy adds.
		public int StaminaBuyLimit = 5;
		public int StaminaBuyCost = 50;
		public int StaminaBuyAmount = 120;

		/// <summary>
		/// How far the game's clock has run ahead of the machine's: the host program sets it, since its
		/// wait runs game time faster than real time, so that the server's countdowns keep to the game's.
		/// </summary>
		public TimeSpan Skew;

		/// <summary>The server's clock.</summary>
		public DateTime Now
		{
			get { return DateTime.UtcNow + Skew; }
		}

		int nextZhId = 1;
		int nextUId = 10001;

		public Account AddAccount(string email, string password, string macAddress)
		{
			Account account = new Account { ZhId = (nextZhId++).ToString(), Email = email, Password = password, MacAddress = macAddress };
			Accounts.Add(account);
			return account;
		}

		/// <summary>A new role with a new player's data.</summary>
		public Role AddRole(Account account, int serverId, string name, int headIcon)
		{
			Role role = new Role { UId = (nextUId++).ToString(), ZhId = account.ZhId, ServerId = serverId, Name = name, HeadIcon = headIcon, OnlineSince = Now };
			Roles.Add(role);
			return role;
		}

		/// <summary>Starts a new session for the account; requests with the older one are refused.</summary>
		public void NewSession(Account account)
		{
			account.Session = Guid.NewGuid().ToString("N");
		}

		public Account FindAccount(string zhId)
		{
			return Accounts.Find(a => a.ZhId == zhId);
		}

		public Account FindAccountByEmail(string email)
		{
			return Accounts.Find(a => a.Email == email);
		}

		public Account FindVisitor(string macAddress)
		{
			return Accounts.Find(a => a.Email == null && a.MacAddress == macAddress);
		}

		public Role FindRole(string uId)
		{
			return Roles.Find(r => r.UId == uId);
		}

		public Role FindRole(string zhId, int serverId)
		{
			return Roles.Find(r => r.ZhId == zhId && r.ServerId == serverId);
		}

		public ServerEntry FindServer(int id)
		{
			return Servers.Find(s => s.Id == id);
		}
	}

	public sealed class Notice
	{
		public string Title;
		public string Content;
		public string Date;
	}

	public sealed class ServerEntry
	{
		public int Id;
		public string Part;
		public string Name;
		/// <summary>1 new, 2 full, 3 maintenance (the client's server list).</summary>
		public int Status;
	}

	/// <summary>An account: registered (email and password) or a visitor (device id, no email).</summary>
	public sealed class Account
	{
		public string ZhId;
		public string Email;
		public string Password;
		public string MacAddress;
		/// <summary>The "ss" of the last login.</summary>
		public string Session;
	}

	/// <summary>A role on one server, with the player data the client reads (TcpPlayerData, TcpPlayerBaseData).</summary>
	public sealed partial class Role
	{
		public string UId;
		public string ZhId;
		public int ServerId;
		public string Name;
		public int HeadIcon;

		// The "b" block (TcpPlayerBaseData).
		public int Level = 1;       // lv
		public int Coins = 1000;    // c (silver)
		/// <summary>d; a fall is a spend, counted (Deed.Spent).</summary>
		public int Diamonds
		{
			get { return diamonds; }
			set
			{
				if (value < diamonds)
				{
					Did(Deed.Spent, diamonds - value);
				}
				diamonds = value;
			}
		}
		int diamonds = 100;
		public int Stamina = 60;    // act
		public int StaminaTimer;    // act_t
		public int BagSpace = 100;  // bgsy (free backpack slots)
		public int Mail;            // mail (1: a reward went to the mail)

		// act_1005 (TcpPlayerData).
		public int Exp;
		public int PkLm;
		public string Tiro = "0";   // guide step; "0" is a new player
		public int LastWave;
		public int VipLevel;
		/// <summary>The ingots paid (vd); a rise is a pay, counted (Deed.Paid).</summary>
		public int VipExp
		{
			get { return vipExp; }
			set
			{
				if (value > vipExp)
				{
					Did(Deed.Paid, value - vipExp);
				}
				vipExp = value;
			}
		}
		int vipExp;
		public int MasterId = 50001;
		public int WingId;
		public int WingColor;
		public int WeaponId = 50001;
		public int WeaponColor = 1;

		/// <summary>Stamina buys made today (act_2011).</summary>
		public int StaminaBought;

		public readonly List<Hero> Heroes = new List<Hero>();
		/// <summary>Items in the backpack: item id (Item table) to count.</summary>
		public readonly Dictionary<int, int> Items = new Dictionary<int, int>();
	}

	/// <summary>A hero a role owns (Hero table id).</summary>
	public sealed partial class Hero
	{
		public int Id;
		public int Level = 1;
		public int Exp;
		public int Star = 1;
		public int Color = 1;
	}
}
