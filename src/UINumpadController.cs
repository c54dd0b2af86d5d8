/*
 * Provides an on-screen numpad for entering up to five digits during a game, slid in and out with
 * tweens. Digits arrive through the static number-item event and are stored left to right in
 * current_data, with -1 marking empty slots. After each press the whole entry is rebuilt as an
 * integer and passed to the game controller through OnNumpadInput; EnterButton sends the same
 * value through OnNumpadEnter. Game completion and the skip-tutorial button hide the pad. The
 * cubes tutorial event queues a hand animation over the digit keys of a given number.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UINumpadController : MonoBehaviour
{
    #region Variables
    [SerializeField] private GameController gameController;

    [SerializeField] private Text currentResultTexth;

    [SerializeField] private GameObject m_EraseButton;
    [SerializeField] private GameObject m_EnterButton;

    [SerializeField] private CanvasGroup m_Canvas;
    [SerializeField] private RectTransform m_ItemRect;

    /// <summary>
    /// Serialized start state: when true, Start moves the pad off screen; ToggleNumpad reads it to
    /// pick a direction.
    /// </summary>
    [SerializeField] private bool  is_hidden;

    /// <summary>
    /// Indexed by digit value, so entry 0 must be the 0 key and so on through entry 9 for the 9
    /// key.
    /// </summary>
    [SerializeField] private List<RectTransform> m_RectTListOfNumbers;


    /// <summary>
    /// Count of digits entered, which is also the next free slot in current_data; it stays between
    /// 0 and 5.
    /// </summary>
    private int current_index;
    private int[] current_data;

    /// <summary>
    /// Anchored x the pad slides to when hidden; the shown position is 0.
    /// </summary>
    private float m_HideXPosition = 1400f;
    private float m_AnimationTime = 0.5f;
    
    private Tween m_ToggleTween;

    #endregion

    #region Unity Functions
    private void OnEnable()
    {
        UINumpadNumberItem.OnItemClicked += UINumpadNumberItem_OnItemClicked;
        UISkipTutorialButton.OnItemClicked += UISkipTutorialButton_OnItemClicked;

        GameController.OnGameCompleted += GameController_OnLevelCompletedCallback;
        GameController.OnCubesTutorialNumberSet += GameController_OnCubesTutorialNumberSet;
    }

    private void OnDisable()
    {
        UINumpadNumberItem.OnItemClicked -= UINumpadNumberItem_OnItemClicked;

        GameController.OnGameCompleted -= GameController_OnLevelCompletedCallback;
        UISkipTutorialButton.OnItemClicked -= UISkipTutorialButton_OnItemClicked;

        GameController.OnCubesTutorialNumberSet -= GameController_OnCubesTutorialNumberSet;
    }

    void Start ()
    {
        // The pad starts invisible and non-interactive with no tween; if it begins hidden,
        // HideNumpad below also moves it off screen.
        m_Canvas.alpha = 0f;
        m_Canvas.interactable = false;
        m_Canvas.blocksRaycasts = false;

        current_index = 0;

        m_EnterButton.SetActive(false);
        
        current_data = new int[5];
        for (int i=0; i < 5; i++)
        {
            current_data[i] = -1;
        }

        if (is_hidden == true)
            HideNumpad();
    }
    #endregion

    #region Public Functions
    public void DeleteButton()
    {
        // At zero nothing is removed, but the text is still refreshed.
        if (current_index > 0)
        {
            current_index -= 1;
            current_data[current_index] = -1;
        }
        UpdateText();
    }

    public void EnterButton()
    {
        int currentResult = 0;
        int length = 0;

        // A -1 slot or any value above 9 ends the number, so only the leading digits count.
        for (int i = 0; i < 5; i++)
        {
            if (current_data[i] == -1 || current_data[i] > 9)
                break;
            length += 1;
        }

        // Digits are weighted from the right: entries 4, 2, 7 give length 3 and a sum of 7 + 20 +
        // 400 = 427. With at most five digits the value stays below 100000.
        for (int i = 0; i < length; i++)
        {
            currentResult += ((int) Mathf.Pow(10, i)) * current_data[(length - 1) - i];
        }

        gameController.OnNumpadEnter(currentResult);
    }

    private void ClearNumpad()
    {
        current_index = 0;
        for (int i = 0; i < 5; i++)
        {
            current_data[i] = -1;
        }
        UpdateText();
    }


    public void UpdateText()
    {
        currentResultTexth.text = string.Empty;
        for (int i = 0; i < 5; i++)
        {
            if(current_data[i]==-1 || current_data[i] > 9)
                break;
            currentResultTexth.text += current_data[i].ToString();
        }
    }

    public void SetNumpadType(bool has_enter_delete)
    {
        m_EraseButton.SetActive(has_enter_delete);
    }

    public void ToggleNumpad()
    {
        if (is_hidden)
            ShowNumpad();
        else
            HideNumpad();
    }

    public void ShowNumpad()
    {
        // Showing always starts from an empty entry.
        ClearNumpad();
        is_hidden = false;
        m_ToggleTween = m_ItemRect.DOAnchorPosX(0f, m_AnimationTime);
        m_Canvas.DOFade(1f, m_AnimationTime);
        // Input is switched on here and off in HideNumpad at the start of the tween, not when the
        // fade ends.
        m_Canvas.interactable = true;
        m_Canvas.blocksRaycasts = true;
    }

    public void HideNumpad()
    {
        is_hidden = true;
        m_ToggleTween = m_ItemRect.DOAnchorPosX(m_HideXPosition, m_AnimationTime);
        m_Canvas.DOFade(0f, m_AnimationTime);
        m_Canvas.interactable = false;
        m_Canvas.blocksRaycasts = false;
    }

    #endregion

    #region Listener Functions
    private void UINumpadNumberItem_OnItemClicked(NumpadNumbers number)
    {
        // A sixth press is ignored, so current_index never passes the array length.
        if (current_index >= 5)
            return;

        current_data[current_index] = (int)number;
        current_index++;

        int currentResult = 0;
        int length = 0;

        for (int i = 0; i < 5; i++)
        {
            if (current_data[i] == -1 || current_data[i] > 9)
                break;
            length += 1;
        }

        for (int i = 0; i < length; i++)
        {
            currentResult += ((int)Mathf.Pow(10, i)) * current_data[(length - 1) - i];
        }

        // The game gets the rebuilt value, the count of digits entered so far and the raw value of
        // the key pressed.
        gameController.OnNumpadInput(currentResult, current_index, (int)number);
        UpdateText();
    }


    private void GameController_OnLevelCompletedCallback(FirebaseGameInfo gameScore)
    {
        HideNumpad();
    }


    private void UISkipTutorialButton_OnItemClicked()
    {
        if(!is_hidden)
        {
            HideNumpad();
        }
    }

    private void GameController_OnCubesTutorialNumberSet(int amount)
    {
        string numberAmount = amount.ToString();
        Queue<TutorialHandClass> hands = new Queue<TutorialHandClass>();

        // Each character of the number's decimal text becomes one hand step: for 305 the hand
        // visits the 3, 0 and 5 keys in that order.
        for(int i = 0; i < numberAmount.Length;i++)
        {
            int digit = int.Parse(numberAmount[i].ToString());

            TutorialHandClass hand = new TutorialHandClass();
            // Adding the parent's anchored position gives the key position one level further up
            // the hierarchy.
            hand.postition = m_RectTListOfNumbers[digit].anchoredPosition + m_RectTListOfNumbers[digit].transform.parent.GetComponent<RectTransform>().anchoredPosition;
            hand.isRequireClickAnimation = true;
            hand.isWaitingClickAction = true;

            hands.Enqueue(hand);
        }
        TutorialHandController.Instance.AnimateHandToPositions(hands,false,true);
    }
    #endregion
}
