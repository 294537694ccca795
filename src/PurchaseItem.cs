/*
 * Shows one in-app purchase offer: it maps the item's serialized key to a store product id, prints
 * that product's price and sends button taps to the IAP manager. Offers marked buy-once hide
 * themselves once their PlayerPrefs flag is set, checked at Start and again on each
 * ON_PURCHASE_FINISH message registered in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PurchaseItem : View
{

    /// <summary>
    /// Maps item keys set in the Inspector to store product ids; a key not listed here gives null,
    /// and the purchase button then only logs.
    /// </summary>
    static readonly Dictionary<string,string> SkuMap = new Dictionary<string, string>{
        {"coins.100","g7_cpar1806001.coins.0099"},
        {"coins.525","g7_cpar1806001.coins.0499"},
        {"coins.1100","g7_cpar1806001.coins.0999"},
        {"coins.2400","g7_cpar1806001.coins.1999"},
        {"coins.5200","g7_cpar1806001.coins.3999"},
        {"coins.9800","g7_cpar1806001.coins.6999"},
        {"gift.0099","g7_cpar1806001.gift.0099"},
        {"gift.0999","g7_cpar1806001.gift.0999"},
        {"gift.4999","g7_cpar1806001.gift.4999"},
    };

    [SerializeField]
    string skuidKey = string.Empty;

    [SerializeField]
    float discount = 1;
    [SerializeField]
    Image icon;
    [SerializeField]
    int coins;
    [SerializeField]
    Button purchaseButton;
    [SerializeField]
    bool buyOnlyOnce;

    IAPManager mIAPMgr;

    void Awake()
    {
        Controller.Instance.RegisterViewCommand(this, "ON_PURCHASE_FINISH");
    }

    void Start()
    {

        purchaseButton.onClick.AddListener(purchase);

        mIAPMgr = AppFacade.Instance.GetManager<IAPManager>(ManagerName.IAPManager);

        // The price label is found under the child path Button/price and shown with a dollar sign
        // in front.
        Text text = transform.Find("Button/price").GetComponent<Text>();
        if (text != null)
        {
            text.text = string.Format("${0}", mIAPMgr.GetItemPrice(getSkuidValue(skuidKey)));
        }

        CheckBuyOnlyOnce();
    }

    void CheckBuyOnlyOnce()
    {
        if (buyOnlyOnce)
        {
            // The flag is read with skuidKey, the Inspector key, not the mapped product id.
            gameObject.SetActive(!GetBuyOnlyOnceFlag(skuidKey));
        }
    }

    public static bool GetBuyOnlyOnceFlag(string skuid)
    {
        // Any stored value other than YES, or no value at all, counts as not bought.
        return PlayerPrefs.GetString("/BuyOnlyOnceFlag/" + skuid, "NO") == "YES";
    }

    public static void SetBuyOnlyOnceFlag(string skuid)
    {
        PlayerPrefs.SetString("/BuyOnlyOnceFlag/" + skuid, "YES");
    }

    void purchase()
    {
        string skuid = getSkuidValue(skuidKey);
        Debug.LogFormat("purchasekey:{0}, purchaseValue:{1}", skuidKey, skuid);

        if (string.IsNullOrEmpty(skuid))
        {
            return;
        }

        mIAPMgr.Purchase(skuid);
    }


    string getSkuidValue(string key)
    {
        // Returns null for a null or empty key and for any key missing from SkuMap.
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }

        string value = null;
        if (SkuMap.TryGetValue(key, out value))
        {
            return value;
        }

        return value;
    }

    public override void OnMessage(IMessage message)
    {
        base.OnMessage(message);
        if (message.Name == "ON_PURCHASE_FINISH")
        {
            CheckBuyOnlyOnce();
        }
    }



}
