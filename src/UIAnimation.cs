using System;
using System.Collections.Generic;
using DG.Tweening;
using PribeZa.UI;
using UnityEngine;

/// <summary>
/// The show and hide animation of a page's view: a short fade of the view's CanvasGroup, then the
/// callback and the owning page's OnShowAnimationCompleted / OnHideAnimationCompleted. A newer play
/// supersedes one still running: the older one's completion is dropped.
/// </summary>
public class UIAnimation : MonoBehaviour
{
    private int m_PlayCount;

    public void PlayShowAnimation(Action callback)
    {
        GetComponent<CanvasGroup>().alpha = 0;
        Play(1, callback, true);
    }

    public void PlayHideAnimation(Action callback)
    {
        Play(0, callback, false);
    }

    private void Play(float alpha, Action callback, bool show)
    {
        int play = ++m_PlayCount;
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.DOFade(alpha, TTUIPage.HIDE_TIME).OnComplete(() =>
        {
            if (play != m_PlayCount)
            {
                return;
            }
            if (callback != null)
            {
                callback();
            }
            GamePage owner = FindOwner();
            if (owner != null && show)
            {
                owner.OnShowAnimationCompleted();
            }
            else if (owner != null)
            {
                owner.OnHideAnimationCompleted();
            }
            // A hidden view shows at full opacity when it is shown again.
            canvasGroup.alpha = 1;
        });
    }

    /// <summary>
    /// The page whose view this is.
    /// </summary>
    private GamePage FindOwner()
    {
        foreach (KeyValuePair<string, TTUIPage> pair in TTUIPage.allPages)
        {
            if (pair.Value.gameObject == gameObject)
            {
                return pair.Value as GamePage;
            }
        }
        return null;
    }
}
