/*
 * Keeps the player's energy count and an optional unlimited-energy period in PlayerPrefs, so both
 * survive restarts. Awake makes the first instance the static main and runs Initialized.
 * Initialized rebuilds the current count and the next recovery time from the stored full-power
 * date, then, for a returning player, restores the unlimited state from its stored begin and end
 * dates. Update ticks about once per unscaled second, counting down to the next recovery and to
 * the end of the unlimited period and firing timer events through EventManager. Every count change
 * goes through SetPowerCount, which clamps, stores, fires an event and rewrites the stored
 * full-power date.
 */
using UnityEngine;
using System;

/// <summary>
/// 玩家的能量管理器.
/// </summary>
public class PowerManager : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// Upper bound for the stored count; SetPowerCount clamps to it, so IsFullPower's equality test
    /// is enough.
    /// </summary>
    public readonly int MAX_POWER_COUNT = 5;
    /// <summary>
    /// Seconds to recover one unit, since it is always passed to AddSeconds; a full refill from
    /// zero takes 5 × 300 = 1500 seconds.
    /// </summary>
    public readonly int PLAYER_POWER_RECOVER = 300;

    #endregion Constants

    #region Variables

    /// <summary>
    /// Backing field of PowerState; Update reads it directly instead of going through the property.
    /// </summary>
    private PowerState m_powerState;
    /// <summary>
    /// Cache of the stored next recovery date; DateTime.MinValue means not loaded, so the
    /// nextRecoverDate getter reads PlayerPrefs again.
    /// </summary>
    private DateTime m_NextRecoverDate = DateTime.MinValue;
    /// <summary>
    /// Whole seconds until the next unit, refreshed on each tick in Update; every NoteRecoverDate
    /// call resets it to PLAYER_POWER_RECOVER.
    /// </summary>
    private int leftNextSecond;
    private bool m_IsTimer;

    private static PowerManager _main;

    #endregion Variables

    #region Properties

    /// <summary>
    /// A change fires three events in order: state change, unlimited countdown, recovery countdown.
    /// Callers set LeftUnLimitEndSecond first so the second event carries the new value. Setting
    /// the same state fires nothing.
    /// </summary>
    public PowerState PowerState
    {
        get { return m_powerState; }
        private set
        {
            if (value == m_powerState) return;
            var oldState = m_powerState;
            m_powerState = value;
            EventManager.main.Fire(this, new OnPowerStateChanged(oldState, m_powerState));
            EventManager.main.Fire(this, new OnUnLimitTimerChanged(LeftUnLimitEndSecond));
            EventManager.main.Fire(this, new OnPowerTimerChanged(LeftNextSecond));
        }
    }

    public bool IsFullPower
    {
        get { return CurrentPowerCount == MAX_POWER_COUNT; }
    }

    public int LeftNextSecond
    {
        get { return leftNextSecond; }
    }

    /// <summary>
    /// Whole seconds left in the unlimited period, 0 once it has ended; set by SetUnLimitTime,
    /// AddUnLimitTime, CheckUnLimitState and Update's tick.
    /// </summary>
    public int LeftUnLimitEndSecond { get; private set; }

    #endregion Properties

    #region Other Properties

    /// <summary>
    /// Each PlayerPrefs key is the same prefix plus its own suffix, so the keys stay apart from
    /// each other. The full-power date is stored as six integer fields, the next recovery date as a
    /// ticks string.
    /// </summary>
    public static readonly string KEY_POWER_COUNT = typeof(PowerManager).GetType().FullName + "powerCount";
    public static readonly string KEY_POWER_YEAR = typeof(PowerManager).GetType().FullName + "powerYear";
    public static readonly string KEY_POWER_MONTH = typeof(PowerManager).GetType().FullName + "powerMonth";
    public static readonly string KEY_POWER_DAY = typeof(PowerManager).GetType().FullName + "powerDay";
    public static readonly string KEY_POWER_HOUR = typeof(PowerManager).GetType().FullName + "powerHour";
    public static readonly string KEY_POWER_MINUTE = typeof(PowerManager).GetType().FullName + "powerMinute";
    public static readonly string KEY_POWER_SECOND = typeof(PowerManager).GetType().FullName + "powerSecond";
    public static readonly string KEY_NEXT_LEFT_SECOND = typeof(PowerManager).GetType().FullName + "nextLeftSecond";
    public static readonly string KEY_NEXT_RECOVER_DATE = typeof(PowerManager).GetType().FullName + "nextRecoverDate";

    /// <summary>
    /// The begin and end of the unlimited period are stored as six integer fields each, written
    /// through SetDateToStore.
    /// </summary>
    public static readonly string KEY_UNLIMIT_YEAR_BEGIN = typeof(PowerManager).GetType().FullName + "unLimitYearBegin";
    public static readonly string KEY_UNLIMIT_MONTH_BEGIN = typeof(PowerManager).GetType().FullName + "unLimitMonthBegin";
    public static readonly string KEY_UNLIMIT_DAY_BEGIN = typeof(PowerManager).GetType().FullName + "unLimitDayBegin";
    public static readonly string KEY_UNLIMIT_HOUR_BEGIN = typeof(PowerManager).GetType().FullName + "unLimitHourBegin";
    public static readonly string KEY_UNLIMIT_MINUTE_BEGIN = typeof(PowerManager).GetType().FullName + "unLimitMinuteBegin";
    public static readonly string KEY_UNLIMIT_SECOND_BEGIN = typeof(PowerManager).GetType().FullName + "unLimitSecondBegin";

    public static readonly string KEY_UNLIMIT_YEAR_END = typeof(PowerManager).GetType().FullName + "unLimitYearEnd";
    public static readonly string KEY_UNLIMIT_MONTH_END = typeof(PowerManager).GetType().FullName + "unLimitMonthEnd";
    public static readonly string KEY_UNLIMIT_DAY_END = typeof(PowerManager).GetType().FullName + "unLimitDayEnd";
    public static readonly string KEY_UNLIMIT_HOUR_END = typeof(PowerManager).GetType().FullName + "unLimitHourEnd";
    public static readonly string KEY_UNLIMIT_MINUTE_END = typeof(PowerManager).GetType().FullName + "unLimitMinuteEnd";
    public static readonly string KEY_UNLIMIT_SECOND_END = typeof(PowerManager).GetType().FullName + "unLimitSecondEnd";

    /// <summary>
    /// Coins charged by FillPower when the refill is not free.
    /// </summary>
    public static readonly int FILL_POWER_PRICE = 900;

    /// <summary>
    /// Read back from whole-second fields, so milliseconds are lost; with nothing stored the read
    /// fails and gives DateTime.MinValue, which CheckUnLimitState treats as already ended.
    /// </summary>
    public DateTime UnLimitEndDate
    {
        get { return GetDateFromStore(KEY_UNLIMIT_YEAR_END, KEY_UNLIMIT_MONTH_END, KEY_UNLIMIT_DAY_END, KEY_UNLIMIT_HOUR_END, KEY_UNLIMIT_MINUTE_END, KEY_UNLIMIT_SECOND_END, 0); }
        private set { SetDateToStore(KEY_UNLIMIT_YEAR_END, KEY_UNLIMIT_MONTH_END, KEY_UNLIMIT_DAY_END, KEY_UNLIMIT_HOUR_END, KEY_UNLIMIT_MINUTE_END, KEY_UNLIMIT_SECOND_END, value); }
    }

    public DateTime UnLimitBeginDate
    {
        // With nothing stored this reads as DateTime.MaxValue, so the current time is before the
        // begin and CheckUnLimitState chooses Normal.
        get { return GetDateFromStore(KEY_UNLIMIT_YEAR_BEGIN, KEY_UNLIMIT_MONTH_BEGIN, KEY_UNLIMIT_DAY_BEGIN, KEY_UNLIMIT_HOUR_BEGIN, KEY_UNLIMIT_MINUTE_BEGIN, KEY_UNLIMIT_SECOND_BEGIN, 1); }
        private set { SetDateToStore(KEY_UNLIMIT_YEAR_BEGIN, KEY_UNLIMIT_MONTH_BEGIN, KEY_UNLIMIT_DAY_BEGIN, KEY_UNLIMIT_HOUR_BEGIN, KEY_UNLIMIT_MINUTE_BEGIN, KEY_UNLIMIT_SECOND_BEGIN, value); }
    }

    public bool CanPlayGame
    {
        get { return CurrentPowerCount > 0 || PowerState == PowerState.UnLimit; }
    }

    #endregion Other Properties

    #region Manage Properties

    /// <summary>
    /// Tick length in seconds shared by both countdowns in Update.
    /// </summary>
    public static readonly int TimerInterval = 1;
    /// <summary>
    /// Unscaled time gathered since the last tick; it is static, so Initialized resets it.
    /// </summary>
    private static float m_SumInterVal = 0;

    #endregion

    #region Other Properties

    /// <summary>
    /// Read through the cache, written straight to PlayerPrefs as ticks; the setter clears the
    /// cache so the next read reloads the stored value. With no stored value the default "0" parses
    /// to DateTime.MinValue, so the cache stays empty and every read goes back to PlayerPrefs.
    /// </summary>
    DateTime nextRecoverDate
    {
        get
        {
            if (m_NextRecoverDate == DateTime.MinValue)
            {
                var time = long.Parse(PlayerPrefs.GetString(KEY_NEXT_RECOVER_DATE, "0"));
                m_NextRecoverDate = new DateTime(time);
            }
            return m_NextRecoverDate;
        }
        set
        {
            m_NextRecoverDate = DateTime.MinValue;
            PlayerPrefs.SetString(KEY_NEXT_RECOVER_DATE, value.Ticks.ToString());
        }
    }

    public static PowerManager main
    {
        get { return _main; }
    }

    public int MaxPowerCount
    {
        get { return MAX_POWER_COUNT; }
    }

    public int CurrentPowerCount
    {
        // The stored value is the only copy of the count; it reads 0 before the first write.
        get { return PlayerPrefs.GetInt(KEY_POWER_COUNT, 0); }
    }

    #endregion Other Properties

    #region Unity Messages

    void Awake()
    {
        // Only the first instance becomes main and runs Initialized; later instances skip it.
        if (_main == null) _main = this;
        if (_main == this) Initialized();
    }

    #endregion Unity Messages

    #region Public Methods

    /// <summary>
    /// 加满能量
    /// </summary>
    public bool FillPower(bool free = false)
    {
        // With free set, refills to MAX_POWER_COUNT at no cost. Otherwise coins are taken only
        // when at least FILL_POWER_PRICE are available; with fewer, nothing changes and false is
        // returned.
        if (free)
        {
            SetPowerCount(MAX_POWER_COUNT);
            return true;
        }
        var coins = InitScript.GetCoinsCount();
        if (coins >= FILL_POWER_PRICE)
        {
            InitScript.AddCoinsCount(-FILL_POWER_PRICE);
            SetPowerCount(MAX_POWER_COUNT);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置无限体力时间
    /// </summary>
    public void SetUnLimitTime(int minute)
    {
        // A zero or negative length ends an active unlimited period at once; in Normal it does
        // nothing.
        if (minute <= 0)
        {
            if (PowerState == PowerState.UnLimit)
            {
                // The stored end date ends too, so a restart does not bring the period back.
                UnLimitEndDate = DateTime.Now;
                PowerState = PowerState.Normal;
            }
            return;
        }
        // A positive length starts a new period from now; in UnLimit it replaces the remaining
        // time rather than adding to it. The stored end keeps whole seconds only, so 30 minutes
        // usually yields LeftUnLimitEndSecond 1799 rather than 1800.
        if (PowerState == PowerState.Normal)
        {
            UnLimitBeginDate = DateTime.Now;
            UnLimitEndDate = DateTime.Now.AddMinutes(minute);
            LeftUnLimitEndSecond = (int)(UnLimitEndDate - DateTime.Now).TotalSeconds;
            PowerState = PowerState.UnLimit;
        }
        else
        {
            UnLimitBeginDate = DateTime.Now;
            UnLimitEndDate = DateTime.Now.AddMinutes(minute);
            LeftUnLimitEndSecond = (int)(UnLimitEndDate - DateTime.Now).TotalSeconds;
        }
    }

    /// <summary>
    /// 增加无限体力时间
    /// </summary>
    public bool AddUnLimitTime(int minute)
    {
        // Returns false for a non-positive length and for any state other than Normal and UnLimit.
        if (minute <= 0) return false;
        if (PowerState == PowerState.Normal)
        {
            UnLimitBeginDate = DateTime.Now;
            UnLimitEndDate = DateTime.Now.AddMinutes(minute);
            LeftUnLimitEndSecond = (int)(UnLimitEndDate - DateTime.Now).TotalSeconds;
            PowerState = PowerState.UnLimit;
            return true;
        }
        else if (PowerState == PowerState.UnLimit)
        {
            // Extends from the stored end, not from now: 10 minutes left plus 5 leaves about 15
            // minutes, and the begin date is kept.
            UnLimitEndDate = UnLimitEndDate.AddMinutes(minute);
            LeftUnLimitEndSecond = (int)(UnLimitEndDate - DateTime.Now).TotalSeconds;
            return true;
        }
        return false;
    }

    #endregion Public Methods

    #region Methods

    void Initialized()
    {
        // The accumulator is static, so it can hold time gathered by an earlier instance.
        m_SumInterVal = 0;
        // "第一次登陆，设置体力为最大值，设置下一次恢复时间为当前时间加上恢复时间";
        if (!PlayerPrefs.HasKey(KEY_POWER_COUNT))
        {
            leftNextSecond = PLAYER_POWER_RECOVER;

            // On a first launch SetPowerCount at max writes both the count and the full-power
            // date, and the unlimited period is not checked.
            PowerState = PowerState.Normal;
            SetPowerCount(MAX_POWER_COUNT);
        }
        else
        {
            // "非第一次登陆，查询当前时间与体力量为满的时间的关系，做相应的设置";
            DateTime fullDate = new DateTime(
                PlayerPrefs.GetInt(KEY_POWER_YEAR),
                PlayerPrefs.GetInt(KEY_POWER_MONTH),
                PlayerPrefs.GetInt(KEY_POWER_DAY),
                PlayerPrefs.GetInt(KEY_POWER_HOUR),
                PlayerPrefs.GetInt(KEY_POWER_MINUTE),
                PlayerPrefs.GetInt(KEY_POWER_SECOND));

            if (DateTime.Compare(DateTime.Now, fullDate) >= 0)
            {
                // "当前时间>=体力量为满的时间，说明已经可以为最大量了，设置体力为最大值，设置下一次恢复时间为当前时间加上恢复时间";
                leftNextSecond = PLAYER_POWER_RECOVER;

                NoteRecoverDate(DateTime.Now.AddSeconds(MAX_POWER_COUNT * PLAYER_POWER_RECOVER));
                SetPowerCount(MAX_POWER_COUNT);
            }
            else
            {
                // "否则，说明当前还不足最大量，需要进行计算，计算方法在文档中，Date1即是fullDate，Date2是now，PowerTime==5 * 60(设计要求)";
                // "Count=(Date1-Date2)/(PowerTime)取整，Time=(Date1-Date2)%(PowerTime)，分别当作小于5体力时的体力数量和下次恢复的时间";
                DateTime now = DateTime.Now;
                // The loop finds the smallest number k of recovery intervals, from 1 to 5, after
                // which now reaches fullDate; k units are still missing. With fullDate 700 s away:
                // 300 < 700 and 600 < 700, then 900 ≥ 700 gives k = 3.
                bool end = false;
                int secondtimer = 1;
                int maxsecond = MAX_POWER_COUNT * PLAYER_POWER_RECOVER;
                while (!end)
                {
                    if (DateTime.Compare(now.AddSeconds(PLAYER_POWER_RECOVER * secondtimer), fullDate) >= 0)
                    {
                        end = true;
                    }
                    else
                    {
                        secondtimer++;
                    }
                    if (secondtimer * PLAYER_POWER_RECOVER >= maxsecond)
                    {
                        end = true;
                    }
                }
                // More than a full refill still remaining (a clock set back) means the player is at
                // zero power with a fresh full refill from now.
                if ((fullDate - now).TotalSeconds > maxsecond)
                {
                    leftNextSecond = PLAYER_POWER_RECOVER;
                    nextRecoverDate = DateTime.Now.AddSeconds(PLAYER_POWER_RECOVER);
                    SetPowerCount(0);
                    NoteRecoverDate(DateTime.Now.AddSeconds(maxsecond));
                }
                else
                {
                    // Units held are five minus the missing k: for 700 s, (1500 − 900) / 300 = 2,
                    // and 700 % 300 = 100 s until the next one, since the three missing units take
                    // 100 + 600 s. An exact multiple such as 600 s gives 0 s, so the next recovery
                    // date is now.
                    var recoverCount = (maxsecond - secondtimer * PLAYER_POWER_RECOVER) / PLAYER_POWER_RECOVER;
                    leftNextSecond = (int)(fullDate - DateTime.Now).TotalSeconds % PLAYER_POWER_RECOVER;
                    nextRecoverDate = DateTime.Now.AddSeconds(leftNextSecond);
                    // This call and NoteRecoverDate below can set leftNextSecond back to 300;
                    // Update's first tick recomputes it from nextRecoverDate.
                    SetPowerCount(recoverCount);
                    // The saved full date stays as it was, so a restart loses no recovery time.
                    NoteRecoverDate(fullDate);
                }
            }

            // Restores Normal or UnLimit from the stored period; only returning players reach
            // this.
            CheckUnLimitState();
        }
    }

    /// <summary>
    /// Before the stored begin, or at or after the stored end, the state is Normal with 0 seconds
    /// left; in between it is UnLimit with the remaining seconds. Unset dates read as MaxValue and
    /// MinValue, so they give Normal.
    /// </summary>
    private void CheckUnLimitState()
    {
        DateTime begin = GetUnLimitBeginDate();
        DateTime end = GetUnLimitEndDate();
        if (DateTime.Compare(DateTime.Now, begin) < 0)
        {
            // 当前时间早于无限体力开始时间
            LeftUnLimitEndSecond = 0;
            PowerState = PowerState.Normal;
        }
        else if (DateTime.Compare(DateTime.Now, end) >= 0)
        {
            // 当前时间大于无限体力结束时间
            LeftUnLimitEndSecond = 0;
            PowerState = PowerState.Normal;
        }
        else
        {
            // 处理无限体力状态
            LeftUnLimitEndSecond = (int)(end - DateTime.Now).TotalSeconds;
            PowerState = PowerState.UnLimit;
        }
    }

    /// <summary>
    /// Both countdowns share one tick: each does its per-second work once at least TimerInterval of
    /// unscaled time has gathered, and the interval is taken off only at the end, so both parts see
    /// the same tick in a frame. Unscaled time keeps the timers running while Time.timeScale is 0.
    /// </summary>
    void Update()
    {
        m_SumInterVal += Time.unscaledDeltaTime;
        #region 体力状态
        if (!IsFullPower)
        {
            if (m_SumInterVal >= TimerInterval)
            {
                leftNextSecond = (int)(nextRecoverDate - DateTime.Now).TotalSeconds;
                // The seconds are truncated and then one is taken off, floored at 0, so a date 0.5
                // s away already counts as 0.
                leftNextSecond = (leftNextSecond -= 1) < 0 ? 0 : leftNextSecond;
                EventManager.main.Fire(this, new OnPowerTimerChanged(leftNextSecond));
            }
            // Checked every frame, but leftNextSecond only changes on a tick. Every interval that
            // passed since the recovery date (time away from Update) adds a unit, and the next
            // recovery keeps to the same rhythm.
            if (leftNextSecond <= 0)
            {
                // With the recovery date 650 s in the past, 1 + 650 / 300 = 3 units, and the next
                // date moves 900 s on, to 250 s from now.
                int recovered = 1 + (int)(DateTime.Now - nextRecoverDate).TotalSeconds / PLAYER_POWER_RECOVER;
                nextRecoverDate = nextRecoverDate.AddSeconds(recovered * PLAYER_POWER_RECOVER);
                // The date moves before AddPower because SetPowerCount derives the stored
                // full-power date from nextRecoverDate.
                AddPower(recovered);
                leftNextSecond = (int)(nextRecoverDate - DateTime.Now).TotalSeconds;
            }
        }
        #endregion

        #region 无限体力状态
        if (m_powerState == PowerState.UnLimit)
        {
            DateTime end = GetUnLimitEndDate();
            if (m_SumInterVal >= TimerInterval)
            {
                // The end is reread from PlayerPrefs each frame; the countdown is clamped to 0
                // once the end is reached.
                LeftUnLimitEndSecond = (int)(end - DateTime.Now).TotalSeconds;

                if (LeftUnLimitEndSecond <= 0 || DateTime.Compare(DateTime.Now, end) >= 0)
                {
                    LeftUnLimitEndSecond = 0;
                }
                EventManager.main.Fire(this, new OnUnLimitTimerChanged(LeftUnLimitEndSecond));
            }

            // Checked every frame but changed only on a tick or by the setters above; switching to
            // Normal fires the state events, after which this block stops running.
            if (LeftUnLimitEndSecond <= 0)
            {
                PowerState = PowerState.Normal;
            }
        }
        #endregion

        // Taking off one interval instead of zeroing keeps the remainder: 1.2 s gathered leaves
        // 0.2 s toward the next tick.
        if (m_SumInterVal >= TimerInterval) m_SumInterVal -= TimerInterval;
    }

    void NoteRecoverDate(DateTime date)
    {
        // Stores the full-power date to whole seconds; Initialized compares it with the clock on
        // the next launch.
        NoteRecoverDate(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
    }

    /// <summary>
    /// Notes the recover date.
    /// </summary>
    void NoteRecoverDate(int year, int month, int day, int hour, int minute, int second)
    {
        // Every noted date restarts the shown countdown at a full interval until Update's next
        // tick corrects it.
        leftNextSecond = PLAYER_POWER_RECOVER;
        PlayerPrefs.SetInt(KEY_POWER_YEAR, year);
        PlayerPrefs.SetInt(KEY_POWER_MONTH, month);
        PlayerPrefs.SetInt(KEY_POWER_DAY, day);
        PlayerPrefs.SetInt(KEY_POWER_HOUR, hour);
        PlayerPrefs.SetInt(KEY_POWER_MINUTE, minute);
        PlayerPrefs.SetInt(KEY_POWER_SECOND, second);
    }

    /// <summary>
    /// Adds the power.
    /// </summary>
    /// <param name="value">Value.</param>
    public void AddPower(int value)
    {
        // Goes through SetPowerCount, so the sum is clamped: 4 plus 3 stores 5, and a negative
        // value lowers the count to no less than 0.
        SetPowerCount(CurrentPowerCount + value);
    }

    /// <summary>
    /// 使用能量
    /// </summary>
    public bool CostPower()
    {
        // Normal spends one stored unit and fails at zero; UnLimit succeeds without spending; any
        // other state fails.
        switch (PowerState)
        {
            case PowerState.Normal:
                if (CurrentPowerCount <= 0)
                {
                    return false;
                }
                else
                {
                    SetPowerCount(CurrentPowerCount - 1);
                    return true;
                }
            case PowerState.UnLimit:
                return true;
            default: return false;
        }
    }

    public DateTime GetDateFromStore(string key_year, string key_month, string key_day, string key_hour, string key_minute, string key_second, int defaultValueType)
    {
        try
        {
            // A missing field reads as 0, and a year, month or day of 0 makes the DateTime
            // constructor throw, so the catch returns MinValue for defaultValueType 0 and MaxValue
            // for any other.
            return new DateTime(
                PlayerPrefs.GetInt(key_year, 0),
                PlayerPrefs.GetInt(key_month, 0),
                PlayerPrefs.GetInt(key_day),
                PlayerPrefs.GetInt(key_hour, 0),
                PlayerPrefs.GetInt(key_minute, 0),
                PlayerPrefs.GetInt(key_second, 0));
        }
        catch
        {
            if (defaultValueType == 0) return DateTime.MinValue;
            else return DateTime.MaxValue;
        }
    }

    public void SetDateToStore(string key_year, string key_month, string key_day, string key_hour, string key_minute, string key_second, DateTime date)
    {
        // Only whole seconds are kept, so a date read back can be up to a second earlier than the
        // one written.
        PlayerPrefs.SetInt(key_year, date.Year);
        PlayerPrefs.SetInt(key_month, date.Month);
        PlayerPrefs.SetInt(key_day, date.Day);
        PlayerPrefs.SetInt(key_hour, date.Hour);
        PlayerPrefs.SetInt(key_minute, date.Minute);
        PlayerPrefs.SetInt(key_second, date.Second);
    }

    public DateTime GetUnLimitBeginDate()
    {
        return GetDateFromStore(KEY_UNLIMIT_YEAR_BEGIN, KEY_UNLIMIT_MONTH_BEGIN, KEY_UNLIMIT_DAY_BEGIN, KEY_UNLIMIT_HOUR_BEGIN, KEY_UNLIMIT_MINUTE_BEGIN, KEY_UNLIMIT_SECOND_BEGIN, 1);
    }

    public DateTime GetUnLimitEndDate()
    {
        return GetDateFromStore(KEY_UNLIMIT_YEAR_END, KEY_UNLIMIT_MONTH_END, KEY_UNLIMIT_DAY_END, KEY_UNLIMIT_HOUR_END, KEY_UNLIMIT_MINUTE_END, KEY_UNLIMIT_SECOND_END, 0);
    }

    private void SetPowerCount(int value)
    {
        // Clamping first keeps the stored count within 0..MAX_POWER_COUNT.
        value = Mathf.Clamp(value, 0, MAX_POWER_COUNT);
        int oldValue = CurrentPowerCount;
        PlayerPrefs.SetInt(KEY_POWER_COUNT, value);
        // Leaving full power starts the first recovery interval now; with power already below
        // full, the running recovery date stays.
        if (oldValue == MAX_POWER_COUNT && CurrentPowerCount < MAX_POWER_COUNT)
        {
            nextRecoverDate = DateTime.Now.AddSeconds(PLAYER_POWER_RECOVER);
        }

        if (oldValue != CurrentPowerCount)
        {
            EventManager.main.Fire(this, new OnPowerCountChanged(PlayerPrefs.GetInt(KEY_POWER_COUNT, 0)));
            // The full-power date is the next recovery date plus the other missing units' time, so
            // spending 2 from full gives now + 600 s and the running countdown is kept.
            if (CurrentPowerCount < MAX_POWER_COUNT)
                NoteRecoverDate(nextRecoverDate.AddSeconds((MAX_POWER_COUNT - CurrentPowerCount - 1) * PLAYER_POWER_RECOVER));
        }

        if (CurrentPowerCount >= MAX_POWER_COUNT)
        {
            m_IsTimer = false;
            // At full the stored full-power date becomes now, so the next launch takes the
            // already-full branch of Initialized.
            NoteRecoverDate(DateTime.Now);
        }
        else
        {
            m_IsTimer = true;
        }
    }

    void OnDestroy()
    {
        // Clears main only when this instance holds it, so destroying another instance leaves the
        // main one registered.
        if (_main == this) _main = null;
    }

    #endregion Methods
}
