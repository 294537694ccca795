/*
 * Displays one day slot of the login reward panel, using the children text, text/Text, complete
 * and reward_content. SetInfo fills the frame, the day label and the reward icons from a
 * LoginRewardInfo. SetState switches which children are visible for DISABLE, DEFAULT or FINISH.
 * The two static glow objects are shared by every item and are reparented onto whichever item was
 * last set to FINISH.
 */
using UnityEngine.UI;
using UnityEngine;

public class LoginRewardItem : MonoBehaviour
{
    /// <summary>
    /// Local scale applied on all three axes to the glow objects once they are parented under an
    /// item.
    /// </summary>
    public static readonly int particleScale = 50;
    /// <summary>
    /// Static, so all items share one instance. LoginRewardManager assigns it during its
    /// initialization.
    /// </summary>
    public static GameObject effect_glow;
    public static GameObject glow;
    public static readonly int DayCycle = 7;
    [SerializeField]
    private int theDay;
    private Transform day_text;
    private Text day_text2;
    private Transform complete;
    public Transform rewardContent;


    private void Awake()
    {

        FindTransform();
    }

    /// <summary>
    /// These lookups go by child name, so renaming text, Text, complete or reward_content in the
    /// prefab breaks SetInfo and SetState.
    /// </summary>
    private void FindTransform()
    {
        day_text = transform.Find("text");
        day_text2 = day_text.transform.Find("Text").GetComponent<Text>();
        complete = transform.Find("complete");
        rewardContent = transform.Find("reward_content");
    }

    public void SetInfo(LoginRewardInfo info)
    {
        if(info == null)
        {
            return;
        }

        // The children are looked up again so the call still works when it comes from an editor
        // context menu before Awake has run.
        FindTransform();

        // The label uses this item's serialized theDay, not info.theDay.
        day_text2.text = string.Format("DAY {0}", theDay);
        transform.GetComponent<Image>().sprite = info.FrameImage;
        transform.GetComponent<Image>().SetNativeSize();
        day_text.GetComponent<Image>().sprite = info.textImage;
        day_text.GetComponent<Image>().SetNativeSize();

        // Reward i is drawn on child i of reward_content, so that container needs at least as many
        // children as info.rewards has entries.
        for (int i = 0; i < info.rewards.Length; i++)
        {
            Transform tf = rewardContent.GetChild(i);
            if (tf == null)
                return;
            RewardInfo rInfo = info.rewards[i];
            Image image = tf.GetComponent<Image>();
            
            image.sprite = rInfo.ContentImage;        
            image.SetNativeSize();
            // A count of 5 is shown as x5.
            tf.Find("Text").GetComponent<Text>().text = string.Format("x{0}", rInfo.rewardCount);
        }
    }

    public void SetState(int state)
    {
        FindTransform();
        // DISABLE hides the day label and shows the rewards. DEFAULT shows only the day label.
        // FINISH shows the complete mark and the rewards, and also pulls in the glows. Any other
        // value changes nothing.
        switch (state)
        {
            case StateList.DISABLE:
                day_text.gameObject.SetActive(false);
                complete.gameObject.SetActive(false);
                rewardContent.gameObject.SetActive(true);
                break;
            case StateList.DEFAULT:
                day_text.gameObject.SetActive(true);
                complete.gameObject.SetActive(false);
                rewardContent.gameObject.SetActive(false);
                break;
            case StateList.FINISH:
                day_text.gameObject.SetActive(false);
                complete.gameObject.SetActive(true);
                rewardContent.gameObject.SetActive(true);
                if(effect_glow != null)
                {
                    effect_glow.transform.SetParent(this.transform);
                    effect_glow.transform.localPosition = Vector3.zero;
                    effect_glow.transform.localScale = new Vector3(LoginRewardItem.particleScale, LoginRewardItem.particleScale, LoginRewardItem.particleScale);
                    // effect_glow is placed first among the siblings so it draws behind the item,
                    // and glow is placed last so it draws in front.
                    effect_glow.transform.SetAsFirstSibling();
                    effect_glow.SetActive(true);
                }
                if(glow != null)
                {
                    glow.transform.SetParent(this.transform);
                    glow.transform.localPosition = Vector3.zero;
                    glow.transform.localScale = new Vector3(LoginRewardItem.particleScale, LoginRewardItem.particleScale, LoginRewardItem.particleScale);
                    glow.transform.SetAsLastSibling();
                    glow.SetActive(true);
                }
                break;
        }
    }
}
