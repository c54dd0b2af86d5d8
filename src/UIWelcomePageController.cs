/*
 * Runs the welcome page. When its canvas group becomes fully opaque, it greets the signed-in user
 * and shows their Facebook photo, either now or once it loads. It then resets every part of a
 * four-step demo and fires the animator's StartAnimation trigger at half speed. The steps hand off
 * through callbacks. The end of step one starts four progress bars set two seconds apart, and the
 * last bar's callback starts a mask fill and a scroll out and back. The end of the scroll shows
 * fixed rank and graph values. The cycle item and info text lists need at least four entries each.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Auth;

public class UIWelcomePageController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] private CanvasGroup m_CanvasGroup;

    [SerializeField] private Image m_PlayerPhoto;
    [SerializeField] private Text m_WelcomeText;
    
    [SerializeField] UIWelcomeInfoTextItem m_WelcomeInfotextItem;
    
    [SerializeField] private Animator m_WelcomePageAnimatior;
    [SerializeField] private List<UIWelcomeAnimationProgressBarItem> m_WelcomeAnimationProgressBars;
    
    [SerializeField] private List<GameObject> m_AnimationCycleItems;
    [SerializeField] private List<GameObject> m_AnimationInformationTextItems;
    
    [SerializeField] private Image m_AnimationThreeMaskImage;
    [SerializeField] private RectTransform m_ScrollContentRect;
    [SerializeField] private ScrollRect m_DottedAdreaScroll;

    [SerializeField] private UIWelcomeAnimationRankInfo m_RankInfo;
    [SerializeField] private UIWelcomeAnimationGraphItem m_GraphInfo;


    /// <summary>
    /// Seconds for the mask fill and for each leg of the step-three scroll.
    /// </summary>
    private float m_AnimationThreeDuration = 4.0f;
    /// <summary>
    /// Set while subscribed to the photo-loaded event, so repeated user updates subscribe only once
    /// and OnDisable knows whether to unsubscribe.
    /// </summary>
    private bool isFacebookPhotoLoadingListening ;

    private Tween m_ThreeMaskTween;
    private Tween m_ScrollMoveTween;

    private void OnEnable()
    {
        FirebaseController.OnUserSet += FirebaseController_OnUserSet;
    }
    private void OnDisable()
    {
        FirebaseController.OnUserSet -= FirebaseController_OnUserSet;

        if(isFacebookPhotoLoadingListening)
        {
            FirebaseController.OnFacebookPhotoLoaded -= OnUserPhotoDownloaded;
            isFacebookPhotoLoadingListening = false;
        }
    
    }

    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if(f >= 1)
        {
            // Refreshes the greeting and photo from the current user before the animation restarts
            // from a reset state.
            FirebaseController_OnUserSet(FirebaseController.Instance.ActiveAuthUser);
            TerminateOpenAnimations();
            m_WelcomePageAnimatior.speed =0.5f;
            m_WelcomePageAnimatior.SetTrigger("StartAnimation");
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }

    public void SetInformationFromAutoLogin(FirebaseUser user)
    {
        FirebaseController_OnUserSet(user);
    }

    /// <summary>
    /// A null user changes nothing, and an empty display name leaves the greeting text as it was.
    /// </summary>
    void FirebaseController_OnUserSet(FirebaseUser user)
    {
        if(user!=null)
        {
            if(!string.IsNullOrEmpty(user.DisplayName))
            {
                m_WelcomeText.text = I2.Loc.LocalizationManager.GetTermTranslation("UI_Hello") + " " + user.DisplayName;
            }

            // A cached photo is shown at once. Otherwise the handler waits for the load event, and
            // that subscription stays until OnDisable.
            if(FirebaseController.Instance.FacebookPlayerPhotoSprite != null)
            {
                OnUserPhotoDownloaded(FirebaseController.Instance.FacebookPlayerPhotoSprite);
            }
            else
            {
                if(!isFacebookPhotoLoadingListening)
                {
                    FirebaseController.OnFacebookPhotoLoaded += OnUserPhotoDownloaded;
                    isFacebookPhotoLoadingListening = true;
                }
            }

            m_WelcomeInfotextItem.ShowTextAnimation();
        }
    }

    void OnUserPhotoDownloaded(Sprite s)
    {
        m_PlayerPhoto.gameObject.SetActive(true);

        m_PlayerPhoto.sprite = s;
    }

    /// <summary>
    /// Stops the progress-bar coroutine and any playing tweens. It then hides all cycle items and
    /// texts and returns the bars, mask, scroll, rank and graph to their start, so a new run begins
    /// from the first state.
    /// </summary>
    private void TerminateOpenAnimations()
    {
        StopAllCoroutines();

        if (m_ThreeMaskTween != null && m_ThreeMaskTween.IsPlaying())
            m_ThreeMaskTween.Kill();
        
        if(m_ScrollMoveTween != null && m_ScrollMoveTween.IsPlaying())
            m_ScrollMoveTween.Kill();


        foreach (var go in m_AnimationCycleItems)
        {
            go.SetActive(false);
        }

        foreach (var item in m_AnimationInformationTextItems)
        {
            item.SetActive(false);
        }

        foreach (var bar in m_WelcomeAnimationProgressBars)
        {
            bar.StopAnimation();
        }

        m_AnimationThreeMaskImage.fillAmount = 0;

        m_DottedAdreaScroll.horizontalNormalizedPosition = 0;

        m_RankInfo.ResetAnimation();
        m_GraphInfo.ResetAnimation();

    }

    private void StartWelcomeProgressBarsAnimations()
    {
        StartCoroutine(ProgressBarsIE());
    }

    /// <summary>
    /// Sets the four bars at 2-second intervals. Only the fourth gets a completion callback, which
    /// moves the demo on to step three.
    /// </summary>
    private IEnumerator ProgressBarsIE()
    {
        
        m_WelcomeAnimationProgressBars[0].SetValue(0.63f);
        yield return new WaitForSeconds(2.0f);
        m_WelcomeAnimationProgressBars[1].SetValue(0.72f);
        yield return new WaitForSeconds(2.0f);
        m_WelcomeAnimationProgressBars[2].SetValue(0.31f);
        yield return new WaitForSeconds(2.0f);
        m_WelcomeAnimationProgressBars[3].SetValue(0.93f,OnSecondAnimationCylceEnds);
    }

    private void OnSecondAnimationCylceEnds()
    {
        
        m_AnimationCycleItems[1].SetActive(false);
        m_AnimationInformationTextItems[1].SetActive(false);
        m_AnimationCycleItems[2].SetActive(true);
        m_AnimationInformationTextItems[2].SetActive(true);

        AnimationCycleThreeStart();
    }

    /// <summary>
    /// Start of the chain: it swaps item 0 for item 1 and starts the progress bars.
    /// </summary>
    public void OnFirstAnimationCylceEnds()
    {
        Debug.Log("OnFirstAnimationCylceEnds");
        m_AnimationCycleItems[0].SetActive(false);
        m_AnimationInformationTextItems[0].SetActive(false);
        m_AnimationCycleItems[1].SetActive(true);
        m_AnimationInformationTextItems[1].SetActive(true);
        StartWelcomeProgressBarsAnimations();
    }

    public void OnThirdAnimationCylceEnds()
    {
        m_AnimationCycleItems[2].SetActive(false);
        m_AnimationInformationTextItems[2].SetActive(false);
        m_AnimationCycleItems[3].SetActive(true);
        m_AnimationInformationTextItems[3].SetActive(true);

        AnimationCycleFourStart();
    }

    private void AnimationCycleThreeStart()
    {
        // The mask fill and the first scroll leg, to world-space x -320, run together over the
        // same duration. Only the scroll's completion continues the chain.
        m_ThreeMaskTween = m_AnimationThreeMaskImage.DOFillAmount(1.0f,m_AnimationThreeDuration);
        m_ScrollMoveTween = m_ScrollContentRect.DOMoveX(-320,m_AnimationThreeDuration).OnComplete(OnScrollEnds);
    }

    private void OnScrollEnds()
    {
        // Waits 2 seconds, then scrolls back to world-space x -30 over the same duration before
        // ending step three.
        m_ScrollMoveTween = m_ScrollContentRect.DOMoveX(-30,m_AnimationThreeDuration).SetDelay(2.0f).OnComplete(OnThirdAnimationCylceEnds);
    }

    /// <summary>
    /// Step four is the last one: it passes fixed values to the rank and graph items and starts
    /// nothing further.
    /// </summary>
    private void AnimationCycleFourStart()
    {
        m_RankInfo.SetValues(352,43);
        m_GraphInfo.SetValues(0.43f);
    }
}
