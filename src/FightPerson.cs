/*
 * Base component for one fighter in an automatic battle. Init runs from OnEnable: it copies stats
 * from Ability and starts the UseAttack coroutine. Every one to three seconds that coroutine picks
 * a target through the subclass's ChoseTarget, rolls the attacker's Hit against the target's
 * Blocking, and hands the turn to HumUseMagic. HumUseMagic casts self buffs and debuffs, then
 * picks a random attack skill or a plain hit, routing damage through AttackTarget, GetAttackPower,
 * GetHitStruckDamage or GetMagStruckDamage, and CheckMagicShield. Fighters share state by writing
 * flags and counters straight onto each other: poison, slow, blind or paralysis go on the target,
 * and reflect or invulnerability on the caster. After a hero or enemy turn, CheckHumBuffState
 * counts those timers down and UseBloodAndMagicButtom drinks potions, while Update redraws the HP
 * and MP labels, sliders and buff icons on a throttle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Components;
using Components.Entities;
using Components.Enumerations;
using DG.Tweening;

public abstract class FightPerson : MonoBehaviour
{
    [HideInInspector]
	public string Name { get; set; }//名称

    [HideInInspector]
	public Ability Ability { get; set; }//技能

    [HideInInspector]
	public ActorTypeEnums ActorType { get; set; }//类型

    public JobTypeEnums JobType { get; set; }//职业

    /// <summary>
    /// Compared with the literal "monster" in UseAttack, where it picks the shake direction, and
    /// with "hero" in GetAttackPower, where it turns on the luck rolls. Any other value takes the
    /// default branch of each.
    /// </summary>
    [HideInInspector]
    public string Type = string.Empty;

    [HideInInspector]
    public bool hasMagicShieldOn = false;

    [HideInInspector]
    public bool hasCallOn = false;

    [HideInInspector]
    public bool usedMagicShield = false;

    [HideInInspector]
    public bool hasPoisonDebuff = false;

    [HideInInspector]
    public bool hasFireDebuff = false;

    [HideInInspector]
    public bool hasDexterityBuffer = false;

    [HideInInspector]
    public bool hasSpeedBuffer = false;

    [HideInInspector]
    public bool hasAcBuffer = false;

    [HideInInspector]
    public bool hasEnergyBuffer = false;

    [HideInInspector]
    public bool hasVitalityBuffer = false;

    [HideInInspector]
    public bool hasDcBuffer = false;

    /// <summary>
    /// Turns of heal-over-time left. A heal cast sets it to 6. While it is above zero,
    /// CheckHumBuffState lowers it by one each turn and adds HellPoint, and the heal skill is not
    /// recast until it reaches zero.
    /// </summary>
    [HideInInspector]
    public int HellCD = 0;

    /// <summary>
    /// HP restored per heal tick: one sixth of the rolled heal, in integer division. A roll of 60
    /// gives 10 per tick, and a roll of 5 gives 0.
    /// </summary>
    public int HellPoint = 0;

    /// <summary>
    /// The caster's own poison cooldown. A poison cast sets it to 6, and CheckHumBuffState lowers
    /// it by one per turn while it is positive, so no new poison is cast until it reaches zero.
    /// </summary>
    [HideInInspector]
    public int PoisonCD = 0;

    /// <summary>
    /// Poison ticks left on this fighter as a target. Each tick lowers it by one and clears
    /// hasPoisonDebuff only once it drops below zero, so a starting value of 6 yields seven ticks
    /// (6, 5, 4, 3, 2, 1, 0).
    /// </summary>
    [HideInInspector]
    public int PoisonDebuffCD = 0;

    [HideInInspector]
    public int FireDebuffCD = 0;

    /// <summary>
    /// Shield countdown, starting at 6. CheckHumBuffState lowers it every turn; once it falls below
    /// zero it is reset to 5 and the shield is switched off. A cast sets 6, the same turn's tick
    /// makes it 5, and the shield goes off on the sixth turn after the cast unless CheckMagicShield
    /// drops it first.
    /// </summary>
    [HideInInspector]
    public int MagicShieldCD = 6;

    /// <summary>
    /// Works in the opposite sense to the other cooldowns: 5 or more means ready. A paralysis cast
    /// sets 4. Each turn lowers it while below 5, and once it passes below zero it becomes 6.
    /// Traced from a cast: 4→3 that turn, then 2, 1, 0, then −1→6, so four following turns are
    /// blocked.
    /// </summary>
    [HideInInspector]
    public int MaBiCD = 5;

    /// <summary>
    /// Hits the invulnerability buff can still absorb. Each absorbed hit lowers it by one, and when
    /// it is no longer positive CheckHumBuffState restores 3 and ends the buff.
    /// </summary>
    [HideInInspector]
    public int WudiCD = 3;

    [HideInInspector]
    public DateTime LastMagicShieldStart;

    /// <summary>
    /// Read only by CallIsOnCD, which treats the call skill as cooling down for ten minutes after
    /// this moment.
    /// </summary>
    [HideInInspector]
    public DateTime LastCallStart;

    [HideInInspector]
    public int speedBufferNum = 0;

    [HideInInspector]
    public int dexterityBufferNum = 0;

    [HideInInspector]
    public int acBufferNum = 0;

    [HideInInspector]
    public int dcBufferNum = 0;

    [HideInInspector]
    public int poisonDebuffNum = 0;

    [HideInInspector]
    public int fireDebuffNum = 0;

    [HideInInspector]
    public int energyBufferNum = 0;

    [HideInInspector]
    public int vitalityBufferNum = 0;

    /// <summary>
    /// Calls the current HP bottle has already healed, from 0 to 4. At 0 a new bottle is taken from
    /// ItemList; at 4 the counter and EatHpBottleItem are cleared, so the next low-HP turn starts a
    /// fresh bottle. AddMpCount does the same for MP.
    /// </summary>
    [HideInInspector]
    public float AddHpCount = 0;

    [HideInInspector]
    public float AddMpCount = 0;

	[HideInInspector]
    public int PerAddNum = 0;

    [HideInInspector]
	public int BottleType;

    /// <summary>
    /// Bottle whose effect is spread over the four healing calls. It stays null when no bottle was
    /// found, and then the counter never advances.
    /// </summary>
    [HideInInspector]
    public HumItems EatHpBottleItem = null;

    [HideInInspector]
    public HumItems EatMpBottleItem = null;

    [HideInInspector]
    public bool hasMabiDebuff = false;

    [HideInInspector]
    public bool hasFanShangBuff = false;

    [HideInInspector]
    public bool hasReduceSpeedBuff = false;

    [HideInInspector]
    public bool hasReduceBlockBuff = false;

    [HideInInspector]
    public bool hasAddBlockBuff = false;

    [HideInInspector]
    public bool hasFenShenBuff = false;

    [HideInInspector]
    public bool hasWudiBuff = false;

    private bool magicShieldIsOnCD = false;

    private bool callIsOnCD = false;

    private bool mabiIsOnCD = false;

    /// <summary>
    /// Skill whose MagicInfo and Level AttackTarget reads for any non-Normal hit mode. It must be
    /// assigned before AttackTarget is called with a skill mode; HumUseMagic does this when it
    /// picks the shield or the attack skill.
    /// </summary>
    protected internal HumMagic usingMagic = null;


    public bool IsHasCallBeast { get; set; }//召唤神兽

    public bool IsHasSummon { get; set; }//召唤宝宝BB

    public bool IsHasCallMoonSprite { get; set; }//召唤月影精灵

    public bool IsHasCallQilingSprite { get; set; }//召唤齐灵

    public bool IsHasShield { get; set; }//护身

    [HideInInspector]
    public bool IsHasMabi { get; set; }//麻痹术

    [HideInInspector]
    public bool IsHasWudi { get; set; }//无敌

    [HideInInspector]
    public bool IsHasHushen { get; set; }//护身

    public string AttackAnimationTarget { get; set; }//攻击动画

    public string AttackSound { get; set; }//攻击声音

    /// <summary>
    /// True while MagicShieldCD is above zero. With the starting value of 6 it reads true before
    /// any cast, because the countdown runs from the first turn.
    /// </summary>
    [HideInInspector]
    public bool MagicShieldIsOnCD
    {
        get
        {
            if (MagicShieldCD > 0)
            {
                return true;
            }
            return false;
        }
    }

    [HideInInspector]
    public bool HellIsOnCD
    {
        get
        {
            if (HellCD > 0)
            {
                return true;
            }
            return false;
        }
    }

    [HideInInspector]
    public bool PoisonIsOnCD
    {
        get
        {
            if (PoisonCD > 0)
            {
                return true;
            }
            return false;
        }
    }

    [HideInInspector]
    public bool PoisonIsOnDebuffCD
    {
        get
        {
            if (PoisonDebuffCD > 0)
            {
                return true;
            }
            return false;
        }
    }

    [HideInInspector]
    public bool FireIsOnDebuffCD
    {
        get
        {
            if (FireDebuffCD > 0)
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True for ten minutes after LastCallStart. Start backdates that field by twelve minutes, so
    /// it reads false from the first frame.
    /// </summary>
    [HideInInspector]
    public bool CallIsOnCD
    {
        get
        {
            if ((DateTime.Now - LastCallStart).TotalMinutes >= 10)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Below 5 means cooling down. The resting value 5 and the reset value 6 both read as ready,
    /// matching the countdown described on MaBiCD.
    /// </summary>
    [HideInInspector]
    public bool MaBiIsOnCD
    {
        get
        {
            if (MaBiCD < 5)
            {
                return true;
            }
            return false;
        }
    }

    [HideInInspector]
    public bool WudiOnCD
    {
        get
        {
            if (WudiCD > 0)
            {
                return true;
            }
            return false;
        }
    }

    [HideInInspector]
    public List<HumItems> ItemList { get; set; }//道具

    [HideInInspector]
    public List<HumMagic> MagicList { get; set; }//技能

	public Transform ShakeTransform;

	private Vector3 origen;

	public FightPerson Pet { get; set; }//宠物

    [HideInInspector]
    public Magic CurrentMagic { get; set; }//物裸所使用魔法

    public Slider AttackCDSlider;

    public Slider SkillCDSlider;

    public Slider HPSlider;

    public Slider MPSlider;

    public Text charName;

    public Text LifeText;

    public Text MpText;

    public Text nameText;

    private Animator magicAnimator;

    /// <summary>
    /// Extra fighter shown by the clone skill. Init collapses it by setting its Y scale to 0, and a
    /// clone cast activates it and restores scale 1.
    /// </summary>
    public FightPerson PetObj = null;

    /// <summary>
    /// Current target. UseAttack replaces it through ChoseTarget whenever it is null or at 0 HP;
    /// Init and Reset clear it.
    /// </summary>
    public FightPerson thetarget;

    [HideInInspector]
    public float AttackCD;

    [HideInInspector]
    public float SkillCD;

    /// <summary>
    /// Derived in Init from Ability.Speed. UseAttack clamps it to 0.2..0.6 and waits five times
    /// this value in seconds, so turns come every 1 to 3 seconds.
    /// </summary>
    [HideInInspector]
    public float AttackCDMax;

    [HideInInspector]
    public float SkillCDMax;

    [HideInInspector]
    public int Attack;

    [HideInInspector]
    public float HitOdds;

    [HideInInspector]
    public float CritOdds;

    [HideInInspector]
    public float CritRate;

    /// <summary>
    /// The setter clamps to the range 0..MaxHP. With MaxHP 500, HP = 620 stores 500 and HP = −30
    /// stores 0. MaxHP must therefore be assigned first; while it is still 0, any assignment stores
    /// 0.
    /// </summary>
    [HideInInspector]
    public int HP
    {
        get
        {
            return hp;
        }
        set
        {
            if (value >= MaxHP)
            {
                value = MaxHP;
            }
            if (value < 0)
            {
                value = 0;
            }
            hp = value;
        }
    }

    public int MaxHP;

    [HideInInspector]
    private int hp;

    /// <summary>
    /// Clamped to 0..MaxMP by the same rule as HP, so MaxMP has to be set before MP.
    /// </summary>
    [HideInInspector]
    public int MP
    {
        get
        {
            return mp;
        }
        set
        {
            if (value >= MaxMP)
            {
                value = MaxMP;
            }
            if (value < 0)
            {
                value = 0;
            }
            mp = value;
        }
    }

    [HideInInspector]
    public int MaxMP;

    private int mp;

    /// <summary>
    /// Read only by GetAttackPower, and only when Type is "hero". Positive luck raises the chance
    /// of a full-power hit, negative luck the chance of losing the random bonus, and magnitudes
    /// beyond 10 act as 10.
    /// </summary>
    [HideInInspector]
    public int dBodyLuck { get; set; } // 武运

    private int m_nHitPlus;

    private int m_nHitDouble;

    /// <summary>
    /// Image slots filled in BuffList order by ShowBuffState. Buffs beyond the slot count get no
    /// icon, and slots beyond the list length are left as they were.
    /// </summary>
    public List<UnityEngine.UI.Image> BuffIcons;

    /// <summary>
    /// Holds at most one entry per buff Id, because AddNormalBuff refreshes a matching entry
    /// instead of adding. Expired entries stay in the list and only their icon is hidden. A new
    /// list is made in Awake, Init and Reset.
    /// </summary>
    public List<Buff> BuffList { get; set; }

    private GameObject lblFightMessage;

    public GameObject headIcon;

    protected  Sprite headTexture1;
    protected Sprite headTexture2;
    protected Sprite headTexture3;
    protected Sprite headTexture4;
    protected Sprite headTexture5;
    protected Sprite headTexture6;
    protected Sprite headTexture7;
    protected Sprite headTexture8;
    protected Sprite headTexture9;

    private string damageString = string.Empty;

    [HideInInspector]
    public bool IsPetrifaction = false;

    /// <summary>
    /// Changes the armor rules in both damage functions and exempts the fighter from
    /// ReducedDamageRate. Monster attackers are the ones hit by slow and blind, and monsters skip
    /// the player-inventory lookup in UseBloodAndMagicButtom.
    /// </summary>
    public bool isMonster = false;

	public bool isDead = false;

    public bool isInGuild = false;

    /// <summary>
    /// Divides Attack in Init, and every final damage in AttackTarget, by 10 with integer division.
    /// </summary>
    public bool isInJJC = false;

	//循环发送坐标间隔毫秒
    private int NextSendTickCount = System.Environment.TickCount;

    /// <summary>
    /// Minimum milliseconds between HUD refreshes in Update while the fight runs, measured against
    /// Environment.TickCount.
    /// </summary>
    public int SendIntervalMs = 100;

	private FightModule module;

    /// <summary>
    /// Found once with GetComponentInParent and cached. If no FightModule is among the parents it
    /// stays null and the lookup repeats on each access.
    /// </summary>
    [HideInInspector]
    public FightModule Module
    {
        get
        {
            if (module == null)
            {
                module = GetComponentInParent<FightModule>();
            }
            return module;
        }
    }

    private bool startAttack = false;

    private float tempValue = 0;

    /// <summary>
    /// Seconds UseAttack waits between turns: five times AttackCDMax after clamping, so always 1 to
    /// 3.
    /// </summary>
    private float erverDeltaTime = 1f;

    protected FightPerson()
    {
    }

	/// <summary>
	/// Unity runs Awake before OnEnable, so BuffList exists before Init. ShakeTransform must be
	/// assigned in the scene, because its local position is read here.
	/// </summary>
	private void Awake(){
		origen = ShakeTransform.transform.localPosition;
		BuffList = new List<Buff>();
	}

    // Use this for initialization
    void Start()
    {
        // Both timestamps are set further back than any window that reads them, so LastCallStart,
        // twelve minutes ago, passes the ten-minute test in CallIsOnCD at once.
        LastMagicShieldStart = DateTime.Now.AddSeconds(-12);
        LastCallStart = DateTime.Now.AddMinutes(-12);
	
    }

    /// <summary>
    /// Short form for labels. Below 10000 the number is printed as is. Below ten million, 123456
    /// becomes 12 plus "." plus 3, giving "12.3万". From ten million up, 25000000 becomes "2.5千万".
    /// Only one decimal digit is kept and it is truncated, not rounded.
    /// </summary>
    string SortNum(int num)
    {
        if (num < 10000)
            return num + "";
        if (num < 10000000)
            return num / 10000 + "." + num % 10000 / 1000 + "万";
        return num / 10000000 + "." + num % 10000000/ 1000000 + "千万";
    }

    // Update is called once per frame
    public void Update()
    {
		// The unchecked subtraction keeps the comparison right when Environment.TickCount wraps
		// past int.MaxValue. NextSendTickCount advances only at the end of the block. As a result,
		// nothing runs while Ability is null, and while the module is stopped or the fighter is
		// dead the refresh repeats every frame instead of every SendIntervalMs.
		if (unchecked(System.Environment.TickCount - NextSendTickCount) > 0)
		{
            if (Ability == null)
			    return;

            ShowBuffState();

            if (Ability != null)
            {
                if (LifeText != null)
                {
                    LifeText.text = SortNum(HP) + "/" + SortNum(MaxHP);
                    // The slider runs 0 to 100: HP 250 of MaxHP 1000 gives 25. The guard skips the
                    // update when the ability's maximum is zero.
                    if (Ability.MaxHp > 0)
                        HPSlider.value = 100f * ((float)HP / (float)MaxHP);
                }

                if (MpText != null)
                {
                    // The MP label and slider use Ability.MaxMp as the maximum, not the MaxMP
                    // field; MP 30 of 120 shows "30/120" and a slider value of 25.
                    MpText.text = SortNum(MP) + "/" + SortNum(Ability.MaxMp);
					if (Ability.MaxMp > 0)
					    MPSlider.value = 100f * ((float)MP / (float)Ability.MaxMp);
                }
            }

		    if (!Module.running)
		        return;
		    if (isDead)
		        return;

		    NextSendTickCount = Environment.TickCount + SendIntervalMs;
		}
    }

    /// <summary>
    /// Called by UseAttack whenever there is no living target. Returning null ends the turn loop.
    /// </summary>
    public abstract FightPerson ChoseTarget();

	/// <summary>
	/// Re-enabling the object runs Init again. When Ability is set, this refills HP and MP, clears
	/// all buff flags and restarts the fight loop.
	/// </summary>
	public void OnEnable() {
        this.Init();
    }

    public void Init()
    {
        // The nine avatar sprites are reloaded from Resources on every Init, before the Ability
        // check, so they load even for a fighter without stats.
        headTexture1 = Resources.Load<Sprite>("UI/avatar_1_1_0");
        headTexture2 = Resources.Load<Sprite>("UI/avatar_2_1_0");
        headTexture3 = Resources.Load<Sprite>("UI/avatar_3_1_0");
        headTexture4 = Resources.Load<Sprite>("UI/avatar_4_1_0");
        headTexture5 = Resources.Load<Sprite>("UI/avatar_5_1_0");
        headTexture6 = Resources.Load<Sprite>("UI/avatar_6_1_0");
        headTexture7 = Resources.Load<Sprite>("UI/avatar_7_1_0");
        headTexture8 = Resources.Load<Sprite>("UI/avatar_8_1_0");
        headTexture9 = Resources.Load<Sprite>("UI/avatar_9_1_0"); 
      
        // Without an Ability, no stats are copied and no coroutine starts, so the fighter stays
        // idle until Init runs again with Ability set.
        if (Ability != null)
        {
            thetarget = null;
            AttackCD = 0f;
            // At Speed 100 this gives −0.3 + 0.5 = 0.2, a 1-second turn. Speed 60 gives 0.4, or 2
            // seconds. Speed 0 gives 0.7, which UseAttack clamps to 0.6 (3 seconds). Speeds above
            // 100 fall below 0.2 and are raised back to it.
            AttackCDMax = -0.3f + (200f - Ability.Speed) / 200f;
            SkillCD = SkillCDMax= -0.3f + (200f - Ability.Speed) / 200f;
            Attack = Ability.DC;
            HitOdds = Ability.Hit;
            MaxHP = Ability.MaxHp;
            // Assigned after MaxHP so the setter clamps against the new maximum; in the other
            // order HP would be capped by the previous MaxHP. MP follows the same order below.
            HP = Ability.MaxHp;

		// In the arena, DC 250 gives Attack 25 through integer division.
		if (isInJJC)
		  Attack = Ability.DC / 10;

            MaxMP = Ability.MaxMp;
            MP = Ability.MaxMp;

            hasCallOn = false;
            AddHpCount = 0;
            AddMpCount = 0;

            BuffList = new List<Buff>();

            hasMagicShieldOn = false;
            hasPoisonDebuff = false;
            hasFireDebuff = false;
            hasCallOn = false;
            hasAcBuffer = false;
            hasDcBuffer = false;
            hasDexterityBuffer = false;
            hasEnergyBuffer = false;
            hasSpeedBuffer = false;
            hasVitalityBuffer = false;
            hasReduceBlockBuff = false;
            hasReduceSpeedBuff = false;
            hasFenShenBuff = false;
            hasWudiBuff = false;
            


            // Y scale 0 keeps the clone invisible until the clone skill restores scale 1.
            if (PetObj != null)
            {
                PetObj.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
            }

            Debug.Log("启动战斗");

            // Stopping every coroutine on this component first keeps a single UseAttack loop when
            // Init runs repeatedly. It also stops any other coroutine this component had started.
            StopAllCoroutines();
            StartCoroutine(UseAttack());
        }
    }

    /// <summary>
    /// Zeroes the combat values and swaps in an empty Ability. A running UseAttack loop ends on its
    /// next turn because HP is now 0. Unity also calls a method named Reset in the editor when the
    /// component is added or reset.
    /// </summary>
    public void Reset()
    {
        thetarget = null;
        Attack = 0;
        HitOdds = 0;
        MaxHP = 0;
        HP = 0;
        MaxMP = 0;
        MP = 0;
        Ability = new Ability();
        BuffList = new List<Buff>();
        if (nameText != null)
            nameText.text = string.Empty;
    }

    #region 技能系统/战斗消息系统

    /// <summary>
    /// Shows a floating text on the given fighter's FightFloting child and does nothing when the
    /// fighter or the component is missing. ShowAddFloatText below always uses this object's own
    /// floater, whichever fighter HumUseMagic was passed as the attacker.
    /// </summary>
    private void ShowSubFloatText(FightPerson target, string message)
    {
        if (target == null)
        {
            return;
        }

        var floatTarget = target.gameObject.GetComponentInChildren<FightFloting>();
        if (floatTarget != null)
        {
            floatTarget.EmitSub(message);
        }
    }

    private void ShowAddFloatText(string message)
    {
        var floatTarget = gameObject.GetComponentInChildren<FightFloting>();
        if (floatTarget != null)
        {
            floatTarget.EmitAdd(message);
        }
    }

    /// <summary>
    /// Fires the trigger named by magic.Animation on the first Animator found in the target or its
    /// children. A missing Animator or magic skips it.
    /// </summary>
    private void ShowMagicAnimation(FightPerson target, Magic magic)
    {
        var magicAnimator = target.GetComponentInChildren<Animator>();
        if (magicAnimator != null && magic != null)
        {
            magicAnimator.SetTrigger(magic.Animation);
        }
    }

    /// <summary>
    /// Loads the clip from Resources at "Sound/" plus the skill ID each time it plays, and only
    /// while GameSettings.soundOn is set.
    /// </summary>
    private void ShowMagicSound(int magicId)
    {
        if (GameSettings.soundOn)
        {
            var player = GetComponent<AudioSource>();
            if (player != null)
            {
                player.clip = Resources.Load("Sound/" + magicId, typeof(AudioClip)) as AudioClip;
                player.Play();
            }
        }
    }

    private void ShowNormalAttackSound()
    {
        if (GameSettings.soundOn)
        {
            var player = GetComponent<AudioSource>();
            if (player != null)
            {
                player.clip = Resources.Load("Sound/zhanshi_weapon", typeof(AudioClip)) as AudioClip;
                player.Play();
            }
        }
    }

    private void ShowUseBottleSound()
    {
        if (GameSettings.soundOn)
        {
            var player = GetComponent<AudioSource>();
            if (player != null)
            {
                player.clip = Resources.Load("Sound/useBottle", typeof(AudioClip)) as AudioClip;
                player.Play();
            }
        }
    }


    #endregion

    #region 用户自动开始战斗

    public IEnumerator UseAttack()
    {
	    while (true)
	    {
            // These two checks keep the wait between 1 and 3 seconds: 5 × 0.1 = 0.5 is raised to
            // 0.2 (1 second), and 5 × 0.7 = 3.5 is lowered to 0.6 (3 seconds).
            if ((AttackCDMax * 5) < 1)
            {
                AttackCDMax = 0.2f;
            }

            if ((AttackCDMax * 5) > 3)
            {
                AttackCDMax = 0.6f;
            }

	        erverDeltaTime = AttackCDMax * 5;

	        yield return new WaitForSeconds(erverDeltaTime);

	        // Each break ends the coroutine for good; only another Init restarts it. The checks
	        // run after the wait, so a fighter that died during the wait takes no further turn.
	        if (Ability == null)
	            break;
	        if (!Module.running)
		          break;
	        if (isDead)
		          break;
	        if (HP <= 0)
		          break;
	        // A missing or dead target is replaced once. If ChoseTarget finds nobody, or returns a
	        // target already at 0 HP, the loop ends.
	        if (thetarget == null || thetarget.HP <= 0)
		         thetarget = ChoseTarget();
					 if(thetarget == null)
					    break;
	        if (thetarget.HP <= 0)
		         break;

	       // A paralysed fighter loses this turn, but the loop continues. The flag is cleared
	       // here, so one application costs exactly one turn.
	       if(hasMabiDebuff){
               ShowSubFloatText(this, "被冻结/昏睡!");
               hasMabiDebuff = false;
               continue;
           }

            var blocking = false;
            // Hit chance is Hit / (Hit + target Blocking). With Hit 90 and Blocking 10 this is
            // 0.9, so Next(0, 91) must return 0 for a dodge: 1 in 91. With Hit 0 the range is
            // Next(0, 1), which returns only 0, so every swing is dodged.
            float blockingPrecent = (float)Ability.Hit / (float)(Ability.Hit + thetarget.Ability.Blocking);
            if (GameData.r.Next(0, Convert.ToInt32(blockingPrecent * 100) + 1) == 0)
            {
                blocking = false;
			}else{
                blocking = true;
			}

            if (blocking)
            {
                // Every landed turn is resolved by HumUseMagic with this fighter as attacker. Its
                // text is appended to the label found by name on each turn, and skipped if no such
                // object exists.
                FightMessage message = HumUseMagic(this, thetarget, true);
                lblFightMessage = GameObject.Find("lblFightMessage");
                if (lblFightMessage != null)
                {
                    Text uiLabel = lblFightMessage.GetComponent<Text>();
                    uiLabel.text = uiLabel.text + string.Empty + message.Message;
                }
            }
            else
            {
                ShowSubFloatText(thetarget, "闪避!");
		    }

			// Counts every hero turn that got past the freeze check, whether it landed or was
			// dodged.
			if(ActorType == ActorTypeEnums.Hero)
            {
                GameSettings.TotalFightCount++;
            }

		    // The shake plays whether or not the swing landed. The model moves 20 units right and
		    // back against a "monster" target unless the fight is a guild fight, and 20 units left
		    // against any other target. Each step takes 0.2 seconds.
		    if(thetarget.Type == "monster")
		    {
				  if (!isInGuild)
	                {
							Sequence seq = DOTween.Sequence();
				
				              seq.Append(ShakeTransform.transform.DOLocalMoveX(20, 0.2f, false));
				              seq.Append(ShakeTransform.transform.DOLocalMoveX(0, 0.2f, false));
				              seq.SetLoops(1, LoopType.Yoyo);
			        }
			}else{

				Sequence seq = DOTween.Sequence();

                  seq.Append(ShakeTransform.transform.DOLocalMoveX(-20, 0.2f, false));
                  seq.Append(ShakeTransform.transform.DOLocalMoveX(0, 0.2f, false));
                  seq.SetLoops(1, LoopType.Yoyo);
					  
				}
       }
    }

    #endregion

    #region 计算攻击伤害值

    /// <summary>
    /// 主动攻击产生伤害
    /// </summary>
    /// <param name="attackActor"></param>
    /// <param name="targetActor"></param>
	public FightMessage HumUseMagic(FightPerson attackActor, FightPerson targetActor, bool updateMagicLevel)
	{
        // Resolves one turn. Heroes and enemies run the buff, skill, paralysis, countdown and
        // potion logic; any other actor type makes a plain hit unless frozen. Every type then
        // takes poison and fire ticks. The returned FightMessage carries the log text shown by
        // UseAttack.
        var rbMagicShieldOn = false;
        HumData _data = new HumData();
		FightMessage fightData = new FightMessage();
		
        // ActorType Hero must belong to a FightHero and Enemy to a FightEnemy, because each as
        // cast is followed by a read of HumData; the HumData gains the buff amounts below.
        if (attackActor.ActorType == ActorTypeEnums.Hero || attackActor.ActorType == ActorTypeEnums.Enemy)
        {
            if(attackActor.ActorType == ActorTypeEnums.Hero){

                FightHero currentMan = attackActor as FightHero;
                _data = currentMan.HumData;

            }else if(attackActor.ActorType == ActorTypeEnums.Enemy){

                FightEnemy currentMan = attackActor as FightEnemy;
                _data = currentMan.HumData;
			}

			var rbEnergyBuffer = false;
			var rbHellfire = false;
			var rbSpeedBuffer = false;
			var rbDexterityBuffer = false;
			var rbAcBuffer = false;
			var rbDcBuffer = false;
			var rbPoisonDebuff = false;
			var rbVitalityBuffer = false;
			var rbAcReduce = false;
			var rbFanshang = false;
			var rbSpeedReduce = false;
			var rbBlockReduce = false;
			var rbBlockAdd = false;
			var rbFenshen = false;
			var rbWudi = false;

            // A paralysed hero or enemy does nothing this call except log the freeze. IsHasWudi
            // changes only the wording, not the outcome, and the flag is cleared so the next turn
            // proceeds.
            if (attackActor.hasMabiDebuff)
            {
                if (attackActor.IsHasWudi)
                {
                    ShowAddFloatText("<color=yellow>免于控制效果</color>!");
                    fightData.Message = fightData.Message + "<color=blue>" + attackActor.Name + "</color>" + "<color=yellow>免于控制效果</color>" + ",\n";
			    }else{
                    ShowAddFloatText("受到<color=yellow>冻结效果</color>被冻结攻击一回合!");
                    fightData.Message = fightData.Message + "<color=blue>" + attackActor.Name + "</color>" + "受到<color=yellow>冻结效果</color>被冻结攻击一回合" + ",\n";
			    }
                attackActor.hasMabiDebuff = false;
            }else if (attackActor.MagicList == null || attackActor.MagicList.Count == 0)
            {
                // With no skills learned, the fighter makes a plain hit and the log message is
                // replaced rather than appended. The invulnerability check is not made in this
                // branch.
                fightData.AttackDemage = attackActor.AttackTarget(targetActor, AttackTypeEnums.Normal);
                fightData.SkillName = "<color=yellow>物理攻击</color>";
                attackActor.hasCallOn = false;
                var temp = targetActor;
                targetActor.HP -= fightData.AttackDemage;
                fightData.Message = string.Empty + fightData.SkillName + "-<color=red>" + fightData.AttackDemage + "</color>！";
                ShowSubFloatText(targetActor, fightData.Message);
                fightData.Message = "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了" + fightData.SkillName + ",造成了<color=red>" + fightData.AttackDemage + "</color>点伤害！" + "\n";
                ShowNormalAttackSound();

            }else{

                var rbMagicShield = false;
                HumMagic manMagicShield      = null;   //魔法盾
                HumMagic manMagicSpeed       = null;   //攻速
                HumMagic manMagicHeal        = null;   //回血术
                HumMagic manMagicDexterity   = null;   //敏捷
                HumMagic manMagicAc          = null;   //防御
                HumMagic manMagicPoison      = null;   //施毒术
                HumMagic manMagicMabi        = null;   //麻痹术
                HumMagic manMagicDc          = null;   //物理攻击
                HumMagic manMagicEnergy      = null;   //法术攻击
                HumMagic manMagicVitality    = null;   //体力
                HumMagic manMagicAcReduce    = null;   //降防
                HumMagic manMagicFanshang    = null;   //反伤
                HumMagic manMagicSpeedReduce = null;   //减速术
                HumMagic manMagicBlockReduce = null;   //致盲术
                HumMagic manMagicBlockAdd    = null;   //魔御术
                HumMagic manMagicFenshen     = null;   //分身术
                HumMagic manMagicWudi        = null;   //无敌术

  	            // One pass maps skill IDs to roles, and one ID can fill several: 73 is speed and
  	            // DC, 45 dexterity and AC, 92 DC and armor reduction, 96 reflect and slow, 98 DC
  	            // and energy, 89 paralysis and slow. When two learned skills share a role, the
  	            // later one in the list wins.
  	            if (attackActor.MagicList != null && attackActor.MagicList.Count > 0)
       	        {
						 for(int i = 0; i < attackActor.MagicList.Count; i++)
					    {

					    	  HumMagic mag = attackActor.MagicList[i];

                  if (mag.MagicID == 16)
                  {
                      rbMagicShield = true;
                      manMagicShield = mag;
                  }
      
                  if (mag.MagicID == 21 || mag.MagicID== 45)
                  {
                      rbDexterityBuffer = true;
                      manMagicDexterity = mag;
                  }
      
                  if (mag.MagicID == 67)
                  {
                      rbPoisonDebuff = true;
                      manMagicPoison = mag;
                  }
      
                  if (mag.MagicID == 22 || mag.MagicID == 84 || mag.MagicID == 87 || mag.MagicID == 89 || mag.MagicID == 39)
                  {
                      // IsHasMabi and IsHasWudi are set on the object running this method, not
                      // through attackActor; UseAttack passes this as the attacker, so they land
                      // on the same fighter.
                      IsHasMabi = true;
                      manMagicMabi = mag;
                  }
      
                  //攻速
                  if (mag.MagicID == 73)
                  {
                      rbSpeedBuffer = true;
                      manMagicSpeed = mag;
                  }
      
                  //回血术
                  if (mag.MagicID == 74 || mag.MagicID == 76 || mag.MagicID == 20)  
                  {
                      rbHellfire = true;
                      manMagicHeal = mag;
                  }
      
                  if (mag.MagicID == 86)
                  {
                      IsHasWudi = true;
                      manMagicEnergy = mag;
                  }
                  
                  //防御
                  if (mag.MagicID == 23 || mag.MagicID == 75 || mag.MagicID == 100 || mag.MagicID == 45)
                  {
                      rbAcBuffer = true;
                      manMagicAc = mag;
                  }
                  
                  if (mag.MagicID == 73 || mag.MagicID == 78 || mag.MagicID == 47 || mag.MagicID == 98 || mag.MagicID == 92)//物理攻击
                  {
                      rbDcBuffer = true;
                      manMagicDc = mag;
                  }
                  
                  if (mag.MagicID == 25 || mag.MagicID == 98)//法术攻击
                  {
                      rbEnergyBuffer = true;
                      manMagicEnergy = mag;
                  }
                  
                  if (mag.MagicID == 102)//体力
                  {
                      rbVitalityBuffer = true;
                      manMagicVitality = mag;
                  }
                  
                  if (mag.MagicID == 92)//降防
                  {
                      rbAcReduce = true;
                      manMagicAcReduce = mag;
                  }
                  
                  if (mag.MagicID == 96)//反伤
                  {
                      rbFanshang = true;
                      manMagicFanshang = mag;
                  }
                  
                  if (mag.MagicID == 96 || mag.MagicID == 89)//减速术
                  {
                      rbSpeedReduce = true;
                      manMagicSpeedReduce = mag;
                  }
                  
                  if (mag.MagicID == 82)//致盲术
                  {
                      rbBlockReduce = true;
                      manMagicBlockReduce = mag;
                  }
                  
                  if (mag.MagicID == 37)//魔御术
                  {
                      rbBlockAdd = true;
                      manMagicBlockAdd = mag;
                  }
                  
                  if (mag.MagicID == 43)//分身术
                  {
                      rbFenshen = true;
                      manMagicFenshen = mag;
                  }
                  
                  if (mag.MagicID == 44)//无敌术
                  {
                      rbWudi = true;
                      manMagicWudi = mag;
                  }
              }


              // The shield is raised only if it is learned, not already on, and affordable. Its
              // cost comes from AttackDir_GetMagicSpell and may be a percentage of current MP. It
              // stays up until the MagicShieldCD countdown or CheckMagicShield turns it off; the
              // icon buff lasts only 10 seconds.
              if (manMagicShield != null && rbMagicShield && manMagicShield.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasMagicShieldOn)
              {
                  attackActor.usingMagic = manMagicShield;

                  long lpMana = attackActor.AttackDir_GetMagicSpell(manMagicShield);
                  if (attackActor.MP >= lpMana)
                  {
                      attackActor.DamageSpell(lpMana);

                      attackActor.hasMagicShieldOn = true;
                      fightData.SkillName = "<color=yellow>" + manMagicShield.MagicInfo.MagicName + "</color>";

                      ShowMagicAnimation(attackActor, manMagicShield.MagicInfo);
                      ShowAddFloatText("<color=white>开启"+manMagicShield.MagicInfo.MagicName+"</color>");


                      attackActor.AddNormalBuff(new Buff() 
                      { 
                          Id = 2, 
                          EndTime = DateTime.Now.AddSeconds(10) 
                      });

                      fightData.Message = "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "技能</color>！" + "\n";
                      attackActor.usedMagicShield = true;
                      attackActor.MagicShieldCD = 6;

                      rbMagicShieldOn = true;

                  }else{

                      // When MP is short, the shield flags are cleared, so the cast is retried on
                      // a later turn.
                      attackActor.hasMagicShieldOn = false;
                      attackActor.usedMagicShield = false;
                      rbMagicShieldOn = false;
                  }
              }

              // Casts only while HellCD is zero and HP is below Ability.MaxHp; at full HP no MP is
              // spent and no cooldown starts. With a rolled heal of 60 this grants 10 at once,
              // then 10 from CheckHumBuffState in this turn and in each of the next five, seven
              // portions in all.
              if (rbHellfire && manMagicHeal.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.HellIsOnCD)
              {

                  fightData.SkillName = manMagicHeal.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicHeal.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      // 生成魔法伤害力
                      int nDamage = attackActor.GetMagicPower(attackActor.GetMagicMPow(manMagicHeal), manMagicHeal) + attackActor.Ability.SC / 10;
                      //恢复生命
                      if (attackActor.HP < attackActor.Ability.MaxHp)
                      {

                          attackActor.HellCD = 6;
                          attackActor.HellPoint = nDamage / 6;
                          attackActor.DamageSpell(lpMana);

                          
                              
                          attackActor.HP += nDamage / 6;
                          if (attackActor.HP > attackActor.Ability.MaxHp)
                          {
                              attackActor.HP = attackActor.Ability.MaxHp;
                          }

                          fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对自己使用了<color=yellow>" + fightData.SkillName +"</color>,"+"增加血量"+"<color=green>"+(nDamage / 6)+"</color>"+"点。"+"\n";

                          ShowAddFloatText("<color=yellow>"+fightData.SkillName+"</color>+<color=green>"+(nDamage / 6)+"</color>！");

                          //显示技能动画
                          ShowMagicAnimation(attackActor, manMagicHeal.MagicInfo);

                          //显示技能动画声音
                          ShowMagicSound(manMagicHeal.MagicID);

                      }
                  }
              }

              // Only reports HellPoint; the HP itself comes from CheckHumBuffState. This also runs
              // right after a cast in the same call, because HellCD has just been set to 6.
              if (rbHellfire && manMagicHeal.MagicInfo.NeedL1 <= attackActor.Ability.Level && attackActor.HellIsOnCD)
              {
                  fightData.SkillName = manMagicHeal.MagicInfo.MagicName;

                  fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对自己使用了<color=yellow>" + fightData.SkillName + "</color>,"+"恢复了血量"+"<color=green>" + attackActor.HellPoint + "</color>" +"点。" + "\n";

                  ShowAddFloatText("<color=yellow>" + fightData.SkillName + "</color>+<color=green>" + attackActor.HellPoint + "</color>！");

              }

              // The DC buff flag is cleared only by Init, so each of these buffs fires at most
              // once per fight. Per role, the cast rolls a value, stores it in the matching
              // *BufferNum field, shows a ten-minute icon, and adds the value to the HumData
              // stats.
              if (rbDcBuffer && manMagicDc.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasDcBuffer)
              {
                  fightData.SkillName = manMagicDc.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicDc.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>,";
                      attackActor.hasDcBuffer = true;
                      attackActor.DamageSpell(lpMana);

                      int nDamage = attackActor.GetMagicPower(attackActor.GetMagicMPow(manMagicDc), manMagicDc) + attackActor.Ability.SC / 100;
                      // Warriors replace the SC term with (Strength / 10)² / 100 in integer steps:
                      // Strength 300 gives 30 × 30 / 100 = 9 on top of the skill roll, and
                      // Strength 99 gives 9 × 9 / 100 = 0.
                      if (attackActor.JobType == JobTypeEnums.Warrior)
                      {
                          nDamage = attackActor.GetMagicPower(attackActor.GetMagicMPow(manMagicDc), manMagicDc) + attackActor.Ability.Strength / 10 * (attackActor.Ability.Strength / 10) / 100;
                      }

                      // 增加攻击力
                      attackActor.dcBufferNum = nDamage;
                      fightData.Message += "增加物理攻击力" + "<color=green>" + nDamage + "</color>" + "点。" + "\n";
                      ShowAddFloatText("增加物理攻击力" + "<color=green>" + nDamage + "</color>" + "点。");
                      attackActor.AddNormalBuff(new Buff() 
                      { 
                          Id = 3, 
                          EndTime = DateTime.Now.AddMinutes(10) 
                      });
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicDc.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicDc.MagicID);
                      _data.ablility.DC += nDamage;
                  }
              }

              // Same pattern as the DC buff, with SC / 10 added; SC 250 adds 25 to the skill roll.
              // It shares hasAcBuffer with the armor-reduction skill below, so only the first of
              // the two to fire applies in a fight.
              if (rbAcBuffer && manMagicAc.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasAcBuffer)
              {
                  fightData.SkillName = manMagicAc.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicAc.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>,";
                      attackActor.hasAcBuffer = true;
                      attackActor.DamageSpell(lpMana);

                      int nDamage = attackActor.GetMagicPower(attackActor.GetMagicMPow(manMagicAc), manMagicAc) + attackActor.Ability.SC / 10;

                      // 增加防御力
                      attackActor.acBufferNum = nDamage;
                      fightData.Message += "增加防御力" + "<color=green>" + nDamage + "</color>" + "点。" + "\n";
                      attackActor.AddNormalBuff(new Buff() 
                      { 
                          Id = 2, 
                          EndTime = DateTime.Now.AddMinutes(10) 
                      });
                      ShowAddFloatText("增加防御力" + "<color=green>" + nDamage + "</color>" + "点。");
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicAc.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicAc.MagicID);
                      _data.ablility.AC += nDamage;
                  }
              }

              if (rbDexterityBuffer && manMagicDexterity.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasDexterityBuffer)
              {
                  fightData.SkillName = manMagicDexterity.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicDexterity.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>,";
                      attackActor.hasDexterityBuffer = true;
                      attackActor.DamageSpell(lpMana);

                      // Dexterity and speed use the flat Power of the skill. SC / 10000
                      // contributes only once SC reaches 10000, so SC 9999 adds 0.
                      int nDamage = manMagicDexterity.MagicInfo.Power + attackActor.Ability.SC / 10000;

                      // 增加敏捷
                      attackActor.dexterityBufferNum = nDamage;
                      fightData.Message += "增加敏捷" + "<color=green>" + nDamage + "</color>" + "点。" + "\n";
                      ShowAddFloatText("增加敏捷" + "<color=green>" + nDamage + "</color>" + "点。");
                      attackActor.AddNormalBuff(new Buff() 
                      { 
                          Id = 6, 
                          EndTime = DateTime.Now.AddMinutes(10) 
                      });
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicDexterity.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicDexterity.MagicID);
                      _data.ablility.Dexterity += nDamage;
                  }
              }

              if (rbSpeedBuffer && manMagicSpeed.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasSpeedBuffer)
              {
                  fightData.SkillName = manMagicSpeed.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicSpeed.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>,";
                      attackActor.hasSpeedBuffer = true;
                      attackActor.DamageSpell(lpMana);

                      // The rolled value goes to speedBufferNum and HumData Speed. This method
                      // does not recompute AttackCDMax, which Init derived from Ability.Speed.
                      int nDamage = manMagicSpeed.MagicInfo.Power + attackActor.Ability.SC / 10000;

                      // 增加攻速
                      attackActor.speedBufferNum = nDamage;
                      fightData.Message += "增加攻速" + "<color=green>" + nDamage + "</color>" + "点。" + "\n";
                      ShowAddFloatText("增加攻速" + "<color=green>" + nDamage + "</color>" + "点。");
                      attackActor.AddNormalBuff(new Buff() 
                      { 
                          Id = 1, 
                          EndTime = DateTime.Now.AddMinutes(10) 
                      });
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicSpeed.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicSpeed.MagicID);
                      _data.ablility.Speed += nDamage;
                  }
              }

              if (rbVitalityBuffer && manMagicVitality.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasVitalityBuffer)
              {
                  fightData.SkillName = manMagicVitality.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicVitality.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>,";
                      attackActor.hasVitalityBuffer = true;
                      attackActor.DamageSpell(lpMana);

                      // Vitality and energy add SC / 10 to the flat Power: Power 20 with SC 150
                      // gives 35.
                      int nDamage = manMagicVitality.MagicInfo.Power + attackActor.Ability.SC / 10;

                      // 增加体力
                      attackActor.vitalityBufferNum = nDamage;
                      fightData.Message += "增加体力" + "<color=green>" + nDamage + "</color>" + "点。" + "\n";
                      ShowAddFloatText("增加体力" + "<color=green>" + nDamage + "</color>" + "点。");
                      attackActor.AddNormalBuff(new Buff() 
                      { 
                          Id = 12, 
                          EndTime = DateTime.Now.AddMinutes(10) 
                      });
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicVitality.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicVitality.MagicID);
                      _data.ablility.Vitality += nDamage;
                  }
              }

              if (rbEnergyBuffer && manMagicEnergy.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasEnergyBuffer)
              {
                  fightData.SkillName = manMagicEnergy.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicEnergy.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>,";
                      attackActor.hasEnergyBuffer = true;
                      attackActor.DamageSpell(lpMana);

                      int nDamage = manMagicEnergy.MagicInfo.Power + attackActor.Ability.SC / 10;

                      // 增加法伤
                      attackActor.energyBufferNum = nDamage;
                      fightData.Message += "增加法伤" + "<color=green>" + nDamage + "</color>" + "点。" + "\n";
                      ShowAddFloatText("增加法伤" + "<color=green>" + nDamage + "</color>" + "点。");
                      attackActor.AddNormalBuff(new Buff() 
                      { 
                          Id = 7, 
                          EndTime = DateTime.Now.AddMinutes(10) 
                      });
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicEnergy.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicEnergy.MagicID);
                      _data.ablility.Energy += nDamage;
                  }
              }

              // Needs a living target and no poison cooldown on the caster. Damage per tick is 5 +
              // skill level + SC / 100, so level 3 with SC 500 gives 13. The target then takes
              // seven ticks, as described on PoisonDebuffCD.
              if (rbPoisonDebuff && manMagicPoison.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.PoisonIsOnCD && targetActor != null && targetActor.HP > 0)
              {
                  fightData.SkillName = manMagicPoison.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicPoison.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>,";
                      attackActor.PoisonCD = 6;
                      attackActor.DamageSpell(lpMana);

                      int fadeBloodHp = 5 + manMagicPoison.Level + attackActor.Ability.SC / 100;
                      targetActor.hasPoisonDebuff = true;
                      targetActor.PoisonDebuffCD = 6;
                      targetActor.poisonDebuffNum = fadeBloodHp;
                      targetActor.AddNormalBuff(new Buff()
                      {
                          Id = 10,
                          EndTime = DateTime.Now.AddMinutes(6)
                      });

                      fightData.Message += "每回合耗血量" + "<color=red>" + fadeBloodHp + "</color>" + "点。" + "\n";
                      //显示技能动画
                      ShowMagicAnimation(targetActor, manMagicPoison.MagicInfo);
                      ShowAddFloatText("<color=yellow>" + fightData.SkillName + "</color>");

                      //显示技能动画声音
                      ShowMagicSound(manMagicPoison.MagicID);
                  }
              }

              // Rolls like the DC buff with SC / 100 and lowers the HumData AddAC by the rolled
              // amount, stopping at zero: AddAC 50 with a roll of 30 leaves 20, and a roll of 80
              // leaves 0.
              if (rbAcReduce && manMagicAcReduce.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasAcBuffer)
              {
                  fightData.SkillName = manMagicAcReduce.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicAcReduce.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>," ;
                      attackActor.hasAcBuffer = true;
                      attackActor.DamageSpell(lpMana);

                      int nDamage = attackActor.GetMagicPower(attackActor.GetMagicMPow(manMagicAcReduce), manMagicAcReduce) + attackActor.Ability.SC / 100;

                      attackActor.acBufferNum = nDamage;
                      fightData.Message += "减少防御力" + "<color=green>" + nDamage + "</color>" + "点。" + "\n";
                      attackActor.AddNormalBuff(new Buff() 
                      { 
                          Id = 2, 
                          EndTime = DateTime.Now.AddMinutes(10) 
                      });
                      ShowAddFloatText("减少防御力" + "<color=green>" + nDamage + "</color>" + "点。");
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicAcReduce.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicAcReduce.MagicID);

                      HumMagicIndex magicIndex = new HumMagicIndex();
                      magicIndex.HumIdx = _data.nIdx;
                      magicIndex.MagicID = manMagicAcReduce.MagicID;
                      if (_data.AddAC >= nDamage)
                      {
                          _data.AddAC -= nDamage;
                          magicIndex.Num = _data.AddAC;
                      }
                      else
                      {
                          _data.AddAC = 0;
                          magicIndex.Num = 0;
                      }
                  }
              }

              // The flag sits on the caster. While it is on, both damage functions spend the
              // caster's MP to absorb incoming damage, and the random-skill loop below deals half
              // of each hit back to whoever strikes the caster.
              if (rbFanshang && manMagicFanshang.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasFanShangBuff)
              {
                  fightData.SkillName = manMagicFanshang.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicFanshang.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>,";
                      attackActor.hasFanShangBuff = true;
                      attackActor.DamageSpell(lpMana);

                      fightData.Message += "产生反伤效果，反伤50%伤害。" + "\n";
                      ShowAddFloatText("产生反伤效果，反伤50%伤害。");
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicFanshang.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicFanshang.MagicID);
                  }
              }

              // Marks the target, not the caster. The slowdown happens later in the random-skill
              // loop, when a monster attacker hits a fighter carrying this flag.
              if (rbSpeedReduce && manMagicSpeedReduce.MagicInfo.NeedL1 <= attackActor.Ability.Level && !targetActor.hasReduceSpeedBuff)
              {
                  fightData.SkillName = manMagicSpeedReduce.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicSpeedReduce.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" +
                                           "使用了<color=yellow>" + fightData.SkillName + "</color>,使对方减速！\n";

                      targetActor.hasReduceSpeedBuff = true;
                      attackActor.DamageSpell(lpMana);

                  }
              }

              if (rbBlockReduce && manMagicBlockReduce.MagicInfo.NeedL1 <= attackActor.Ability.Level && !targetActor.hasReduceBlockBuff)
              {
                  fightData.SkillName = manMagicBlockReduce.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicBlockReduce.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" +
                                           "使用了<color=yellow>" + fightData.SkillName + "</color>,使对方闪避降低！\n";

                      targetActor.hasReduceBlockBuff = true;
                      attackActor.DamageSpell(lpMana);

                  }
              }

              // Adds 100 Blocking and caps it at 190: Blocking 120 becomes 190, and 50 becomes
              // 150.
              if (rbBlockAdd && manMagicBlockAdd.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasAddBlockBuff)
              {
                  fightData.SkillName = manMagicBlockAdd.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicBlockAdd.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" +
                                           "使用了<color=yellow>" + fightData.SkillName + "</color>,增加自己的闪避！\n";

                      attackActor.hasAddBlockBuff = true;
                      attackActor.DamageSpell(lpMana);
                      attackActor.Ability.Blocking += 100;
                      if(attackActor.Ability.Blocking > 190){
                          attackActor.Ability.Blocking = 190;
                      }

                  }
              }

              // The clone is shown only when a PetObj exists and the name label does not already
              // contain 分身; hasFenShenBuff is set only in that case, so otherwise the cast is
              // attempted again on later turns.
              if (rbFenshen && manMagicFenshen.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasFenShenBuff)
              {
                  fightData.SkillName = manMagicFenshen.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicFenshen.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" +
                                           "使用了<color=yellow>" + fightData.SkillName + "</color>,召唤了一个分身！\n";

                      if (!attackActor.charName.text.Contains("分身") && attackActor.PetObj != null)
                      {
                          attackActor.PetObj.gameObject.SetActive(true);
                          attackActor.PetObj.gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                          attackActor.hasFenShenBuff = true;
                      }
                  }
              }

              // WudiCD 3 means the next three hits on this fighter are absorbed, each lowering the
              // counter, before CheckHumBuffState ends the buff.
              if (rbWudi && manMagicWudi.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.hasWudiBuff)
              {
                  fightData.SkillName = manMagicWudi.MagicInfo.MagicName;
                  //玩家消耗魔法
                  long lpMana = manMagicWudi.MagicInfo.Spell;
                  //检查魔法是否足够
                  if (attackActor.MP >= lpMana)
                  {
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "使用了<color=yellow>" + fightData.SkillName + "</color>," ;
                      attackActor.hasWudiBuff = true;
                      attackActor.DamageSpell(lpMana);

                      fightData.Message += "产生无敌效果，被攻击无效。"+"\n";
                      ShowAddFloatText("产生无敌效果，被攻击无效。");
                      //显示技能动画
                      ShowMagicAnimation(attackActor, manMagicWudi.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(manMagicWudi.MagicID);

                      attackActor.WudiCD = 3;

                  }
              }

          }

          // Picks the attacking action for this turn from the skills not handled above. Cooldown
          // and control skills act only through the blocks above and are never chosen here.
          if (attackActor.MagicList.Count > 0)
          {
              int n = GameData.r.Next(0, attackActor.MagicList.Count);
              //随机攻击 全屏和补血没有
              HumMagic magicObject = null;
              List<HumMagic> magicList = new List<HumMagic>(); 
              foreach (var temp in attackActor.MagicList)
              {
                  // The excluded IDs are the buff, heal, shield, paralysis, reflect, slow, blind,
                  // block, clone and invulnerability skills matched above, plus 18, 19 and 21.
                  if (temp.MagicID != 73 && temp.MagicID != 74 && temp.MagicID != 75 && temp.MagicID != 76 && temp.MagicID != 78 && temp.MagicID != 16 && temp.MagicID != 18
                      && temp.MagicID != 19 && temp.MagicID != 20 && temp.MagicID != 21 && temp.MagicID != 22 && temp.MagicID != 23 && temp.MagicID != 25 && temp.MagicID != 47
                      && temp.MagicID != 92 && temp.MagicID != 96 && temp.MagicID != 98 && temp.MagicID != 100 && temp.MagicID != 102
                      && temp.MagicID != 82 && temp.MagicID != 84 && temp.MagicID != 86
                      /*enemy*/ && temp.MagicID != 37 && temp.MagicID != 39
                      /*monster*/
                      && temp.MagicID != 43 && temp.MagicID != 44 && temp.MagicID != 45
                      )
                  {
                      magicList.Add(temp);
                  }
              }

              
              // The roll taken above is discarded and redrawn over the filtered list. When no
              // candidate remains, magicObject stays null and the turn falls to the
              // invulnerability check or a plain hit below.
              if (magicList.Count > 0)
              {
                  n = GameData.r.Next(0, magicList.Count);
                  magicObject = magicList[n];
              }

              //玩家所有怪物
              List<FightPerson> tempList = new List<FightPerson>();

              if (magicObject != null)
              {
                  // usingMagic must be set before AttackTarget reads it. The MP cost is the
                  // skill's DefSpell plus its regular cost. If the level or MP check fails,
                  // control goes to the invulnerability check or a plain hit instead.
                  attackActor.usingMagic = magicObject;
                  fightData.SkillName = "<color=yellow>"+magicObject.MagicInfo.MagicName + "</color>";

                  //玩家消耗魔法
                  long lpMana = magicObject.MagicInfo.DefSpell + attackActor.AttackDir_GetMagicSpell(magicObject);
                  //检查魔法是否足够
                  if (magicObject.MagicInfo.NeedL1 <= attackActor.Ability.Level && attackActor.MP >= lpMana)
                  {

                      attackActor.DamageSpell(lpMana);

                      // These IDs hit every fighter with an Ability in the list matching the
                      // target's ActorType: Monsters, Heros or Enemys. The module here is found
                      // scene-wide with FindObjectOfType, not through the cached Module property.
                      // Any other ID hits only targetActor.
                      if (magicObject.MagicID == 77 || magicObject.MagicID == 79 || magicObject.MagicID == 80 || magicObject.MagicID == 15 || magicObject.MagicID == 38 || magicObject.MagicID == 48
                          || magicObject.MagicID == 58 || magicObject.MagicID == 24 || magicObject.MagicID == 50 || magicObject.MagicID == 51 || magicObject.MagicID == 53 || magicObject.MagicID == 59 ||
                          magicObject.MagicID == 74 || magicObject.MagicID == 72 || magicObject.MagicID == 93 || magicObject.MagicID == 95 || magicObject.MagicID == 99 || magicObject.MagicID == 101 ||
                          magicObject.MagicID == 83 || magicObject.MagicID == 767 || magicObject.MagicID == 40 || magicObject.MagicID == 46
                          )
                      {
                          FightModule module = UnityEngine.Object.FindObjectOfType<FightModule>();
                          if (targetActor.ActorType == ActorTypeEnums.Monster)
                          {
                              foreach (FightPerson character in module.Monsters)
                              {
                                  if (character.Ability != null)
                                  {
                                      tempList.Add(character);
                                  }

                              }

                          }
                          else if (targetActor.ActorType == ActorTypeEnums.Hero)
                          {

                              foreach (FightPerson character in module.Heros)
                              {
                                  if (character.Ability != null)
                                  {
                                      tempList.Add(character);
                                  }

                              }

                          }
                          else if (targetActor.ActorType == ActorTypeEnums.Enemy)
                          {

                              foreach (FightPerson character in module.Enemys)
                              {
                                  if (character.Ability != null)
                                  {
                                      tempList.Add(character);
                                  }

                              }
                          }


                      }
                      else
                      {
                          tempList.Add(targetActor);
                      }

                      for(int i = 0; i < tempList.Count; i++)
                      {

                          FightPerson te = tempList[i];

                          // Each target checks its own invulnerability. An absorbed hit only
                          // lowers that target's WudiCD and logs zero damage.
                          if (te.WudiOnCD && te.hasWudiBuff)
                          {
                              te.WudiCD--;
                              ShowSubFloatText(te, fightData.SkillName + "<color=red>无敌</color>！");
                              fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "(无敌)</color>" + "使用了" + fightData.SkillName + ",造成了<color=red>" + 0 + "</color>点伤害！" + "\n";
                          }
                          else
                          {
                              if (magicObject.MagicID != 100)
                              {
                                  // The skill ID is cast to AttackTypeEnums to give the hit mode.
                                  // IDs that match PowerHit, FireHit, BreakSky or BreakSun get the
                                  // extra multipliers in AttackTarget; others take only the job
                                  // formula.
                                  fightData.AttackDemage = attackActor.AttackTarget(te, (AttackTypeEnums)magicObject.MagicID);
                                  te.HP -= fightData.AttackDemage;

                                  // Damage always applies. The float text and log line appear only
                                  // when the target survives.
                                  if (te.HP > 0)
                                  {
                                      ShowSubFloatText(te, fightData.SkillName + "-<color=red>" + fightData.AttackDemage + "</color>！");

                                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了" + fightData.SkillName + ",造成了<color=red>" + fightData.AttackDemage + "</color>点伤害！" + "\n";
                                  }
                              }

                              // Burn per tick is the caster's DC / 100, so DC 800 gives 8. It runs
                              // for the same seven ticks as poison, counted on FireDebuffCD.
                              if (magicObject.MagicID == 90)//烈火卫
                              {
                                  int burnPoison = attackActor.Ability.DC / 100;
                                  te.hasFireDebuff = true;
                                  te.FireDebuffCD = 6;
                                  te.fireDebuffNum = burnPoison;
                              }

                              // Heals the caster by a hundredth of the damage when the target
                              // survives: 1500 damage returns 15 HP.
                              if (magicObject.MagicID == 77 && te.HP > 0)//吸灵符
                              {
                                  attackActor.HP += fightData.AttackDemage / 100;
                                                  
                                  ShowAddFloatText("<color=green>吸灵符 +" + fightData.AttackDemage / 100 + "</color>");
                              }

                              // Poison from the attack skill uses SC / 400 instead of SC / 100;
                              // level 2 with SC 800 gives 5 + 2 + 2 = 9 per tick. Its icon lasts 6
                              // seconds.
                              if (magicObject.MagicID == 67 && !attackActor.PoisonIsOnCD && te.HP > 0)//施毒术
                              {
                                  int fadeBloodHp = 5 + magicObject.Level + attackActor.Ability.SC / 400;
                                  te.hasPoisonDebuff = true;
                                  te.PoisonDebuffCD = 6;
                                  te.poisonDebuffNum = fadeBloodHp;
                                  te.AddNormalBuff(new Buff()
                                  {
                                      Id = 10,
                                      EndTime = DateTime.Now.AddSeconds(6)
                                  });

                                  ShowSubFloatText(te, fightData.SkillName + "-<color=red>" + fadeBloodHp + "</color>！");
                              }
                          }

                          // Half of the last computed damage goes back to the attacker, floored at
                          // zero: a 90-point hit costs the attacker 45.
                          if (te.hasFanShangBuff)
                          {

                              // Reflect takes half the damage from the attacker, never below
                              // zero HP.
                              if (attackActor.HP >= fightData.AttackDemage / 2)
                              {
                                  attackActor.HP -= fightData.AttackDemage / 2;
                              }
                              else
                              {
                                  attackActor.HP = 0;
                              }

                              ShowAddFloatText("<color=red>反伤 -" + fightData.AttackDemage / 2 + "</color>");
                          }

                          // A monster that hits a slowed fighter loses 100 Speed, or drops to 10
                          // when below 100: 150 becomes 50 and 80 becomes 10. This repeats on
                          // every such hit while the flag stays on the target.
                          if (te.hasReduceSpeedBuff && attackActor.isMonster)
                          {

                              if (attackActor.Ability.Speed >= 100)
                              {
                                  attackActor.Ability.Speed -= 100;
                              }
                              else
                              {
                                  attackActor.Ability.Speed = 10;
                              }

                              ShowAddFloatText("<color=red>被减速 ！</color>");
                          }

                          // Same rule as the slow, applied to the monster's Blocking.
                          if (te.hasReduceBlockBuff && attackActor.isMonster)
                          {

                              if (attackActor.Ability.Blocking >= 100)
                              {
                                  attackActor.Ability.Blocking -= 100;
                              }
                              else
                              {
                                  attackActor.Ability.Blocking = 10;
                              }

                              ShowAddFloatText("<color=red>被魅惑 ！</color>");
                          }

                      }

                      // The caster's poison cooldown starts after the loop, so every target in
                      // this turn could be poisoned.
                      if (magicObject.MagicID == 67)
                      {
                          attackActor.PoisonCD = 6;
                      }

                      //显示技能动画
                      ShowMagicAnimation(attackActor, magicObject.MagicInfo);

                      //显示技能动画声音
                      ShowMagicSound(magicObject.MagicID);

                  }else if (targetActor.WudiOnCD && targetActor.hasWudiBuff)
                  {
                      // Reached when the chosen skill is not learned or not affordable. An
                      // invulnerable target absorbs the turn; otherwise a plain hit follows.
                      targetActor.WudiCD--;
                      ShowSubFloatText(targetActor, fightData.SkillName + "<color=red>无敌</color>！");
                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "(无敌)</color>" + "使用了" + fightData.SkillName + ",造成了<color=red>" + 0 + "</color>点伤害！" + "\n";

                  }else{

                      //HP攻击
                      fightData.AttackDemage = attackActor.AttackTarget(targetActor, AttackTypeEnums.Normal);
                      fightData.SkillName = "<color=yellow>物理攻击</color>";
                      targetActor.HP -= fightData.AttackDemage;
                      ShowSubFloatText(targetActor, fightData.SkillName + "-<color=red>" + fightData.AttackDemage + "</color>！");

                      fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了" + fightData.SkillName + ",造成了<color=red>" + fightData.AttackDemage + "</color>点伤害！" + "\n";

                      //显示技能动画声音
                      ShowNormalAttackSound();

                  }

              }
              else if (targetActor.WudiOnCD
                  && targetActor.hasWudiBuff)
              {
                  // Reached when no attack skill was eligible; the fallback matches the branch
                  // above.
                  targetActor.WudiCD--;
                  ShowSubFloatText(targetActor, fightData.SkillName + "<color=red>无敌</color>！");
                  fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "(无敌)</color>" + "使用了" + fightData.SkillName + ",造成了<color=red>" + 0 + "</color>点伤害！" + "\n";

              }else{

                  //HP攻击
                  fightData.AttackDemage = attackActor.AttackTarget(targetActor, AttackTypeEnums.Normal);
                  fightData.SkillName = "<color=yellow>物理攻击</color>";
                  targetActor.HP -= fightData.AttackDemage;
                  ShowSubFloatText(targetActor, fightData.SkillName + "-<color=red>" + fightData.AttackDemage + "</color>！");

                  fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了" + fightData.SkillName + ",造成了<color=red>" + fightData.AttackDemage + "</color>点伤害！" + "\n";

                  //显示技能动画声音
                  ShowNormalAttackSound();

              }

              // Tried after the attack on every hero or enemy turn. Next(-1, 4) yields one of five
              // values, so the chance is 1 in 5. On success the target's flag is set, and the
              // target loses its next turn in UseAttack or HumUseMagic. The log wording depends on
              // the skill ID.
              if (manMagicMabi != null && attackActor.IsHasMabi && manMagicMabi.MagicInfo.NeedL1 <= attackActor.Ability.Level && !attackActor.MaBiIsOnCD)
              {
                  long lpMana = manMagicMabi.MagicInfo.Spell;
                  if (attackActor.MP >= lpMana && GameData.r.Next(-1, 4) == 0)
                  {
                      attackActor.DamageSpell(lpMana);
                      attackActor.MaBiCD = 4;
                      targetActor.hasMabiDebuff = true;

                      if (manMagicMabi.MagicInfo.MagicID == 39)
                      {
                          fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了<color=yellow>" + manMagicMabi.MagicInfo.MagicName + "</color>,产生了恐惧效果！" + "\n";

                          ShowAddFloatText("恐惧效果生效!");
                      }

                      if (manMagicMabi.MagicInfo.MagicID == 22 || manMagicMabi.MagicInfo.MagicID == 89)
                      {
                          fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了<color=yellow>" + manMagicMabi.MagicInfo.MagicName + "</color>,产生了冻结效果！" + "\n";

                          ShowAddFloatText("冻结效果生效!");
                      }


                      if (manMagicMabi.MagicInfo.MagicID == 87)
                      {
                          fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了<color=yellow>" + manMagicMabi.MagicInfo.MagicName + "</color>,产生了昏睡效果！" + "\n";

                          ShowAddFloatText("昏睡效果生效!");
                      }

                      if (manMagicMabi.MagicInfo.MagicID == 84)
                      {
                          fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "</color>" + "使用了<color=yellow>" + manMagicMabi.MagicInfo.MagicName + "</color>,产生了石化效果！" + "\n";

                          ShowAddFloatText("石化效果生效!");
                      }
                  }
              }

            }

			}

          // The countdowns tick after the actions, so a cooldown set this turn already loses one
          // step before the next turn.
          CheckHumBuffState(attackActor);
          UseBloodAndMagicButtom(attackActor);
        } else if(attackActor.hasMabiDebuff){

            // Actor types other than Hero and Enemy lose the turn to paralysis here. Only this
            // branch fills the attacker and defender fields before the tail.
            fightData.Message = fightData.Message + "<color=blue>" + attackActor.Name + "</color>" + "受到<color=yellow>冻结/昏睡效果</color>被停止攻击一回合,";

            attackActor.hasMabiDebuff = false;
            fightData.AttackerName = attackActor.Name;
            fightData.AttackerLife = attackActor.HP;
            fightData.AttackerMp = attackActor.MP;
            fightData.DefenserLife = targetActor.HP;
            fightData.DefenserName = "<color=blue>" + targetActor.Name + "</color>";
            fightData.DefenserMp = targetActor.MP;
            fightData.AttackDemage = 0;
            fightData.SkillName = string.Empty;
            ShowAddFloatText("受到<color=yellow>冻结/昏睡效果</color>被停止攻击一回合!");

        }
        else{

            // Actor types other than Hero and Enemy use only the plain hit, still subject to the
            // target's invulnerability.
            if (targetActor.WudiOnCD && targetActor.hasWudiBuff) {
                ShowSubFloatText(targetActor, fightData.SkillName + "<color=red>无敌</color>！");
                fightData.Message += "<color=blue>" + attackActor.Name + "</color>" + "对<color=red>" + targetActor.Name + "(无敌)</color>" + "使用了" + fightData.SkillName + ",造成了<color=red>" + 0 + "</color>点伤害！" + "\n";
                targetActor.WudiCD --;
            }else{
                fightData.AttackDemage = attackActor.AttackTarget(targetActor, AttackTypeEnums.Normal);
                fightData.SkillName = "<color=yellow>物理攻击</color>";
                ShowSubFloatText(targetActor, fightData.SkillName + "-<color= red>" + fightData.AttackDemage + " </color>");
                fightData.DefenserName = "<color=blue>" + targetActor.Name + "</color>";
                fightData.DefenserMp = targetActor.MP;
                targetActor.HP -= fightData.AttackDemage;
                fightData.Message += "<color=red>" + attackActor.Name + "</color>" + "对" + fightData.DefenserName + "使用了" + fightData.SkillName + ",造成了<color=red>" + fightData.AttackDemage + "</color>点伤害!" + "\n";
            }
            fightData.AttackerName = attackActor.Name;
            fightData.AttackerLife = attackActor.HP;
            fightData.AttackerMp = attackActor.MP;
        }

        // Poison and fire tick here for every actor type. For heroes and enemies,
        // CheckHumBuffState has already applied one tick in this call.
        if (attackActor.hasPoisonDebuff)
        {
            attackActor.HP -= attackActor.poisonDebuffNum;
            if(attackActor.HP < 0){
                attackActor.HP = 0;
            }
            //攻击者（attactMan）攻击计数-减1
            attackActor.PoisonDebuffCD--;
            //如果计数器小于0 移除中毒效果
            if(attackActor.PoisonDebuffCD < 0){
                attackActor.hasPoisonDebuff = false;
            }

            fightData.Message = fightData.Message + "<color=red>"+fightData.AttackerName+"</color>" + "因<color=yellow>中毒</color>造成了<color=red>"+attackActor.poisonDebuffNum+"</color>点伤害!\n";
            ShowAddFloatText("<color=yellow>中毒</color><color=red>-"+attackActor.poisonDebuffNum+"</color>!");
        }

        if (attackActor.hasFireDebuff)
        {
            attackActor.HP -= attackActor.fireDebuffNum;
            if(attackActor.HP < 0){
                attackActor.HP = 0;
            }
            //攻击者（attactMan）攻击计数-减1
            attackActor.FireDebuffCD--;
            //如果计数器小于0 移除灼烧效果
            if(attackActor.FireDebuffCD < 0){
                attackActor.hasFireDebuff = false;
            }

            fightData.Message = fightData.Message + "<color=red>"+fightData.AttackerName+"</color>" + "因<color=yellow>灼烧</color>造成了<color=red>"+attackActor.fireDebuffNum+"</color>点伤害!\n";
            ShowAddFloatText("<color=yellow>灼烧</color><color=red>-"+attackActor.fireDebuffNum+"</color>!");
        }
        // Both names are replaced by the Unity GameObject names, overwriting the display Name
        // values set above.
        fightData.AttackerName = attackActor.name;
        fightData.DefenserName = targetActor.name;
        return fightData;
		}

    /// <summary>
    /// 判断人物魔法防御状态
    /// </summary>
    /// <param name="actor"></param>
    private void CheckHumBuffState(FightPerson actor)
    {
        // Per-turn countdown step for a hero or enemy attacker. It advances the shield, heal,
        // poison-cooldown, paralysis and invulnerability counters, applies one poison and fire
        // tick, and clears the attacker's own paralysis flag.
        actor.MagicShieldCD--;
        if (actor.MagicShieldCD < 0)
        {
            actor.MagicShieldCD = 5;
            actor.hasMagicShieldOn = false;
            actor.usedMagicShield = false;
        }
        // Each heal tick adds HellPoint through the clamping setter, so a fighter at full HP gains
        // nothing but still spends the tick.
        if (actor.HellIsOnCD)
        {
            actor.HellCD--;
           
            actor.HP += actor.HellPoint;
        }
       
        if (actor.PoisonIsOnCD)
        {
            actor.PoisonCD--;
        }

        // Only runs while MaBiCD is below 5, so the resting value 5 stays put until a cast lowers
        // it.
        if (actor.MaBiIsOnCD)
        {
            actor.MaBiCD--;
            if (actor.MaBiCD < 0)
            {
                actor.MaBiCD = 6;
            }
        }

        // Once its three hits are absorbed the invulnerability ends, so it can be cast again.
        if (!actor.WudiOnCD)
        {
            actor.WudiCD = 3;
            actor.hasWudiBuff = false;
        }

        // Same tick as at the end of HumUseMagic: subtract the stored amount, then retire the
        // debuff once its counter passes below zero.
        if (actor.hasPoisonDebuff)
        {
            actor.HP -= actor.poisonDebuffNum;
            if(actor.HP < 0){
                actor.HP = 0;
            }
            //攻击者（attactMan）攻击计数-减1
            actor.PoisonDebuffCD--;
            //如果计数器小于0 移除中毒效果
            if(actor.PoisonDebuffCD < 0){
                actor.hasPoisonDebuff = false;
            }
        }

        if (actor.hasFireDebuff)
        {
            actor.HP -= actor.fireDebuffNum;
            if(actor.HP < 0){
                actor.HP = 0;
            }
            //攻击者（attactMan）攻击计数-减1
            actor.FireDebuffCD--;
            //如果计数器小于0 移除灼烧效果
            if(actor.FireDebuffCD < 0){
                actor.hasFireDebuff = false;
            }
        }

        // Clears a paralysis applied to this attacker during its own turn.
        if(actor.hasMabiDebuff){
            actor.hasMabiDebuff = false;
        }

        if (actor.HP < 0)
        {
            actor.HP = 0;
        }
    }

    /// <summary>
    /// 使用主动药
    /// </summary>
    private void UseBloodAndMagicButtom(FightPerson actor)
    {
        // HP is clamped to 0 or more by its setter, so in practice the potion logic below is the
        // path taken.
        if (actor.HP < 0)
        {
            actor.HP = 0;
        }
        else
        {
            //玩家自己使用背包道具
            if (!actor.isMonster && actor.Name == GameSettings.sCharName)
            {
                // ItemList belongs to this object. For the player's own character it is replaced
                // with the live inventory on each call; for others it keeps whatever was assigned,
                // and null disables potions.
                ItemList = GameSettings.humData.HumItemList;
            }

            if (ItemList == null)
            {
                return;
            }

            if (ItemList.Count > 0)
            {
                
                //当前生命值小于玩家2/3时
                if (actor.HP < actor.Ability.MaxHp * 2 / 3)
                {
                    // Below two thirds of MaxHp in integer math (1000 gives 666), a new bottle is
                    // taken when the counter is 0. Its Count is lowered locally, and a UseItem
                    // message is sent through Game.SendMessage.
                    if (actor.AddHpCount == 0)
                    {
                        actor.EatHpBottleItem = GameData.IfHasHPBottle(ItemList);
                        if (actor.EatHpBottleItem != null)
                        {
                            //食用一个减少一个
                            actor.EatHpBottleItem.Count--;
                            //发送道具使用消息
                            Game.SendMessage(Operations.UseItem(actor.EatHpBottleItem));
                            ShowAddFloatText("使用药瓶！");
                            ShowUseBottleSound();

                        }

                    }

                    // One bottle heals on four separate low-HP calls; the fifth call clears the
                    // counter and bottle. When HP rises above the threshold the counter simply
                    // waits.
                    if (actor.AddHpCount < 4)
                    {

                        if (actor.EatHpBottleItem != null)
                        {
                            //大疗药瓶血恢复
                            if (actor.EatHpBottleItem.ItemIdx == 308)
                            {
                                // Item 308 restores a tenth of MaxHp per call, so 1000 MaxHp gives
                                // 100, four times.
                                int num = actor.Ability.MaxHp/10;
                                ShowAddFloatText("+"+num);
                                //恢复该玩家10%血量
                                actor.HP += num;
                                
                            }
                            else
                            {
                                //吃道具恢复的大血小蓝
                                ShowAddFloatText("+" + Convert.ToInt32(actor.EatHpBottleItem.Items.Vitality * 0.25)); 
                                // Other bottles give a quarter of their Vitality as HP and a
                                // quarter of their Energy as MP per call. Convert.ToInt32 rounds
                                // half to even, so Vitality 10 gives 2 and Vitality 14 gives 4.
                                actor.HP += Convert.ToInt32(actor.EatHpBottleItem.Items.Vitality * 0.25);
                                actor.MP += Convert.ToInt32(actor.EatHpBottleItem.Items.Energy * 0.25);
                            }
                            actor.AddHpCount++;
                        }

                    }
                    else
                    {
                        actor.AddHpCount = 0;
                        actor.EatHpBottleItem = null;
                    }
                }

                //检测玩家蓝少于2/3时候
                if (actor.MP < actor.Ability.MaxMp * 2 / 3)
                {
                    // The MP side mirrors the HP side with its own counter and bottle. Item 310
                    // gives a tenth of MaxMp per call, and other bottles again restore both HP and
                    // MP.
                    if (actor.AddMpCount == 0)
                    {
                        actor.EatMpBottleItem = GameData.IfHasMPBottle(ItemList);
                        //检测玩家是否有大蓝药
                        if (actor.EatMpBottleItem != null)
                        {   //食用一个减少一个
                            actor.EatMpBottleItem.Count--;
                            //发送道具使用消息
                            Game.SendMessage(Operations.UseItem(actor.EatMpBottleItem));
                            ShowUseBottleSound();

                        }
                    }

                    if (actor.AddMpCount < 4)
                    {
                        //用户有大蓝药
                        if (actor.EatMpBottleItem != null)
                        {
                            //大疗药瓶蓝恢复
                            if (actor.EatMpBottleItem.ItemIdx == 310)
                            {
                                int num = actor.Ability.MaxMp/10;
                                ShowAddFloatText("<color=blue>+"+num+"</color>");
                                //恢复该玩家10%蓝量
                                actor.MP += num;
                            }
                            else
                            {
                                //吃道具恢复的大血小蓝   
                                ShowAddFloatText("<color=blue>+"+Convert.ToInt32(actor.EatMpBottleItem.Items.Energy * 0.25)+"</color>");
                                actor.HP += Convert.ToInt32(actor.EatMpBottleItem.Items.Vitality * 0.25);
                                actor.MP += Convert.ToInt32(actor.EatMpBottleItem.Items.Energy * 0.25);
                            }
                            actor.AddMpCount++;
                        }
                    }
                    else
                    {
                        actor.AddMpCount = 0;
                        actor.EatMpBottleItem = null;
                    }
                }
                //当血量大于装备血量上限时，当前血量等于上限值
                if (actor.HP > actor.Ability.MaxHp)
                {
                    // Caps against Ability.MaxHp and Ability.MaxMp, which can differ from the
                    // MaxHP and MaxMP fields the setters use.
                    actor.HP = actor.Ability.MaxHp;
                }
                //当前蓝量大于最大蓝量的时候，当前蓝量等于上限值
                if (actor.MP > actor.Ability.MaxMp)
                {
                    actor.MP = actor.Ability.MaxMp;
                }
            }
        }
    }

    private void ShowBuffState()
    {
        if (BuffList == null)
            return;

        // Icons are matched to buffs by position. Life is the remaining whole seconds and goes
        // negative after expiry, which hides the icon. The sprite is loaded from Resources at
        // "Buff/" plus the Id.
        int i = 0; 
        foreach (var temp in BuffList)
        {
            temp.Life = (int)(temp.EndTime - DateTime.Now).TotalSeconds;
			if (i < BuffIcons.Count) {
	            Sprite sprite = Resources.Load<Sprite> ("Buff/" + temp.Id);
	            BuffIcons [i].overrideSprite = sprite;
                BuffIcons[i].enabled = temp.Life > 0 ? true : false;                
			}
            i++;
        }
    }

    public void AddNormalBuff(Buff buff)
    {
        bool isNew = false;

        //判断如果数组为空生成一个
        if (BuffList == null)
        {
            BuffList = new List<Buff>();
        }

        //已有同id增益则刷新结束时间
        foreach (var temp in BuffList)
        {

            // Every entry with the same Id gets the new EndTime and no entry is added, so
            // recasting a buff refreshes its timer rather than stacking it.
            if (buff.Id == temp.Id)
            {
                isNew = true;
                temp.EndTime = buff.EndTime;
            }
        }

        //如果没有增加一个增益BUFF#id
        if (!isNew)
            BuffList.Add(buff);
    }

    /// <summary>
    /// 物理攻击伤害计算公式
    /// </summary>
    /// <param name="nBasePower"></param>
    /// <param name="nPower"></param>
    /// <returns></returns>
    public int GetAttackPower(int nBasePower, int nPower)
    //nBasePower : dc = 基础物理攻击力 nPower : 随机加成的物理攻击力
    {
        // Reseeds the shared GameData.r on every damage roll, which also changes every later draw
        // from that generator, such as dodge, crit and skill choice.
        GameData.r = new System.Random(GameData.GetRandomSeed());

		if (nPower < 0) {
            nPower = 0;
        }
        damageString = string.Empty;
        int nAttackPower;
		//物理攻击力 = 基础攻击力 + 0到随机加成
        if (Type == "hero")//玩家
        {
            // Heroes with positive luck get a full-power hit with chance 1 in (21 − min(10,
            // luck)): luck 3 gives 1 in 18, and luck 10 or more gives 1 in 11. Otherwise the bonus
            // is a uniform 0..nPower.
            if (dBodyLuck > 0)
            {
                if (GameData.r.Next(0, 21 - Math.Min(10, dBodyLuck)) == 0)//物理攻击满值
                {
                    nAttackPower = nBasePower + nPower;
                }
                else 
                {
                    nAttackPower = nBasePower + GameData.r.Next(nPower + 1);
                }
            }else{

                nAttackPower = nBasePower + GameData.r.Next(nPower + 1);
                // Negative luck first rolls normally, then with chance 1 in (21 - min(10, -luck))
                // drops the random bonus; for example luck -3 gives 1 in 18.
                if ((-dBodyLuck) > 0)
                {
                    if (GameData.r.Next(0, 21 - Math.Min(10, -dBodyLuck)) == 0)
                    {
                        nAttackPower = nBasePower;//物理无攻击
                    }

                }
            }
        }
        else
        {
            // Non-heroes always roll the bonus uniformly in 0..nPower, so GetAttackPower(DC, DC)
            // spans DC to 2×DC.
            nAttackPower = nBasePower + GameData.r.Next(nPower + 1);
        }
        return nAttackPower;
	}

    public int GetMagicMPow(HumMagic UserMagic)
    {
        return UserMagic.MagicInfo.Power;
    }

    public int GetMagicPower(int nPower, HumMagic UserMagic)
    {
        // Adds a roll from DefPower up to DefMaxPower − 1. DefMaxPower must not be below DefPower,
        // because Random.Next throws on a negative bound; when they are equal, the roll is exactly
        // DefPower.
        return nPower + (UserMagic.MagicInfo.DefPower + GameData.r.Next(UserMagic.MagicInfo.DefMaxPower-UserMagic.MagicInfo.DefPower));
    }

    /// <summary>
    /// 判断发动攻击
    /// </summary>
    /// <param name="TargeTActorObject"></param>
    /// <param name="hitMode"></param>
    public virtual int AttackTarget(FightPerson TargeTActorObject, AttackTypeEnums hitMode)
    {
        // Computes outgoing damage in three steps. First a raw value from the hit mode or the
        // caster's job. Then skill multipliers. Finally mitigation, which runs on the target
        // object itself.
        int nPower = 0;
        //普通攻击方式
        if ((hitMode == AttackTypeEnums.Normal))
        {
            // A plain hit rolls DC plus 0..DC; DC 120 yields 120 to 240 before mitigation.
            nPower = GetAttackPower(Ability.DC, Ability.DC);
        }
        //魔法攻击方式
        else if (usingMagic.MagicInfo.Job == 0)//0:战士
        {
            // The skill roll is added to DC or SC times a whole multiplier. Convert.ToInt32 rounds
            // (Effect + 100) / 100 half to even: Effect 0 gives 1, 50 gives 2 and 150 gives 2.
            // Jobs 0, 5 and 8 scale with DC, jobs 1 and 2 with SC, and any other job leaves nPower
            // at 0.
            nPower = GetAttackPower(GetMagicPower(GetMagicMPow(usingMagic), this.usingMagic) + (int)Ability.DC * Convert.ToInt32((this.usingMagic.MagicInfo.Effect + 100) / 100f), Ability.DC);
        }
        else if (usingMagic.MagicInfo.Job == 1)//1:道士
        {
            nPower = GetAttackPower(GetMagicPower(GetMagicMPow(usingMagic), this.usingMagic) + (int)Ability.SC * Convert.ToInt32((this.usingMagic.MagicInfo.Effect + 100) / 100f), Ability.SC);
        }
        else if (usingMagic.MagicInfo.Job == 2)//2:法师
        {
            nPower = GetAttackPower(GetMagicPower(GetMagicMPow(usingMagic), this.usingMagic) + (int)Ability.SC * Convert.ToInt32((this.usingMagic.MagicInfo.Effect + 100) / 100f), Ability.SC);
        }
        else if (usingMagic.MagicInfo.Job == 5)
        {
            nPower = GetAttackPower(GetMagicPower(GetMagicMPow(usingMagic), this.usingMagic) + (int)Ability.DC * Convert.ToInt32((this.usingMagic.MagicInfo.Effect + 100) / 100f), Ability.DC);
        }else if (usingMagic.MagicInfo.Job == 8){
            nPower = GetAttackPower(GetMagicPower(GetMagicMPow(usingMagic), this.usingMagic) + (int)Ability.DC * Convert.ToInt32((this.usingMagic.MagicInfo.Effect + 100) / 100f), Ability.DC);
        }

        if (hitMode != AttackTypeEnums.Normal)
        { 
            // Skill level feeds both bonuses; level 2 gives HitDouble 5 and HitPlus 4. The bonuses
            // apply only while MP is above zero.
            m_nHitDouble = 1 + (this.usingMagic.Level * 2);
            m_nHitPlus = 2 + this.usingMagic.Level;
				// 如果魔法值不足则不会有额外攻击力
            if (MP > 0)
            {
                if (hitMode == AttackTypeEnums.PowerHit)
                {
                    nPower += m_nHitPlus;
                }else if (hitMode == AttackTypeEnums.FireHit){
										// nPower / 1000 is integer division taken first: with
										// nPower 2500 and HitDouble 5 the bonus is 2 × 5 × 10 =
										// 100, so FireHit gives 3750 + 100 = 3850. Below 1000, the
										// bonus is 0.
										nPower = Convert.ToInt32(nPower * 1.5) + (int)GameData.Round(nPower / 1000 * m_nHitDouble * 10);
                }else if (hitMode == AttackTypeEnums.BreakSky){
					                  nPower = Convert.ToInt32(nPower * 1.6) + (int)GameData.Round(nPower / 1000 * m_nHitDouble * 10);
                }else if (hitMode == AttackTypeEnums.BreakSun){
                    nPower = Convert.ToInt32(nPower * 1.2) + (int)GameData.Round(nPower / 1000 * m_nHitDouble * 10);
                }
            }
        }

        // Plain hits and job-0 skills use physical mitigation, everything else magical. A raw
        // value of 0 skips mitigation.
        if (nPower > 0)
        {
            if (hitMode == AttackTypeEnums.Normal)
                nPower = TargeTActorObject.GetHitStruckDamage(TargeTActorObject, nPower);
            else if(this.usingMagic.MagicInfo.Job == 0)
                nPower = TargeTActorObject.GetHitStruckDamage(TargeTActorObject, nPower);
            else
                nPower = TargeTActorObject.GetMagStruckDamage(TargeTActorObject, nPower);
        }
        //防御伤害比例
        if (!TargeTActorObject.isMonster && TargeTActorObject.Ability.ReducedDamageRate > 0)
        {
            // Only non-monster targets with a positive rate get this cut, in integer math: 200
            // with rate 25 becomes 150.
            nPower = nPower - nPower * TargeTActorObject.Ability.ReducedDamageRate / 100;
        }
        if (nPower < 0)
        {
            nPower = 0;
        }

	// Arena damage is divided by 10 after all other steps: 157 becomes 15.
	if( isInJJC ){
		  nPower /= 10;
	}

        return nPower;
    }

    /// <summary>
    /// 使用魔法
    /// </summary>
    /// <param name="nSpellPoint">使用魔法点</param>
    public void DamageSpell(long nSpellPoint)
    //nSpellPoint : 魔法力消耗值
    {

        // Costs of zero or less change nothing. A cost at or above current MP empties it: MP 40
        // with cost 40 or 55 ends at 0.
        if (nSpellPoint > 0)
        {
            if (MP - nSpellPoint > 0)
            {
                //如果当前蓝量大于消耗的蓝量时减去玩家蓝量就是当前蓝量
                MP -= (int)nSpellPoint;
            }
            else
            {
                MP = 0;
            }
        }
    }

    //计算魔法消耗
    public int AttackDir_GetMagicSpell(HumMagic UserMagic)
    {
        // EffectType 0 means a flat cost. Any other value charges a percentage of current MP,
        // rounded down: MP 300 with Spell 20 costs 60, and MP 4 with the same skill costs 0.
        if (UserMagic.MagicInfo.EffectType == 0)
        {
            return UserMagic.MagicInfo.Spell;
        }
        else
        {
            //按当前魔法值比例消耗
            return MP * UserMagic.MagicInfo.Spell / 100;
        }

    }

    /// <summary>
    /// 判断人物是否合法
    /// </summary>
    /// <param name="BaseObject"></param>
    /// <returns></returns>
    public virtual bool IsProperTarget(FightPerson BaseObject)
    {
        // The base class accepts every fighter; subclasses may override this.
        return true;
    }

    /// <summary>
    /// Runs on the object it is called on. AttackTarget calls it on the target and passes the
    /// target again, so Ability, isMonster and Target all refer to the same fighter here.
    /// </summary>
    public int GetHitStruckDamage(FightPerson Target, int nDamage)
    {
 
        //物理伤害比例
        nDamage += nDamage * Ability.DCRate / 100;
        // Next(0, CritRate + 1) returning 0 means no crit. CritRate 0 never crits, and CritRate 9
        // crits 9 times in 10.
        bool rbCorStrike = false;
        //暴击机率
        if (GameData.r.Next(0, Convert.ToInt32(Ability.CritRate)+1) == 0) {
            rbCorStrike = false;
        }else{
            rbCorStrike = true;
        }

        if (rbCorStrike)
        {
            // A crit doubles the damage and adds DCDamageRate percent: 100 with rate 50 becomes
            // 250.
            nDamage = (nDamage * 2) + (nDamage * Ability.DCDamageRate / 100);
        }

        // Armor starts at AC. Between two non-monsters, PKAC is added. Against a monster attacker,
        // MonsterAC is added and ReduceMonsterDamage percent is taken off the damage.
        int nArmor = Target.Ability.AC;
        //无惧于怪物同怪物PK时PK防御对防御的影响=0
        if (!Target.isMonster && !isMonster)
        {
            nArmor += Target.Ability.PKAC;
        }
        if (!Target.isMonster && isMonster)
        {
            nArmor += Target.Ability.MonsterAC;
            nDamage -= nDamage * Target.Ability.ReduceMonsterDamage/100;
        }

        //伤害力不大于敌人防御力时无伤害
        if ((nDamage - nArmor) <= 0)
        {
            // The first armor check uses the damage before shield and reflect, so a hit that
            // cannot beat armor costs the target no MP.
            return 0;
        }
        

        // 魔法盾
        nDamage = CheckMagicShield(Target, nDamage);

        //反伤状态先消耗目标魔法值抵扣伤害
        if(Target.hasFanShangBuff){
            // Reflect spends the target's MP before HP. With MP 80, damage 50 costs 50 MP and
            // leaves 0; damage 120 leaves 40 and empties MP.
            if (Target.MP > nDamage)
            {
                Target.MP -= nDamage;
                nDamage = 0;
            }
            else
            {
                nDamage -= Target.MP;
                Target.MP = 0;
            }
        }
        

        // Armor is subtracted once, at the end: damage 90 against armor 30 deals 60, and anything
        // under 30 deals 0.
        if ((nDamage - nArmor) < 0)
        {
            return 0;
        }

        //降低伤害，如果伤害力-敌人防御力大于等于0返回
        return nDamage - nArmor;


    }

    /// <summary>
    /// 魔法盾防御
    /// </summary>
    /// <param name="Target"></param>
    /// <param name="nDamage">掉血量</param>
    /// <returns>int damage</returns>
    private int CheckMagicShield(FightPerson Target, int nDamage)
    {
        //检查被攻击者魔法盾是否开启
        if (Target.hasMagicShieldOn)
        {
            //玩家消耗的魔法值 = Sc（魔法力）* 0.15
            int num = Convert.ToInt32(Target.Ability.SC * 0.15f);
            //如果被攻击者的魔法值大于当前魔法盾需要的蓝量 减去被攻击者的魔法值
            if (Target.MP > num)
            {

                // The shield costs the target SC × 0.15 MP per hit, rounded. With SC 200 the cost
                // is 30. A 20-point hit is absorbed fully and the shield stays up; a 50-point hit
                // leaves 20 and drops the shield.
                Target.MP -= num;
                if (num >= nDamage)
                {
                    //消耗蓝量不小于伤害时 减免全部伤害
                    nDamage = 0;
                }
                else
                {
                    nDamage -= num;
                    Target.hasMagicShieldOn = false;
                }
            }
            else
            {
                //只要蓝量大于0就可以扣血，减去减免后的伤害
                if (Target.MP > 0)
                {
                    // When MP cannot cover the shield cost, the remaining MP still absorbs damage
                    // without being spent, and the shield goes down.
                    nDamage -= Math.Min(nDamage, Target.MP);
                }
                Target.hasMagicShieldOn = false;
            }
            return nDamage;
        }
        return nDamage;
    }

    /// <summary>
    /// Magic counterpart of GetHitStruckDamage with the same call pattern. It uses MCRate,
    /// MCritRate and MCDamageRate, and against monster attackers only MonsterAC applies, with no
    /// ReduceMonsterDamage cut.
    /// </summary>
    public int GetMagStruckDamage(FightPerson Target, int nDamage)
    {
       //魔法伤害比例
        nDamage += nDamage * Ability.MCRate / 100;

        //暴击
        bool rbCorStrike = false;
        // Same crit test as the physical path: MCritRate 4 crits 4 times in 5, and 0 never crits.
        if (GameData.r.Next(0, Convert.ToInt32(Ability.MCritRate)+1) == 0)
        {
            rbCorStrike = false;
        }else{
            rbCorStrike = true;
        }

        if (rbCorStrike)
        {
            nDamage = (nDamage * 2) + (nDamage * Ability.MCDamageRate / 100);
        }

        // Armor, shield, reflect and the final subtraction follow the physical order; a 90-point
        // spell against armor 30 with no shield or reflect deals 60.
        int nArmor = Target.Ability.AC;
        //无惧于怪物同怪物PK时PK防御对防御的影响=0
        if (!Target.isMonster && !isMonster)
        {
            nArmor += Target.Ability.PKAC;
        }
        if (!Target.isMonster && isMonster)
        {
            nArmor += Target.Ability.MonsterAC;
        }
        //伤害力不大于敌人防御力时无伤害
        if ((nDamage - nArmor) <= 0)
        {
            return 0;
        }

        nDamage = CheckMagicShield(Target, nDamage);

        //反伤状态先消耗目标魔法值抵扣伤害
        if(Target.hasFanShangBuff){

            if (Target.MP > nDamage)
            {
                Target.MP -= nDamage;
                nDamage = 0;
            }
            else
            {
                nDamage -= Target.MP;
                Target.MP = 0;
            }
        }
        
        if ((nDamage - nArmor) < 0)
        {
            return 0;
        }

        return nDamage - nArmor;
    }
    #endregion
}
