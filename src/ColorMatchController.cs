/*
 * Runs a color-word round: CreatePuzzle shows a word in one text and a colored word in the other.
 * The right answer is yes when the first word names the ink color of the second text, and no
 * otherwise. While enabled, the controller listens for touches through CrossInput, checks a hit on
 * the yes or no button against rightAnsButton, and raises static result events plus a next-puzzle
 * request. Button colliders are switched off on each touch and back on when the next puzzle's text
 * pop-in finishes, so each round takes one answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;
using I2.Loc;
public class ColorMatchController : MonoBehaviour {

    /// <summary>
    /// Empty default delegates let these events be raised without subscribers.
    /// </summary>
    public static event Action OnRightAnswer = delegate { };
    public static event Action OnWrongAnswer = delegate { };
    public static event Action OnControllerDestroyed = delegate { };
    public static event Action<bool> OnNextPuzzleRequest = delegate { };
    bool isTutorial;
    // Puzzle
    struct ColorMatchItem {
        public Color color;
        public string meaning;
        public ColorMatchItem(Color color, string meaning) {
            this.color = color;
            this.meaning = meaning;
        }
    }
    [SerializeField] TextMesh meaningText, textColor;
    [SerializeField] Transform yesButton, noButton;
    [SerializeField] GameObject MeaningTextBarTextRoot, TextColorBarTextRoot;
    [SerializeField] GameObject infoBarGO;
    [SerializeField] TextMesh infoBarText;
    Transform rightAnsButton;
    int consecutiveRightAnsIndex = 0;

    float yesNoButtonOriginalYLevel = -7.4f;
    float yesNoButtonInTutorialYLevel = -6.4f;

    [SerializeField] List<GameObject> infoBars = new List<GameObject>();
    /// <summary>
    /// English fallbacks; OnEnable replaces this list with the same ten colors named through
    /// LocalizationManager, so the words follow the current language.
    /// </summary>
    List<ColorMatchItem> possibleQuestions = new List<ColorMatchItem>() {
        new ColorMatchItem(Color.red, "RED"),
        new ColorMatchItem(Color.blue, "BLUE"),
        new ColorMatchItem(Color.black, "BLACK"),
        new ColorMatchItem(Color.yellow, "YELLOW"),
        new ColorMatchItem(Color.green, "GREEN"),
        new ColorMatchItem(new Color(1f,0.64f,0), "ORANGE"),
        new ColorMatchItem(new Color(0.6f,0.2f,0.9f), "PURPLE"),
        new ColorMatchItem(Color.grey, "GREY"),
        new ColorMatchItem(new Color(1f,0.71f,0.77f), "PINK"),
        new ColorMatchItem(new Color(0.545f,0.17f,0.074f), "BROWN")
    };


	void OnEnable() {
        possibleQuestions = new List<ColorMatchItem>() {
        new ColorMatchItem(Color.red, LocalizationManager.GetTranslation("color_red")),
        new ColorMatchItem(Color.blue, LocalizationManager.GetTranslation("color_blue")),
        new ColorMatchItem(Color.black, LocalizationManager.GetTranslation("color_black")),
        new ColorMatchItem(Color.yellow, LocalizationManager.GetTranslation("color_yellow")),
        new ColorMatchItem(Color.green, LocalizationManager.GetTranslation("color_green")),
        new ColorMatchItem(new Color(1f,0.64f,0), LocalizationManager.GetTranslation("color_orange")),
        new ColorMatchItem(new Color(0.6f,0.2f,0.9f), LocalizationManager.GetTranslation("color_purple")),
        new ColorMatchItem(Color.grey, LocalizationManager.GetTranslation("color_grey")),
        new ColorMatchItem(new Color(1f,0.71f,0.77f), LocalizationManager.GetTranslation("color_pink")),
        new ColorMatchItem(new Color(0.545f,0.17f,0.074f), LocalizationManager.GetTranslation("color_brown"))
    };
        // Longer info text gets a smaller font: above 45 characters it uses 34, otherwise 40.
        if (infoBarText.text.Length > 45)
        {
            infoBarText.fontSize = 34;
        }
        else
        {
            infoBarText.fontSize = 40;
        }
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        UpdateLevelDifficultiesFromServer();
        StartCoroutine(OpenGameAnimation());
	}
    void OnDisable() {
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
    }

    void OnDestroy() {
        OnControllerDestroyed();
    }
    void UpdateLevelDifficultiesFromServer()
    {

    }
    void CrossInput_OnTouchStartDetected(Vector2 inputPosition) {
		// Any hit transform counts as a touch: the tutorial hand is notified and both button
		// colliders are disabled, even when the hit is neither yes nor no.
		Transform touchedObject = Util.Ray2DFromMainCamera<Transform>(inputPosition);
		if (touchedObject) {
            if (isTutorial) {
                TutorialHandController.Instance.ClickAction();
            }
            DisableButtonColliders();
			if (touchedObject == yesButton) {
				if (rightAnsButton == yesButton) {
					RightAnswer();
				}
				else {
					WrongAnswer();
				}
			}
			else if (touchedObject == noButton) {
				if (rightAnsButton == noButton) {
					RightAnswer();
				}
				else {
					WrongAnswer();
				}
			}
        }
    }

    void RightAnswer() {
        print("right");
        OnRightAnswer();
        OnNextPuzzleRequest(false);
        if (!isTutorial){
        }
    }
    void WrongAnswer() {
        print("fail");
        OnWrongAnswer();
        OnNextPuzzleRequest(true);
    }

    /// <summary>
    /// Lays out the scene for tutorial or normal play, draws the color words, records the correct
    /// button and then pops the texts in; the info bar is hidden outside the tutorial.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel,bool _isTutorial) {
        isTutorial = _isTutorial;
        if (!isTutorial)
        {
            infoBarGO.SetActive(false);
        }
        print("puzzle create tutorial"+isTutorial);

        if (isTutorial) {
            // In the tutorial the board shrinks to 0.8 unless IsIphoneIsXSerie reports true, moves
            // to y -1.7, and the buttons go to -6.4, or to -8.1 when it reports true.
            if (!IPhoneXControlers.IsIphoneIsXSerie())
            {
                transform.localScale = Vector2.one * 0.8f;
            }
            transform.position = new Vector2(transform.position.x, -1.7f);



            float yesNoButtonYLevel = yesNoButtonInTutorialYLevel;
            if (IPhoneXControlers.IsIphoneIsXSerie())
            {
                yesNoButtonYLevel = yesNoButtonInTutorialYLevel - 1.7f;
            }

            yesButton.transform.position = new Vector2(yesButton.transform.position.x, yesNoButtonYLevel);
            noButton.transform.position = new Vector2(noButton.transform.position.x, yesNoButtonYLevel);

        }
        else {
            // Normal play restores full scale, y 0 and the -7.4 button height, undoing a tutorial
            // layout from an earlier round.
            transform.localScale = Vector2.one;
            transform.position = new Vector2(transform.position.x, 0f);

            yesButton.transform.position = new Vector2(yesButton.transform.position.x, yesNoButtonOriginalYLevel);
            noButton.transform.position = new Vector2(noButton.transform.position.x, yesNoButtonOriginalYLevel);

        }

        // Four independent picks: word and ink of the first text, and word and ink of the second;
        // only the first word and the second ink decide the answer.
        int meaningTextIndex = UnityEngine.Random.Range(0, possibleQuestions.Count);
        int meaningColorIndex = UnityEngine.Random.Range(0, possibleQuestions.Count);
        int textColorWordIndex = UnityEngine.Random.Range(0, possibleQuestions.Count);
        int textColorIndex = UnityEngine.Random.Range(0, possibleQuestions.Count);
		// Half the time the first word is forced to name the second ink color; otherwise a match
		// happens only by chance, 1 in 10 with ten colors, so yes is right in about 55% of rounds.
		if (UnityEngine.Random.Range(0, 2) < 1) {
			meaningTextIndex = textColorIndex;
		}
        meaningText.text = possibleQuestions[meaningTextIndex].meaning;
        textColor.color = possibleQuestions[textColorIndex].color;
        meaningText.color = possibleQuestions[meaningColorIndex].color;
        textColor.text = possibleQuestions[textColorWordIndex].meaning;
        // Compared by the translated strings, so the answer uses the words the player reads.
        if (possibleQuestions[meaningTextIndex].meaning == possibleQuestions[textColorIndex].meaning) {
			rightAnsButton = yesButton;
		}
		else {
			rightAnsButton = noButton;
		}

        if (isTutorial) {
            Queue<TutorialHandClass> positionQueue = new Queue<TutorialHandClass>();

            TutorialHandClass first = new TutorialHandClass();
            first.postition = (Vector2)rightAnsButton.position + Vector2.down * 0.2f;
            first.isRequireClickAnimation = true;
            first.isWaitingClickAction = true;

            positionQueue.Enqueue(first);
            TutorialHandController.Instance.AnimateHandToPositions(positionQueue,true,false);
        }

        // Both text roots start at 0.1 scale and grow to 1 over 0.2 s; only the completion of the
        // first tween re-enables the buttons.
        MeaningTextBarTextRoot.transform.localScale = Vector3.one * 0.1f;
        TextColorBarTextRoot.transform.localScale = Vector3.one * 0.1f;

        MeaningTextBarTextRoot.transform.DOScale(Vector3.one,0.2f).OnComplete(EnableButtonColliders);
        TextColorBarTextRoot.transform.DOScale(Vector3.one, 0.2f);
    }

    void EnableButtonColliders() {
        yesButton.GetComponent<BoxCollider2D>().enabled = true;
        noButton.GetComponent<BoxCollider2D>().enabled = true;
    }

    void DisableButtonColliders()
    {
        yesButton.GetComponent<BoxCollider2D>().enabled = false;
        noButton.GetComponent<BoxCollider2D>().enabled = false;
    }
    /// <summary>
    /// Starts a 0.9 s grow from 0.01 to the stored scale on every info bar at once, then ends after
    /// one frame; the DOTween tweens keep running after the coroutine finishes.
    /// </summary>
    IEnumerator OpenGameAnimation()
    {
        for (int i = 0; i < infoBars.Count; i++)
        {
            Vector3 orginalScale = infoBars[i].transform.localScale;
            infoBars[i].transform.localScale = Vector3.one * 0.01f;
            infoBars[i].transform.DOScale(orginalScale, 0.9f);
        }
        yield return null;
    }
    
}
