/*
 * Rolls the outcome of one attack in three near-identical classes that differ only in whether hero
 * or master attacks and defends. In each class, the first constructor argument attacks and the
 * second defends. IsHitTarget computes and rolls the hit chance Y; on a hit, it also computes
 * damage Z and the crit bonus W. IsCritical computes and rolls crit chance X and stores HarmValue,
 * so it must follow a successful IsHitTarget on the same instance. Stats are scaled by each unit's
 * heroChangeRatio and adjusted by the attacker's skill strings.
 */
using UnityEngine;

public class TFPKHeroHarmHero
{
	/// <summary>
	/// Attacker: its attack, hit, crit and kill stats, level and skill data drive every formula.
	/// </summary>
	private TFPKHero hero;
	/// <summary>
	/// Defender: only its defence, evade, tenacity, guard and level are read.
	/// </summary>
	private TFPKHero atkHero;

	private float harmValue;
	public float HarmValue { get { return harmValue; } }

	/// <summary>
	/// Results kept between calls: X is the crit chance, Y the hit chance, Z the damage before a
	/// crit, and W the extra fraction added on a crit.
	/// </summary>
	private float X;
	private float Y;
	private float Z;
	private float W;

	public TFPKHeroHarmHero (TFPKHero hero, TFPKHero atkHero)
	{
		this.hero = hero;
		this.atkHero = atkHero;
		// Loads the attacker's heroSkillData, which the Calculate methods parse.
		hero.SetSkillData ();
	}
	/// <summary>
	/// Damage is attack times the skill factor minus defence; when the level gap exceeds 2, the
	/// higher side grows by D per extra level. Example: attacker level 10 against level 6 is a gap
	/// of 4, so attack is multiplied by 1 + 2 * D. The result is raised to at least 1 before the
	/// flat add_attack is added.
	/// </summary>
	private void CalculateMonsterHramValue ()
	{
		float attackParm = this.hero.tcpHeroData.attack * hero.heroChangeRatio.attack_arg;
		string[] skill_attack_arg = this.hero.heroSkillData.skill_attack.Split (':');
		// Skill strings read "base:perLevel"; "1.2:0.1" at skill level 3 gives 1.2 + 2 * 0.1 =
		// 1.4. A string without a colon throws on index 1, and float.Parse throws on text that is
		// not a number.
		float skillArg = float.Parse (skill_attack_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (skill_attack_arg [1]);
		float defenseParam = this.atkHero.tcpHeroData.defense * atkHero.heroChangeRatio.defense_arg;
		if (GetAbsValue (this.hero.tcpHeroData.lv, this.atkHero.tcpHeroData.lv) <= 2) {
			Z = attackParm * skillArg - defenseParam;
		} else if (this.hero.tcpHeroData.lv - this.atkHero.tcpHeroData.lv > 2) {
			Z = attackParm * skillArg * (1 + ((this.hero.tcpHeroData.lv - this.atkHero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.D)) - defenseParam;
		} else if (this.atkHero.tcpHeroData.lv - this.hero.tcpHeroData.lv > 2) {
			Z = attackParm * skillArg - defenseParam * (1 + ((this.atkHero.tcpHeroData.lv - this.hero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.D));
		}
		// With Z as its own upper bound, this only lifts values below 1.0.
		Z = Mathf.Clamp (Z, 1.0f, Z);
		string[] add_attack_arg = this.hero.heroSkillData.add_attack.Split (':');
		float addAttack = float.Parse (add_attack_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (add_attack_arg [1]);
		Z = Z + addAttack;
	}
	/// <summary>
	/// Level gap as a float; a gap of 2 or less selects the even-level formulas.
	/// </summary>
	private float GetAbsValue (int a, int b)
	{
		return Mathf.Abs (a - b);
	}
	/// <summary>
	/// Hit chance is scaled hit over E minus scaled evade over F. It gains G per level past a gap
	/// of 2 when the attacker is higher, and loses H per level when the defender is higher.
	/// </summary>
	private void CalculateHitTarget ()
	{
		// Returning here leaves Y at its last value, which is 0 on a fresh instance.
		if (null == hero || null == atkHero || null == hero.heroSkillData) {
			return;
		}
		float acc = this.hero.tcpHeroData.hit * hero.heroChangeRatio.hit_arg;
		float svd = this.atkHero.tcpHeroData.evade * atkHero.heroChangeRatio.eva_arg;
		string[] add_hit_arg = this.hero.heroSkillData.add_hit.Split (':');
		float addAcc = float.Parse (add_hit_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (add_hit_arg [1]);
		if (GetAbsValue (this.hero.tcpHeroData.lv, this.atkHero.tcpHeroData.lv) <= 2) {
			Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F;
		} else if (this.hero.tcpHeroData.lv - this.atkHero.tcpHeroData.lv > 2) {
			Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F + (this.hero.tcpHeroData.lv - this.atkHero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.G;
		} else if (this.atkHero.tcpHeroData.lv - this.hero.tcpHeroData.lv > 2) {
			Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F - (this.atkHero.tcpHeroData.lv - this.hero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.H;
		}

		// Floors the chance at 0.5 before add_hit, so a negative skill bonus can still bring it
		// below 0.5.
		Y = Mathf.Clamp (Y, 0.5f, Y);
		Y = Y + addAcc;
	}
	private void CalculateCriticalChance ()
	{
		float crit = this.hero.tcpHeroData.crit * hero.heroChangeRatio.crit_arg;
		float ten = this.atkHero.tcpHeroData.tenacity * atkHero.heroChangeRatio.toughness_arg;
		string[] add_crit_arg = this.hero.heroSkillData.add_crit.Split (':');
		float addCrit = float.Parse (add_crit_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (add_crit_arg [1]);
		X = crit / TFGameManager.instance.baseData.I - ten / TFGameManager.instance.baseData.J;
		// Min and value are both X, so this only caps X at 0.5 before add_crit.
		X = Mathf.Clamp (X, X, 0.5f);
		X = X + addCrit;

	}

	/// <summary>
	/// W is scaled kill over K minus scaled guard over L, floored at 0, plus add_kill. IsCritical
	/// uses it as the extra fraction on a crit, so W 0.3 turns Z 100 into 130.
	/// </summary>
	private void CalculateOneKill ()
	{
		float kill = this.hero.tcpHeroData.kill * hero.heroChangeRatio.kill_arg;
		float guard = this.atkHero.tcpHeroData.guard * atkHero.heroChangeRatio.guard_arg;
		string[] add_kill_arg = this.hero.heroSkillData.add_kill.Split (':');
		float addKill = float.Parse (add_kill_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (add_kill_arg [1]);
		W = kill / TFGameManager.instance.baseData.K - guard / TFGameManager.instance.baseData.L;
		W = Mathf.Clamp (W, 0.0f, W);
		W = W + addKill;
	}

	/// <summary>
	/// Z and W are recomputed only on a hit, so after a miss they keep older values.
	/// </summary>
	public bool IsHitTarget ()
	{
		CalculateHitTarget ();
		if (TFGlobal.IsInRandomProbability (Y)) {
			CalculateMonsterHramValue ();
			CalculateOneKill ();
			return true;
		} else {
			
			return false;
		}
	}
	
	/// <summary>
	/// Call only after IsHitTarget has returned true, since HarmValue is built from the Z and W
	/// that call left.
	/// </summary>
	public bool IsCritical ()
	{
		CalculateCriticalChance ();
		if (TFGlobal.IsInRandomProbability (X)) {
			
			harmValue = Z * (1f + W);
			return true;
		} else {
			harmValue = Z;
			return false;
		}
	}

}


/// <summary>
/// Same formulas with a master as defender, read through the same tcpHeroData and heroChangeRatio
/// fields.
/// </summary>
public class TFPKHeroHarmMaster
{
	private TFPKHero hero;
	private TFPKMaster atkMaster;

	private float harmValue;
	public float HarmValue { get { return harmValue; } }

	private float X;
	private float Y;
	private float Z;
	private float W;

	public TFPKHeroHarmMaster (TFPKHero hero, TFPKMaster atkMaster)
	{
		this.hero = hero;
		this.atkMaster = atkMaster;
		hero.SetSkillData ();
	}

	private void CalculateMonsterHramValue ()
	{
		float attackParm = this.hero.tcpHeroData.attack * hero.heroChangeRatio.attack_arg;
		string[] skill_attack_arg = this.hero.heroSkillData.skill_attack.Split (':');
		float skillArg = float.Parse (skill_attack_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (skill_attack_arg [1]);
		float defenseParam = this.atkMaster.tcpHeroData.defense * atkMaster.heroChangeRatio.defense_arg;
		if (GetAbsValue (this.hero.tcpHeroData.lv, this.atkMaster.tcpHeroData.lv) <= 2) {
            Z = attackParm * skillArg - defenseParam;
		} else if (this.hero.tcpHeroData.lv - this.atkMaster.tcpHeroData.lv > 2) {
            Z = attackParm * skillArg * (1 + ((this.hero.tcpHeroData.lv - this.atkMaster.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.D)) - defenseParam;
		} else if (this.atkMaster.tcpHeroData.lv - this.hero.tcpHeroData.lv > 2) {
            Z = attackParm * skillArg - defenseParam * (1 + ((this.atkMaster.tcpHeroData.lv - this.hero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.D));
		}
		Z = Mathf.Clamp (Z, 1.0f, Z);
		string[] add_attack_arg = this.hero.heroSkillData.add_attack.Split (':');
		float addAttack = float.Parse (add_attack_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (add_attack_arg [1]);
		Z = Z + addAttack;
	}
	private float GetAbsValue (int a, int b)
	{
		return Mathf.Abs (a - b);
	}
	private void CalculateHitTarget ()
	{
		if (null == hero || null == atkMaster || null == hero.heroSkillData) {
			return;
		}
		float acc = this.hero.tcpHeroData.hit * hero.heroChangeRatio.hit_arg;
        float svd = this.atkMaster.tcpHeroData.evade * atkMaster.heroChangeRatio.eva_arg;
		string[] add_hit_arg = this.hero.heroSkillData.add_hit.Split (':');
		float addAcc = float.Parse (add_hit_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (add_hit_arg [1]);
		if (GetAbsValue (this.hero.tcpHeroData.lv, this.atkMaster.tcpHeroData.lv) <= 2) {
            Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F;
		} else if (this.hero.tcpHeroData.lv - this.atkMaster.tcpHeroData.lv > 2) {
            Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F + (this.hero.tcpHeroData.lv - this.atkMaster.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.G;
		} else if (this.atkMaster.tcpHeroData.lv - this.hero.tcpHeroData.lv > 2) {
            Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F - (this.atkMaster.tcpHeroData.lv - this.hero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.H;
		}

		Y = Mathf.Clamp (Y, 0.5f, Y);
		Y = Y + addAcc;
	}
	private void CalculateCriticalChance ()
	{
		float crit = this.hero.tcpHeroData.crit * hero.heroChangeRatio.crit_arg;
        float ten = this.atkMaster.tcpHeroData.tenacity * atkMaster.heroChangeRatio.toughness_arg;
		string[] add_crit_arg = this.hero.heroSkillData.add_crit.Split (':');
		float addCrit = float.Parse (add_crit_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (add_crit_arg [1]);
        X = crit / TFGameManager.instance.baseData.I - ten / TFGameManager.instance.baseData.J;
		X = Mathf.Clamp (X, X, 0.5f);
		X = X + addCrit;

	}

	private void CalculateOneKill ()
	{
		float kill = this.hero.tcpHeroData.kill * hero.heroChangeRatio.kill_arg;
        float guard = this.atkMaster.tcpHeroData.guard * atkMaster.heroChangeRatio.guard_arg;
		string[] add_kill_arg = this.hero.heroSkillData.add_kill.Split (':');
		float addKill = float.Parse (add_kill_arg [0]) + (hero.CurrentSkillLevel - 1) * float.Parse (add_kill_arg [1]);
        W = kill / TFGameManager.instance.baseData.K - guard / TFGameManager.instance.baseData.L;
		W = Mathf.Clamp (W, 0.0f, W);
		W = W + addKill;
	}

	public bool IsHitTarget ()
	{
		CalculateHitTarget ();
		if (TFGlobal.IsInRandomProbability (Y)) {
			CalculateMonsterHramValue ();
			CalculateOneKill ();
			return true;
		} else {
			
			return false;
		}
	}
	
	/// <summary>
	/// Same order rule: HarmValue depends on Z and W from a preceding successful IsHitTarget.
	/// </summary>
	public bool IsCritical ()
	{
		CalculateCriticalChance ();
		if (TFGlobal.IsInRandomProbability (X)) {
			
			harmValue = Z * (1f + W);
			return true;
		} else {
			harmValue = Z;
			return false;
		}
	}
}

/// <summary>
/// A master attacks here, so its skill data, skill level and level drive the formulas, and a hero
/// defends.
/// </summary>
public class TFPKMasterHarmHero
{
    private TFPKMaster hero;
    private TFPKHero atkHero;

    private float harmValue;
    public float HarmValue { get { return harmValue; } }

    private float X;
    private float Y;
    private float Z;
    private float W;

    public TFPKMasterHarmHero(TFPKMaster hero, TFPKHero atkHero)
    {
        this.hero = hero;
        this.atkHero = atkHero;
        // Skill data is loaded on the master, the attacker in this class.
        hero.SetSkillData();
    }
    private void CalculateMonsterHramValue()
    {
        float attackParm = this.hero.tcpHeroData.attack * hero.heroChangeRatio.attack_arg;
        string[] skill_attack_arg = this.hero.heroSkillData.skill_attack.Split(':');
        float skillArg = float.Parse(skill_attack_arg[0]) + (hero.CurrentSkillLevel - 1) * float.Parse(skill_attack_arg[1]);
        float defenseParam = this.atkHero.tcpHeroData.defense * atkHero.heroChangeRatio.defense_arg;
        if (GetAbsValue(this.hero.tcpHeroData.lv, this.atkHero.tcpHeroData.lv) <= 2)
        {
            Z = attackParm * skillArg - defenseParam;
        }
        else if (this.hero.tcpHeroData.lv - this.atkHero.tcpHeroData.lv > 2)
        {
            Z = attackParm * skillArg * (1 + ((this.hero.tcpHeroData.lv - this.atkHero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.D)) - defenseParam;
        }
        else if (this.atkHero.tcpHeroData.lv - this.hero.tcpHeroData.lv > 2)
        {
            Z = attackParm * skillArg - defenseParam * (1 + ((this.atkHero.tcpHeroData.lv - this.hero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.D));
        }
        Z = Mathf.Clamp(Z, 1.0f, Z);
        // add_attack comes from the master's skill data and grows with the master's skill level.
        string[] add_attack_arg = this.hero.heroSkillData.add_attack.Split(':');
        float addAttack = float.Parse(add_attack_arg[0]) + (hero.CurrentSkillLevel - 1) * float.Parse(add_attack_arg[1]);
        Z = Z + addAttack;
    }
    private float GetAbsValue(int a, int b)
    {
        return Mathf.Abs(a - b);
    }
    private void CalculateHitTarget()
    {
        if (null == hero || null == atkHero || null == hero.heroSkillData)
        {
            return;
        }
        float acc = this.hero.tcpHeroData.hit * hero.heroChangeRatio.hit_arg;
        float svd = this.atkHero.tcpHeroData.evade * atkHero.heroChangeRatio.eva_arg;
        string[] add_hit_arg = this.hero.heroSkillData.add_hit.Split(':');
        float addAcc = float.Parse(add_hit_arg[0]) + (hero.CurrentSkillLevel - 1) * float.Parse(add_hit_arg[1]);
        if (GetAbsValue(this.hero.tcpHeroData.lv, this.atkHero.tcpHeroData.lv) <= 2)
        {
            Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F;
        }
        else if (this.hero.tcpHeroData.lv - this.atkHero.tcpHeroData.lv > 2)
        {
            Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F + (this.hero.tcpHeroData.lv - this.atkHero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.G;
        }
        else if (this.atkHero.tcpHeroData.lv - this.hero.tcpHeroData.lv > 2)
        {
            Y = acc / TFGameManager.instance.baseData.E - svd / TFGameManager.instance.baseData.F - (this.atkHero.tcpHeroData.lv - this.hero.tcpHeroData.lv - 2) * TFGameManager.instance.baseData.H;
        }

        Y = Mathf.Clamp(Y, 0.5f, Y);
        Y = Y + addAcc;
    }
    private void CalculateCriticalChance()
    {
        float crit = this.hero.tcpHeroData.crit * hero.heroChangeRatio.crit_arg;
        float ten = this.atkHero.tcpHeroData.tenacity * atkHero.heroChangeRatio.toughness_arg;
        string[] add_crit_arg = this.hero.heroSkillData.add_crit.Split(':');
        float addCrit = float.Parse(add_crit_arg[0]) + (hero.CurrentSkillLevel - 1) * float.Parse(add_crit_arg[1]);
        X = crit / TFGameManager.instance.baseData.I - ten / TFGameManager.instance.baseData.J;
        // Caps crit chance at 0.5 before add_crit, as in the other classes.
        X = Mathf.Clamp(X, X, 0.5f);
        X = X + addCrit;

    }

    private void CalculateOneKill()
    {
        float kill = this.hero.tcpHeroData.kill * hero.heroChangeRatio.kill_arg;
        float guard = this.atkHero.tcpHeroData.guard * atkHero.heroChangeRatio.guard_arg;
        string[] add_kill_arg = this.hero.heroSkillData.add_kill.Split(':');
        float addKill = float.Parse(add_kill_arg[0]) + (hero.CurrentSkillLevel - 1) * float.Parse(add_kill_arg[1]);
        W = kill / TFGameManager.instance.baseData.K - guard / TFGameManager.instance.baseData.L;
        W = Mathf.Clamp(W, 0.0f, W);
        W = W + addKill;
    }

    public bool IsHitTarget()
    {
        CalculateHitTarget();
        if (TFGlobal.IsInRandomProbability(Y))
        {
            CalculateMonsterHramValue();
            CalculateOneKill();
            return true;
        }
        else
        {

            return false;
        }
    }

    public bool IsCritical()
    {
        CalculateCriticalChance();
        if (TFGlobal.IsInRandomProbability(X))
        {

            // On a crit, Z 200 with W 0.25 gives 250; otherwise HarmValue is Z itself.
            harmValue = Z * (1f + W);
            return true;
        }
        else
        {
            harmValue = Z;
            return false;
        }
    }

}
