using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The newcomer package (gift.0099): offered for 48 hours from the player's first start until it is
/// bought.
/// </summary>
public class GiftPackageComponent : MonoBehaviour
{
    private const string KEY_FIRST_START = "GiftPackageComponent.FirstStart";
    private const string PACKAGE_KEY = "gift.0099";
    private const int OFFER_HOURS = 48;

    private static GiftPackageComponent _main;

    public static GiftPackageComponent main
    {
        get { return _main; }
    }

    void Awake()
    {
        // A destroyed one (equal to null) is replaced by the next one.
        if (_main == null)
        {
            _main = this;
        }
        if (!PlayerPrefs.HasKey(KEY_FIRST_START))
        {
            PlayerPrefs.SetString(KEY_FIRST_START, DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
        }
    }

    private DateTime EndDate
    {
        get
        {
            DateTime firstStart = DateTime.Parse(PlayerPrefs.GetString(KEY_FIRST_START), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return firstStart.AddHours(OFFER_HOURS);
        }
    }

    /// <summary>
    /// True while the package is offered: not bought and within its time.
    /// </summary>
    public bool HasPackage()
    {
        return !PurchaseItem.GetBuyOnlyOnceFlag(PACKAGE_KEY) && OnTimeLimitDate();
    }

    /// <summary>
    /// True until 48 hours after the first start.
    /// </summary>
    public bool OnTimeLimitDate()
    {
        return DateTime.Now < EndDate;
    }

    /// <summary>
    /// The time left of the offer (zero once it is over).
    /// </summary>
    public TimeSpan timeSpan
    {
        get
        {
            TimeSpan left = EndDate - DateTime.Now;
            return left > TimeSpan.Zero ? left : TimeSpan.Zero;
        }
    }
}
