/*
 * Base page that routes showing and hiding through an optional UIAnimation component, running
 * callbacks directly when there is none, and can fade a single frame out with a CanvasGroup tween.
 * InitUIAnimation must run before onShow or onHide, or uiAnimation stays null and the fallback
 * paths are always taken.
 */
using UnityEngine;
using PribeZa.UI;
using DG.Tweening;
using UnityEngine.UI;

public class GamePage : TTUIPage
{
    protected UIAnimation uiAnimation;

    protected bool m_IsPlaying;

    public GamePage(UIType type, UIMode mod, UICollider col) : base(type, mod, col)
    {
    }

    public bool IsPlaying
    {
        set
        {
            m_IsPlaying = value;
        }
        get
        {
            return m_IsPlaying;
        }
    }
    
    protected void InitUIAnimation()
    {
        uiAnimation = gameObject.GetComponent<UIAnimation>();
    }

    protected void onShow(System.Action callback = null)
    {
        if(uiAnimation != null)
        {
            uiAnimation.PlayShowAnimation(callback);
        }
        else if (callback != null)
        {
            // With no UIAnimation there is nothing to wait for.
            callback();
        }
    }
    
    protected void onHide(System.Action callback)
    {
        if(uiAnimation != null)
        {
            uiAnimation.PlayHideAnimation(callback);
        }
		else           
        {
            // With no UIAnimation the page closes at once, then the callback runs.
            Hide();
            if (callback != null)
            {
                callback();
            }
        }
    }
    
    protected void onHide(RectTransform frame, System.Action callback)
    {
        CanvasGroup canGroup = frame.GetComponent<CanvasGroup>();

        if (canGroup != null)
        {
            canGroup.DOFade(0, HIDE_TIME).OnComplete(() =>
            {
                if(callback != null)
                {
                    callback();
                }

                // Alpha is reset to 1 only after the callback has run, so the frame is fully
                // visible again the next time it is used.
                canGroup.alpha = 1;
            });
        }
        else
        {
            // Without a CanvasGroup the callback runs at once; unlike the other onHide, this
            // overload never calls Hide.
            if (callback != null)
            {
                callback();
            }
        }
    }

    #region anim callback

    /// <summary>
    /// Both hooks are empty here, so subclasses override them to react to animations.
    /// </summary>
    public virtual void OnShowAnimationCompleted()
    {
    }

    public virtual void OnHideAnimationCompleted()
    {
    }
    #endregion
}
