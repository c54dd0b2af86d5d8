/*
 * A two-bar card-matching round for Unity: a front "middle" card shows an icon-and-colour pair
 * taken from one of two side bars, and the player touches the right or left button to say which
 * bar holds it. CreatePuzzle is where each round starts. It fills the bars, grows them, or
 * schedules special events (a repeated "stuck" pair, a swap, or dropping the index-0 card), then
 * starts LevelFlow. LevelFlow waits out those animations in a fixed order and rotates the middle
 * stack; FlipFrontCardWithDelay picks the front pair and only then re-enables the buttons. Pairs
 * are drawn without replacement from possibleColorIcon into rightBarClrIcon and leftBarClrIcon,
 * which mirror what the bar cards display. The touch handler matches against the bar cards and
 * raises the static events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CorrectOneController : MonoBehaviour
{
    /// <summary>
    /// Each static event starts with an empty delegate, so raising it with no subscribers does not
    /// throw a NullReferenceException.
    /// </summary>
    public static event Action OnRightAnswer = delegate { };
    public static event Action OnWrongAnswer = delegate { };
    /// <summary>
    /// The argument is true when raised after a wrong answer and false after a right one.
    /// </summary>
    public static event Action<bool> OnNextPuzzleRequest = delegate { };
    public static event Action OnControllerDestroyed = delegate { };

    /// <summary>
    /// The touch hit-test compares the hit collider against these two. CreatePuzzle disables them
    /// and FlipFrontCardWithDelay enables them again, so they only respond once the front card has
    /// flipped.
    /// </summary>
    [SerializeField]
    private Collider2D rightSideButton;
    [SerializeField]
    private Collider2D leftSideButton;

    /// <summary>
    /// The order of this list changes at runtime because AnimateMiddleCards rotates it, so index 0
    /// is always the front card. midCardsOriginalPosition and midCardsOriginalScale keep the fixed
    /// slot layout by index.
    /// </summary>
    [SerializeField]
    private List<CorrectOneCard> midCards = new List<CorrectOneCard>();
    /// <summary>
    /// Each entry is crossed with every colour in possibleColors to build the pool. For example, 3
    /// sprites × 8 colours gives 24 pairs.
    /// </summary>
    [SerializeField] private List<IconCouple> possibleSprites;
    [SerializeField] private SpriteRenderer rightBarBackground;
    [SerializeField] private SpriteRenderer leftBarBackground;
    [SerializeField] private SpriteMask rightBarMask;
    [SerializeField] private SpriteMask leftBarMask;
    /// <summary>
    /// This list is indexed by card count minus one. Bars go up to 5 cards, so it needs at least 5
    /// sprites.
    /// </summary>
    [SerializeField] private List<Sprite> barBackgrounds; 
    /// <summary>
    /// The children of each root become that bar's cards in hierarchy order. The whole root is
    /// moved vertically to reveal one more card.
    /// </summary>
    [SerializeField] private Transform rightCardRoot;
    [SerializeField] private Transform leftCardRoot;
    /// <summary>
    /// The children are reused round-robin as flying copies of the front card after a right answer.
    /// </summary>
    [SerializeField] private Transform fakeMidCardsRoot;
    /// <summary>
    /// These copies stand in for the index-0 bar card while it slides out in DropLastCardFromBar,
    /// so the real card object can be recycled at once.
    /// </summary>
    [SerializeField] private CorrectOneCard rightFakeCard;
    [SerializeField] private CorrectOneCard leftFakeCard;

    /// <summary>
    /// These three are lowered by 3.5 units in tutorial rounds. Their untouched positions are saved
    /// in OnEnable.
    /// </summary>
    [SerializeField] private Transform positionReferencesTrans;
    [SerializeField] private Transform leftBarTrans;
    [SerializeField] private Transform rightBarTrans;

    /// <summary>
    /// This is the number of cards per bar currently in use. It stays 0 until the first
    /// CreatePuzzle, and it bounds the random indices picked for swaps.
    /// </summary>
    private int numberOfOpenCardInABar;
    
    private CorrectOneCard leadingMiddleCard = null;

    /// <summary>
    /// Nothing in this class assigns this field any value but 0, and the stack is rotated instead,
    /// so it keeps pointing at the front card.
    /// </summary>
    private int currentMiddleCardIndex = 0;

    private bool isTutorial = false;
    /// <summary>
    /// This is captured in OnEnable before any round moves the buttons. Tutorial rounds place the
    /// buttons 1.5 units above it.
    /// </summary>
    private float buttonsOriginalYLevel = 0;
    /// <summary>
    /// This is the local Y step between the first two right bar cards. Moving a root or card by
    /// minus this value shifts it by one card slot.
    /// </summary>
    private float differenceBetweenTwoCards;
    private int fakeMidIndex = 0;
    private float cardsMoveDownTime = .1f;
    private float fakeMidCardMoveTime = .1f;
    private float cardsSwapTime = .1f;
    private bool isWaitingForCardsMoveDown;
    private bool isWaitingForCardsSwap;
    private bool isSwappingAfterRightAns = false;
    /// <summary>
    /// A value of 99 or more means no stuck run is active. A run sets it to 2 or 3, and each front
    /// card then decrements it while forcing the stuck pair. For example, 3 becomes 2, 1 and then 0
    /// over three cards; at 0 it resets to 100 and arms swapStuckCardAfterConseqShow.
    /// </summary>
    private int stuckCardShowCounter = 100;
    /// <summary>
    /// Once this is set, the next front card shows the stuck pair and a new stuck pair is chosen
    /// right after.
    /// </summary>
    private bool showAgainStuckCard = false;
    /// <summary>
    /// This is consumed by the next CreatePuzzle that reaches a stuck branch. That round then
    /// schedules the stuck-card swap and one more showing of the stuck pair.
    /// </summary>
    private bool swapStuckCardAfterConseqShow = false;
    /// <summary>
    /// The indices are fixed: 0 is positionReferencesTrans, 1 is leftBarTrans and 2 is
    /// rightBarTrans. LevelFlow depends on this order.
    /// </summary>
    private List<Vector3> originalPosChangedInTuto = new List<Vector3>();
    private float totalWaitTime;
    /// <summary>
    /// These flags are read by LevelFlow in a fixed order. Each one is cleared before it is acted
    /// on, so it triggers a single wait or action.
    /// </summary>
    private bool waitRightAnsCardSnapAnim = false;
    private bool waitCardsMoveDown = false;
    private bool cardsSwap = false;
    private bool stuckCardSwap = false;
    private bool dropLastCardInBar = false;
    /// <summary>
    /// This is a snapshot of the bar pairs taken when a drop is decided. Every CreatePuzzle
    /// replaces it with an empty list.
    /// </summary>
    private List<ColorIcon> iconInBarsForDropLastCard = new List<ColorIcon>();

    private List<CorrectOneCard> fakeMidCards = new List<CorrectOneCard>();
    private List<CorrectOneCard> rightBarCards = new List<CorrectOneCard>();
    private List<CorrectOneCard> leftBarCards = new List<CorrectOneCard>();
    /// <summary>
    /// The values are world Y positions of the right bar cards, collected in reverse child order.
    /// cardYLevels[k] is the Y of child Count-1-k. PrepareBars uses cardYLevels[n] as the root
    /// height for an n-card first deal.
    /// </summary>
    private List<float> cardYLevels = new List<float>();
    /// <summary>
    /// These lists run parallel to rightBarCards and leftBarCards for indices below
    /// numberOfOpenCardInABar. PrepareBars paints card i from entry i, so any change to the cards
    /// must be mirrored here.
    /// </summary>
    private List<ColorIcon> rightBarClrIcon = new List<ColorIcon>();
    private List<ColorIcon> leftBarClrIcon = new List<ColorIcon>();
    /// <summary>
    /// This pool holds the pairs in neither bar. Bars take pairs out with RemoveAt, and dropped
    /// pairs are added back.
    /// </summary>
    private List<ColorIcon> possibleColorIcon = new List<ColorIcon>();
    private List<Vector3> midCardsOriginalPosition = new List<Vector3>();
    private List<Vector3> midCardsOriginalScale = new List<Vector3>();
    /// <summary>
    /// Tweens still running at the next AnimateMiddleCards are killed, so the new rotation is not
    /// fought by old motion.
    /// </summary>
    private List<Tweener> midCardsTweeners = new List<Tweener>();
    /// <summary>
    /// This always names a pair chosen from one of the bars. Because it is a struct, Contains,
    /// IndexOf and Remove match it by value, that is, by its sprites and colour.
    /// </summary>
    private ColorIcon stuckColorIcon;
    private int level = 0;
    /// <summary>
    /// SetTutorial rebuilds this queue for each front card, and FlipFrontCardWithDelay hands it to
    /// the tutorial controller.
    /// </summary>
    private Queue<TutorialHandClass> tutorialHands = new Queue<TutorialHandClass>();

    private List<Color> possibleColors = new List<Color> {
        //kırmızı
        new Color (169f / 255f, 8f / 255f, 68f / 255f),
        new Color (73f / 255f, 33f / 255f, 59f / 255f),
        //turuncu
        new Color (181f / 255f, 33f / 255f, 38f / 255f),
        //yeşil
        new Color (150f / 255f, 184f / 255f, 53f / 255f),
        //mavi
        new Color (10f / 255f, 101f / 255f, 117f / 255f),
        //acı tadı
        new Color (226f / 255f, 81f / 255f, 23f / 255f),
        //annan
        new Color (250f / 255f, 167f / 255f, 37f / 255f),
        //BİR ARA
        new Color (229f / 255f, 78f / 255f, 78f / 255f),
    };

    /// <summary>
    /// The entries give the bar size for each difficulty. CreatePuzzle clamps the index to Count-2,
    /// so difficulty 4 and above all give 5 cards.
    /// </summary>
    private List<LevelParams> levelParams = new List<LevelParams> {
        new LevelParams (1),
        new LevelParams (2),
        new LevelParams (3),
        new LevelParams (4),
        new LevelParams (5),
        new LevelParams (5)
    };

    /// <summary>
    /// This method subscribes to touches, records the middle slots, collects bar and fake cards
    /// from the hierarchy and builds the pool. It needs at least two right bar cards for the
    /// spacing and at least three middle cards for AnimateMiddleCards.
    /// </summary>
    private void OnEnable()
    {
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        
        UpdateLevelDifficultiesFromServer();
        for (int i = 0; i < midCards.Count; i++)
        {
            midCardsOriginalPosition.Add(midCards[i].transform.position);
            midCardsOriginalScale.Add(midCards[i].transform.localScale);
            midCards[i].ShowBack();
        }
        // Every card was just turned to its back, so only the front card shows its face.
        midCards[0].ShowFront();

        foreach (Transform cardObj in rightCardRoot)
        {
            rightBarCards.Add(cardObj.GetComponent<CorrectOneCard>());
        }
        foreach (Transform cardObj in leftCardRoot)
        {
            leftBarCards.Add(cardObj.GetComponent<CorrectOneCard>());
        }
        
        for (int i = rightBarCards.Count - 1; i >= 0; i--)
        {
            cardYLevels.Add(rightBarCards[i].transform.position.y);
        }
        
        foreach (Transform fakeCardObj in fakeMidCardsRoot)
        {
            // Fake cards start hidden and are shown only while they fly.
            fakeCardObj.gameObject.SetActive(false);
            fakeMidCards.Add(fakeCardObj.GetComponent<CorrectOneCard>());
        }

        rightFakeCard.gameObject.SetActive(false);
        leftFakeCard.gameObject.SetActive(false);

        for (int i = 0; i < possibleSprites.Count; i++)
        {
            for (int j = 0; j < possibleColors.Count; j++)
            {
                // Each pair gets its own IconCouple, built from the sprite entry and one colour.
                var colorIcon = new ColorIcon
                {
                    iconCouple = new IconCouple { 
                        icon = possibleSprites[i].icon,
                        iconHalfWithAlpha = possibleSprites[i].iconHalfWithAlpha
                    },
                    color = possibleColors[j]
                };
                possibleColorIcon.Add(colorIcon);
            }
        }

        // The spacing is read from local positions, so it does not depend on where the root sits.
        differenceBetweenTwoCards = rightBarCards[1].transform.localPosition.y - rightBarCards[0].transform.localPosition.y;

        // The order of these adds must match the indices LevelFlow reads.
        originalPosChangedInTuto.Add(positionReferencesTrans.position);
        originalPosChangedInTuto.Add(leftBarTrans.position);
        originalPosChangedInTuto.Add(rightBarTrans.position);
        buttonsOriginalYLevel = rightSideButton.transform.position.y;
    }

    private void OnDisable()
    {
        // Unsubscribing means a disabled controller ignores touches.
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
    }

    private void OnDestroy()
    {
        OnControllerDestroyed();
    }

    private void UpdateLevelDifficultiesFromServer()
    {
    }

    /// <summary>
    /// Tutorial rounds raise the buttons. The difficulty index is clamped, and the buttons are
    /// disabled until the front card flips. Then one of four paths runs: the first deal fills both
    /// bars; a size change adds one card per bar and slides the roots down; a 5-card bar may roll a
    /// special event; and any other size may start a stuck run. LevelFlow then plays out the round.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial)
    {
        isTutorial = _isTutorial;
        if (isTutorial)
        {
            float height = buttonsOriginalYLevel + 1.5f;
            rightSideButton.transform.position = new Vector2(rightSideButton.transform.position.x, height);
            leftSideButton.transform.position = new Vector2(leftSideButton.transform.position.x, height);
        }
        else
        {
            rightSideButton.transform.position = new Vector2(rightSideButton.transform.position.x, buttonsOriginalYLevel);
            leftSideButton.transform.position = new Vector2(leftSideButton.transform.position.x, buttonsOriginalYLevel);
        }
        
        // With 6 entries, any difficulty of 5 or more becomes 4. For example, difficulty 7 gives
        // index 4, which is 5 cards.
        if (gameDifficultyLevel >= (levelParams.Count - 1))
        {
            gameDifficultyLevel = levelParams.Count - 2;
        }
        
        // Disabled 2D colliders are not hit by physics queries, so touches during the round's
        // animations are ignored.
        ButtonsColliderState(false);
        iconInBarsForDropLastCard = new List<ColorIcon>();
        // Empty pair lists mark the first round, when both bars must be dealt from scratch.
        if (rightBarClrIcon.Count == 0 || leftBarClrIcon.Count == 0)
        {
            List<ColorIcon> barIcons = new List<ColorIcon>();
            
            //bu kodlar sadece oyunun basında bardakileri set eder
            for (int i = 0; i < levelParams[gameDifficultyLevel].numberOfCardsInABar; i++)
            {
                // The upper bound is exclusive, and the chosen pair is removed from the pool. No
                // pair can therefore appear twice across both bars, but the pool must hold at
                // least twice the bar size.
                int id = UnityEngine.Random.Range(0, possibleColorIcon.Count);
                leftBarCards[i].PrepareCard(possibleColorIcon[id].iconCouple.icon, possibleColorIcon[id].iconCouple.iconHalfWithAlpha, possibleColorIcon[id].color);
                barIcons.Add(possibleColorIcon[id]);
                leftBarClrIcon.Add(possibleColorIcon[id]);
                possibleColorIcon.RemoveAt(id);
            }

            for (int i = 0; i < levelParams[gameDifficultyLevel].numberOfCardsInABar; i++)
            {
                int id = UnityEngine.Random.Range(0, possibleColorIcon.Count);
                rightBarCards[i].PrepareCard(possibleColorIcon[id].iconCouple.icon, possibleColorIcon[id].iconCouple.iconHalfWithAlpha, possibleColorIcon[id].color);
                barIcons.Add(possibleColorIcon[id]);
                rightBarClrIcon.Add(possibleColorIcon[id]);
                possibleColorIcon.RemoveAt(id);
            }
            // This runs only after both bars are filled, because it picks the stuck pair from
            // them.
            NewStuckCard();
            
            // The count is stored before PrepareBars, which snaps the roots to cardYLevels[count]
            // instead of tweening them.
            numberOfOpenCardInABar = levelParams[gameDifficultyLevel].numberOfCardsInABar;
            PrepareBars(levelParams[gameDifficultyLevel].numberOfCardsInABar, true);
        }
        else
        {
            // This collects the currently open pairs, interleaved right and left, for a possible
            // drop snapshot.
            List<ColorIcon> barIcons = new List<ColorIcon>();
            for (int i = 0; i < numberOfOpenCardInABar; i++)
            {
                barIcons.Add(rightBarClrIcon[i]);
                barIcons.Add(leftBarClrIcon[i]);
            }
            // One new pair per bar is appended to the lists and painted on card index newCount-1.
            // For example, going from 2 to 3 paints index 2, and PrepareBars(3) then slides each
            // root down one slot to reveal it. A bar at 5 never enters this branch.
            if(levelParams[gameDifficultyLevel].numberOfCardsInABar != numberOfOpenCardInABar && numberOfOpenCardInABar != 5)
            {
                //bardaki sayısı degiştiginde ve 5 degilse
                isWaitingForCardsMoveDown = true;
                
                int id = UnityEngine.Random.Range(0, possibleColorIcon.Count);

                rightBarCards[levelParams[gameDifficultyLevel].numberOfCardsInABar - 1].PrepareCard(possibleColorIcon[id].iconCouple.icon, possibleColorIcon[id].iconCouple.iconHalfWithAlpha,possibleColorIcon[id].color);
                barIcons.Add(possibleColorIcon[id]);
                rightBarClrIcon.Add(possibleColorIcon[id]);
                possibleColorIcon.RemoveAt(id);

                id = UnityEngine.Random.Range(0, possibleColorIcon.Count);
                leftBarCards[levelParams[gameDifficultyLevel].numberOfCardsInABar - 1].PrepareCard(possibleColorIcon[id].iconCouple.icon, possibleColorIcon[id].iconCouple.iconHalfWithAlpha, possibleColorIcon[id].color);
                barIcons.Add(possibleColorIcon[id]);
                leftBarClrIcon.Add(possibleColorIcon[id]);
                possibleColorIcon.RemoveAt(id);

                numberOfOpenCardInABar = levelParams[gameDifficultyLevel].numberOfCardsInABar;

                PrepareBars(numberOfOpenCardInABar, false);
            }
            else
             if(numberOfOpenCardInABar == 5)
             {
                 //bardaki kart sayısı 5 iken spesifik special event karar ve random uretilmesi
                 int specialEventDecision = UnityEngine.Random.Range(0, 3);
                 if(specialEventDecision == 0)
                 {
                     //kart stucklar
                     if(UnityEngine.Random.Range(0, 4) < 2 && stuckCardShowCounter >= 99)
                     {
                         //ne kadar stuck starting
                         stuckCardShowCounter = UnityEngine.Random.Range(2, 4);
                         print("gonna stuck " + stuckCardShowCounter + " times");
                     }
                     if(swapStuckCardAfterConseqShow == true)
                     {
                         //birden fazla göstermek yetmedi, random bir kart başkasıyla yer değiştirerek stuck kart gösteriyoruz
                         print("swap stuck card after cons show");
                         swapStuckCardAfterConseqShow = false;
                         showAgainStuckCard = true;
                         stuckCardSwap = true;
                     }
                 }
                 else if(specialEventDecision == 1)
                 {
                     //bardaki sonuncu kart bardan düşer
                     dropLastCardInBar = true;
                     // This takes a copy so later edits to barIcons do not alter the snapshot.
                     iconInBarsForDropLastCard = new List<ColorIcon>(barIcons);
                 }
             }
             else
             {
                 //normal oyun
                 if(UnityEngine.Random.Range(0, 4) < 2 && stuckCardShowCounter >= 99)
                 {
                     stuckCardShowCounter = UnityEngine.Random.Range(2, 4);
                     print("gonna stuck " + stuckCardShowCounter + " times");
                 }
                 if(swapStuckCardAfterConseqShow == true)
                 {
                     print("swap stuck card after cons show");
                     swapStuckCardAfterConseqShow = false;
                     showAgainStuckCard = true;
                     stuckCardSwap = true;
                 }
             }
        }
        
        StartCoroutine(LevelFlow());
    }

    /// <summary>
    /// The waits come in a fixed order: right-answer copy flight, bar slide, drop, swap, then stuck
    /// swap. Each happens only when its flag was set, and the next step starts after the previous
    /// wait. The middle stack then rotates, and the bar anchors are placed for tutorial or normal
    /// play.
    /// </summary>
    private IEnumerator LevelFlow()
    {
        if(waitRightAnsCardSnapAnim == true)
        {
            waitRightAnsCardSnapAnim = false;
            // MoveCardRootsDown delays its tween by fakeMidCardMoveTime. Waiting this first and
            // then cardsMoveDownTime covers the whole slide.
            yield return new WaitForSeconds(fakeMidCardMoveTime);
        }
        if(waitCardsMoveDown == true)
        {
            waitCardsMoveDown = false;
            yield return new WaitForSeconds(cardsMoveDownTime);
        }
        if(dropLastCardInBar == true)
        {
            dropLastCardInBar = false;
            if (iconInBarsForDropLastCard.Count == 0)
            {
                Debug.Log("icon in bards for drop last card not initialized");
            }
            DropLastCardFromBar();
            // The drop's fake-card slide lasts cardsMoveDownTime, so swaps start only after it
            // ends.
            yield return new WaitForSeconds(cardsMoveDownTime);
        }

        if (cardsSwap)
        {
            cardsSwap = false;
            SwapTwoCards();
            yield return new WaitForSeconds(cardsSwapTime);
        }

        if (stuckCardSwap)
        {
            print("stuck card wait");
            stuckCardSwap = false;
            SwapStuckCard();
            yield return new WaitForSeconds(cardsSwapTime);
        }
        
        AnimateMiddleCards();

        if (isTutorial)
        {
            // Positions are set from the saved originals on every round, so a normal round
            // restores them after a tutorial one.
            positionReferencesTrans.position = originalPosChangedInTuto[0] + (Vector3.down * 3.5f);
            leftBarTrans.position = originalPosChangedInTuto[1] + (Vector3.down * 3.5f);
            rightBarTrans.position = originalPosChangedInTuto[2] + (Vector3.down * 3.5f);
        }
        else
        {
            positionReferencesTrans.position = originalPosChangedInTuto[0];
            leftBarTrans.position = originalPosChangedInTuto[1];
            rightBarTrans.position = originalPosChangedInTuto[2];
        }
    }

    /// <summary>
    /// The index-0 card of each bar leaves: a fake copy slides it away one slot while its pair
    /// returns to the pool. Each bar gets a freshly drawn pair, and the real card object moves to
    /// the end of its list, blanked and parked one slot past the last card. The roots then slide
    /// one slot.
    /// </summary>
    private void DropLastCardFromBar()
    {
        List<ColorIcon> barIcons = new List<ColorIcon>(iconInBarsForDropLastCard);
        isWaitingForCardsMoveDown = true;
        
        //en üste ekranın dışına yeni bir kart konumlanırken paylaştıkları method set edildi
        CorrectOneCard currentDownestRightCard = rightBarCards[0];
        CorrectOneCard currentDownestLeftCard = leftBarCards[0];

        // This is computed from the right bar before the list changes and used for both bars, so
        // both bars are taken to line up in Y.
        float currentOnestRightCardYpos = rightBarCards[rightBarCards.Count - 1].transform.position.y + differenceBetweenTwoCards;
        
        rightFakeCard.PrepareCard(rightBarCards[0].MyIcon, rightBarCards[0].MyIconWithAlpha, rightBarCards[0].MyColor);
        leftFakeCard.PrepareCard(leftBarCards[0].MyIcon, leftBarCards[0].MyIconWithAlpha, leftBarCards[0].MyColor);
        rightFakeCard.transform.position = rightBarCards[0].transform.position;
        leftFakeCard.transform.position = leftBarCards[0].transform.position;
        rightFakeCard.gameObject.SetActive(true);
        leftFakeCard.gameObject.SetActive(true);
        // Each copy moves one slot in the same direction the roots slide, then hides itself when
        // done.
        rightFakeCard.transform.DOMoveY(rightFakeCard.transform.position.y - differenceBetweenTwoCards, cardsMoveDownTime)
        .OnComplete(() =>
        {
            rightFakeCard.gameObject.SetActive(false);
        });
        leftFakeCard.transform.DOMoveY(leftFakeCard.transform.position.y - differenceBetweenTwoCards, cardsMoveDownTime)
        .OnComplete(() =>
        {
            leftFakeCard.gameObject.SetActive(false);
        });

        // The pair is rebuilt from what the card displays, so Remove can find it in the list by
        // value.
        var downestRightCardClrIcon = new ColorIcon
        {
            iconCouple = new IconCouple { 
                icon = rightBarCards[0].MyIcon,
                iconHalfWithAlpha = rightBarCards[0].MyIconWithAlpha
            },
            color = rightBarCards[0].MyColor
        };
        var downestLeftCardClrIcon = new ColorIcon
        {
            iconCouple = new IconCouple { 
                icon = leftBarCards[0].MyIcon,
                iconHalfWithAlpha = leftBarCards[0].MyIconWithAlpha
            },
            color = leftBarCards[0].MyColor
        };

        rightBarCards.RemoveAt(0);
        leftBarCards.RemoveAt(0);
        // Removing the first entry shifts the list, keeping index i aligned with rightBarCards[i]
        // after that list's own RemoveAt.
        rightBarClrIcon.Remove(downestRightCardClrIcon);
        leftBarClrIcon.Remove(downestLeftCardClrIcon);

        // If either leaving pair is the stuck one, a replacement is picked from the pairs still in
        // the bars.
        if((downestLeftCardClrIcon.iconCouple.icon == stuckColorIcon.iconCouple.icon && downestLeftCardClrIcon.color == stuckColorIcon.color)
         || (downestRightCardClrIcon.iconCouple.icon == stuckColorIcon.iconCouple.icon && downestRightCardClrIcon.color == stuckColorIcon.color))
         {
             print("stuck dustu");
             NewStuckCard();
         }

        // New pairs are drawn before the removed ones go back, so a dropped pair cannot return in
        // the same drop.
        int id = UnityEngine.Random.Range(0, possibleColorIcon.Count);
        barIcons.Add(possibleColorIcon[id]);
        rightBarClrIcon.Add(possibleColorIcon[id]);
        possibleColorIcon.RemoveAt(id);

        id = UnityEngine.Random.Range(0, possibleColorIcon.Count);
        barIcons.Add(possibleColorIcon[id]);
        leftBarClrIcon.Add(possibleColorIcon[id]);
        possibleColorIcon.RemoveAt(id);

        possibleColorIcon.Add(downestRightCardClrIcon);
        possibleColorIcon.Add(downestLeftCardClrIcon);

        // Cards 0 to count-1 are repainted from the shifted lists. The card that was one past the
        // last slot gets the new pair and is revealed as the root moves one slot.
        PrepareBars(numberOfOpenCardInABar, false);

        rightBarCards.Add(currentDownestRightCard);
        leftBarCards.Add(currentDownestLeftCard);

        // Null sprites and white blank the recycled card. Both lists have equal length here, so
        // the right count also indexes the left list.
        rightBarCards[rightBarCards.Count - 1].PrepareCard(null, null, Color.white);
        leftBarCards[rightBarCards.Count - 1].PrepareCard(null, null, Color.white);

        rightBarCards[rightBarCards.Count - 1].transform.position = 
            new Vector2(rightBarCards[rightBarCards.Count - 1].transform.position.x, currentOnestRightCardYpos);
        leftBarCards[leftBarCards.Count - 1].transform.position = 
            new Vector2(leftBarCards[leftBarCards.Count - 1].transform.position.x, currentOnestRightCardYpos);
    }

    /// <summary>
    /// The bar background comes from barBackgrounds[n-1], and cards 0 to n-1 are activated and
    /// painted from the pair lists. For example, n = 3 uses barBackgrounds[2] and, on a first deal,
    /// root height cardYLevels[3]; later calls tween the roots down one slot instead. A single card
    /// gets a background nudged 0.05 lower.
    /// </summary>
    private void PrepareBars(int numberOfObj, bool firstHand)
    {
        rightBarBackground.sprite = barBackgrounds[numberOfObj - 1];
        leftBarBackground.sprite = barBackgrounds[numberOfObj - 1];
        
        for (int i = 0; i < numberOfObj; i++)
        {
            rightBarCards[i].gameObject.SetActive(true);
            rightBarCards[i].PrepareCard(rightBarClrIcon[i].iconCouple.icon, rightBarClrIcon[i].iconCouple.iconHalfWithAlpha,rightBarClrIcon[i].color);
            leftBarCards[i].gameObject.SetActive(true);
            leftBarCards[i].PrepareCard(leftBarClrIcon[i].iconCouple.icon, leftBarClrIcon[i].iconCouple.iconHalfWithAlpha, leftBarClrIcon[i].color);
        }
        if (firstHand)
        {
            rightCardRoot.transform.position = new Vector2(rightCardRoot.transform.position.x, cardYLevels[numberOfObj]);
            leftCardRoot.transform.position = new Vector2(leftCardRoot.transform.position.x, cardYLevels[numberOfObj]);
        }
        else
        {
            MoveCardRootsDown();
        }

        if (numberOfObj == 1)
        {
            rightBarBackground.transform.localPosition = new Vector2(rightBarBackground.transform.localPosition.x, -0.05f);
            leftBarBackground.transform.localPosition = new Vector2(leftBarBackground.transform.localPosition.x, -0.05f);
        }
        else
        {
            rightBarBackground.transform.localPosition = new Vector2(rightBarBackground.transform.localPosition.x, 0f);
            leftBarBackground.transform.localPosition = new Vector2(leftBarBackground.transform.localPosition.x, 0f);
        }
    }

    /// <summary>
    /// The delay lets a flying answer copy land first. waitCardsMoveDown makes the next LevelFlow
    /// check wait for the slide.
    /// </summary>
    private void MoveCardRootsDown()
    {
        isWaitingForCardsMoveDown = true;
        waitCardsMoveDown = true;
        rightCardRoot.DOMoveY(rightCardRoot.transform.position.y - differenceBetweenTwoCards, cardsMoveDownTime).SetDelay(fakeMidCardMoveTime);
        leftCardRoot.DOMoveY(leftCardRoot.transform.position.y - differenceBetweenTwoCards, cardsMoveDownTime).SetDelay(fakeMidCardMoveTime);
    }

    /// <summary>
    /// The front card's pair is matched against every card in the touched side's bar. Touching any
    /// collider other than the two buttons counts as a wrong answer.
    /// </summary>
    private void CrossInput_OnTouchStartDetected(Vector2 inputPosition)
    {
        var collider = Util.Ray2DFromMainCamera<Collider2D>(inputPosition);
        
        if (collider == null)
            return;

        var isRightAnswer = false;
        CorrectOneCard matchingCard = null;

        // Tutorial rounds advance the hand on any hit, and again when a side button is hit.
        if(isTutorial)
            TutorialHandController.Instance.ClickAction();

        if (collider == rightSideButton)
        {
            //tutoyu burda kapat
            if (isTutorial)
                TutorialHandController.Instance.ClickAction();

            for (int i = 0; i < rightBarCards.Count; i++)
            {
                if(midCards[currentMiddleCardIndex].MyIcon == rightBarCards[i].MyIcon
                    && midCards[currentMiddleCardIndex].MyColor == rightBarCards[i].MyColor)
                {
                    matchingCard = rightBarCards[i];
                    isRightAnswer = true;
                    break;
                }
            }
        }
        else if (collider == leftSideButton)
        {
            //tutoyu burda kapat
            if (isTutorial)
                TutorialHandController.Instance.ClickAction();

            for (int i = 0; i < leftBarCards.Count; i++)
            {
                if (midCards[currentMiddleCardIndex].MyIcon == leftBarCards[i].MyIcon
                    && midCards[currentMiddleCardIndex].MyColor == leftBarCards[i].MyColor)
                {
                    matchingCard = leftBarCards[i];
                    isRightAnswer = true;
                    break;
                }
            }
        }

        if (isRightAnswer)
        {
            //butona basiliyor ve dogruysa
            fakeMidCards[fakeMidIndex].PrepareCard(midCards[0].MyIcon, midCards[0].MyIconWithAlpha, midCards[0].MyColor);
            fakeMidCards[fakeMidIndex].gameObject.SetActive(true);
            fakeMidCards[fakeMidIndex].transform.position = midCards[0].transform.position;
            fakeMidCards[fakeMidIndex].transform.localScale = midCards[0].transform.localScale;
            // The index is captured because fakeMidIndex advances before the tween's callback
            // runs.
            int delayFakeMidInd = fakeMidIndex;
            fakeMidCards[fakeMidIndex].transform.DOMove(matchingCard.transform.position, fakeMidCardMoveTime).OnComplete(() =>
            {
                fakeMidCards[delayFakeMidInd].gameObject.SetActive(false);
            });
            fakeMidCards[fakeMidIndex].transform.DOScale(fakeMidCards[fakeMidIndex].transform.localScale * .4f, fakeMidCardMoveTime);
            fakeMidIndex++;
            // Copies are used round-robin; with 3 copies the index runs 0, 1, 2, 0.
            fakeMidIndex %= fakeMidCards.Count;
            isSwappingAfterRightAns = true;
            // These flags make the next round wait for the copy and let a swap delay itself.
            waitRightAnsCardSnapAnim = true;
            RightAnswer();
        }
        else
        {
            isSwappingAfterRightAns = false;
            waitRightAnsCardSnapAnim = false;
            WrongAnswer();
        }
    }

    private void RightAnswer()
    {
        print("Correct One right answer");
        OnRightAnswer();
        OnNextPuzzleRequest(false);
    }

    private void Success()
    {
    }

    private void WrongAnswer()
    {
        OnWrongAnswer();
        OnNextPuzzleRequest(true);
    }

    /// <summary>
    /// The bar holding the stuck pair supplies its index, and a random open card in the other bar
    /// becomes the partner. Both cards fly to each other's position with masks off so they stay
    /// visible outside the bar masks. OnStuckSwapCompleted then settles the data. If neither bar
    /// holds the pair, both indices stay 0.
    /// </summary>
    private void SwapStuckCard()
    {
        isWaitingForCardsSwap = true;
        //animasyon setle
        int luckyIndexRight = 0;
        int luckyIndexLeft = 0;
        if(rightBarClrIcon.Contains(stuckColorIcon))
        {
            luckyIndexRight = rightBarClrIcon.IndexOf(stuckColorIcon);
            luckyIndexLeft = UnityEngine.Random.Range(0, numberOfOpenCardInABar);
        }
        else if(leftBarClrIcon.Contains(stuckColorIcon))
        {
            luckyIndexLeft = leftBarClrIcon.IndexOf(stuckColorIcon);
            luckyIndexRight = UnityEngine.Random.Range(0, numberOfOpenCardInABar);
        }
        else
        {
            Debug.Log("neither right nor left contains stuck color icon " + stuckColorIcon.iconCouple.icon.name + " color: " + stuckColorIcon.color);
        }
        rightBarCards[luckyIndexRight].MaskInteractionState(SpriteMaskInteraction.None);
        leftBarCards[luckyIndexLeft].MaskInteractionState(SpriteMaskInteraction.None);
        Vector2 rightCardPos = rightBarCards[luckyIndexRight].transform.position;
        Vector2 leftCardPos = leftBarCards[luckyIndexLeft].transform.position;

        float wait = 0f;
        if (isSwappingAfterRightAns == true)
        {
            //dogrudan random atılmış
            isSwappingAfterRightAns = false;
            //rigth butonuyla yapmak icin yazılmış
            wait = cardsSwapTime;
        }
        rightBarCards[luckyIndexRight].transform
            .DOMove(leftCardPos, cardsSwapTime);
        leftBarCards[luckyIndexLeft].transform.DOMove(rightCardPos, cardsSwapTime)
            .OnComplete(() => OnStuckSwapCompleted(luckyIndexRight, luckyIndexLeft, rightCardPos, leftCardPos));

    }

    /// <summary>
    /// The cards snap back to their own positions but are repainted with each other's pairs, so on
    /// screen they stay swapped while the objects never change lists. The pair lists swap their
    /// entries the same way, found by value. For example, right A at 1 and left B at 3 become right
    /// B at 1 and left A at 3.
    /// </summary>
    private void OnStuckSwapCompleted(int rightIndex, int leftIndex, Vector2 rightOriginalPos, Vector2 leftOriginalPos)
    {
        rightBarCards[rightIndex].MaskInteractionState(SpriteMaskInteraction.VisibleInsideMask);
        leftBarCards[leftIndex].MaskInteractionState(SpriteMaskInteraction.VisibleInsideMask);
        
        var rightBarSwapClrIcon = new ColorIcon
        {
            iconCouple = new IconCouple { 
                icon = rightBarCards[rightIndex].MyIcon,
                iconHalfWithAlpha = rightBarCards[rightIndex].MyIconWithAlpha,
            },
            color = rightBarCards[rightIndex].MyColor
        };
        var leftBarSwapClrIcon = new ColorIcon
        {
            iconCouple = new IconCouple { 
                icon = leftBarCards[leftIndex].MyIcon,
                iconHalfWithAlpha = leftBarCards[leftIndex].MyIconWithAlpha
            },
            color = leftBarCards[leftIndex].MyColor
        };
            
        int rightIndexInList = rightBarClrIcon.IndexOf(rightBarSwapClrIcon);
        int leftIndexInList = leftBarClrIcon.IndexOf(leftBarSwapClrIcon);

        rightBarClrIcon[rightIndexInList] = leftBarSwapClrIcon;
        leftBarClrIcon[leftIndexInList] = rightBarSwapClrIcon;

        rightBarCards[rightIndex].PrepareCard(leftBarSwapClrIcon.iconCouple.icon, leftBarSwapClrIcon.iconCouple.iconHalfWithAlpha, leftBarSwapClrIcon.color);
        leftBarCards[leftIndex].PrepareCard(rightBarSwapClrIcon.iconCouple.icon, rightBarSwapClrIcon.iconCouple.iconHalfWithAlpha, rightBarSwapClrIcon.color);

        rightBarCards[rightIndex].transform.position = rightOriginalPos;
        leftBarCards[leftIndex].transform.position = leftOriginalPos;
    }

    /// <summary>
    /// Both indices are random among open cards, so the swap can pair any right card with any left
    /// card. After a right answer, both tweens wait one swap time before moving.
    /// </summary>
    private void SwapTwoCards()
    {
        isWaitingForCardsSwap = true;
        //animasyon setle
        int luckyIndexRight = UnityEngine.Random.Range(0, numberOfOpenCardInABar);
        int luckyIndexLeft = UnityEngine.Random.Range(0, numberOfOpenCardInABar);
        rightBarCards[luckyIndexRight].MaskInteractionState(SpriteMaskInteraction.None);
        leftBarCards[luckyIndexLeft].MaskInteractionState(SpriteMaskInteraction.None);
        Vector2 rightCardPos = rightBarCards[luckyIndexRight].transform.position;
        Vector2 leftCardPos = leftBarCards[luckyIndexLeft].transform.position;

        float wait = 0;
        if(isSwappingAfterRightAns == true)
        {
            //dogrudan random atılmış
            isSwappingAfterRightAns = false;
            //rigth butonuyla yapmak icin yazılmış
            wait = cardsSwapTime;
        }
        rightBarCards[luckyIndexRight].transform.DOMove(leftCardPos, cardsSwapTime).SetDelay(wait);
        leftBarCards[luckyIndexLeft].transform.DOMove(rightCardPos, cardsSwapTime)
        .OnComplete(() => OnSwapCompleted(luckyIndexRight, luckyIndexLeft, rightCardPos, leftCardPos)).SetDelay(wait);

    }

    private void OnSwapCompleted(int rightIndex, int leftIndex, Vector2 rightOriginalPos, Vector2 leftOriginalPos)
    {
        rightBarCards[rightIndex].MaskInteractionState(SpriteMaskInteraction.VisibleInsideMask);
        leftBarCards[leftIndex].MaskInteractionState(SpriteMaskInteraction.VisibleInsideMask);

        var rightBarSwapClrIcon = new ColorIcon
        {
            iconCouple = new IconCouple { 
                icon = rightBarCards[rightIndex].MyIcon,
                iconHalfWithAlpha = rightBarCards[rightIndex].MyIconWithAlpha
            },
            color = rightBarCards[rightIndex].MyColor
        };
        var leftBarSwapClrIcon = new ColorIcon
        {
            iconCouple = new IconCouple {
                icon = leftBarCards[leftIndex].MyIcon,
                iconHalfWithAlpha = leftBarCards[leftIndex].MyIconWithAlpha
            },
            color = leftBarCards[leftIndex].MyColor
        };
            
        int rightIndexInList = rightBarClrIcon.IndexOf(rightBarSwapClrIcon);
        int leftIndexInList = leftBarClrIcon.IndexOf(leftBarSwapClrIcon);

        rightBarClrIcon[rightIndexInList] = leftBarSwapClrIcon;
        leftBarClrIcon[leftIndexInList] = rightBarSwapClrIcon;

        rightBarCards[rightIndex].PrepareCard(leftBarSwapClrIcon.iconCouple.icon, leftBarSwapClrIcon.iconCouple.iconHalfWithAlpha, leftBarSwapClrIcon.color);
        leftBarCards[leftIndex].PrepareCard(rightBarSwapClrIcon.iconCouple.icon, rightBarSwapClrIcon.iconCouple.iconHalfWithAlpha, rightBarSwapClrIcon.color);

        rightBarCards[rightIndex].transform.position = rightOriginalPos;
        leftBarCards[leftIndex].transform.position = leftOriginalPos;
    }

    private void SetMidCardActiveFalseDelay(int index)
    {
        midCards[index].gameObject.SetActive(false);
    }

    private void ButtonsColliderState(bool state)
    {
        rightSideButton.enabled = state;
        leftSideButton.enabled = state;
    }

    /// <summary>
    /// This restores every middle card to its recorded slot, scale and active state, and points
    /// back at the front card.
    /// </summary>
    private void ResetMidCards()
    {
        currentMiddleCardIndex = 0;
        for (int i = 0; i < midCards.Count; i++)
        {
            midCards[i].transform.position = midCardsOriginalPosition[i];
            midCards[i].transform.localScale = midCardsOriginalScale[i];
            midCards[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A random side is chosen, then a random pair from that side. A running stuck count or a
    /// pending repeat replaces it with the stuck pair. The front card is painted, and the correct
    /// side is worked out again from the final pair, because the replacement may belong to the
    /// other bar. The tutorial hand targets that side.
    /// </summary>
    private void SetIconForLeadingMidCard()
    {
        ColorIcon randomColorIcon = new ColorIcon();
        Vector2 rightOrWrongPos = Vector2.zero;
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            //bu rigth card aldı
            int randomInd = UnityEngine.Random.Range(0, rightBarClrIcon.Count);
            randomColorIcon.iconCouple.icon = rightBarClrIcon[randomInd].iconCouple.icon;
            randomColorIcon.iconCouple.iconHalfWithAlpha = rightBarClrIcon[randomInd].iconCouple.iconHalfWithAlpha;
            randomColorIcon.color = rightBarClrIcon[randomInd].color;
            rightOrWrongPos = rightSideButton.transform.position;
        }
        else
        {
            //bu left card aldı
            int randomInd = UnityEngine.Random.Range(0, leftBarClrIcon.Count);
            randomColorIcon.iconCouple.icon = leftBarClrIcon[randomInd].iconCouple.icon;
            randomColorIcon.iconCouple.iconHalfWithAlpha = leftBarClrIcon[randomInd].iconCouple.iconHalfWithAlpha;
            randomColorIcon.color = leftBarClrIcon[randomInd].color;
            rightOrWrongPos = leftSideButton.transform.position;
        }

        // Only counts of 5 or less belong to an active run; the idle value 100 skips this.
        if(stuckCardShowCounter <= 5)
        {
            stuckCardShowCounter--;
            print("you will see it " + stuckCardShowCounter);
            if(stuckCardShowCounter == 0)
            {
                //sonraki ortaya kart gelince random bir kart gösterilirken stuckcard bir daha gösterilmesi lazım
                swapStuckCardAfterConseqShow = true;
                stuckCardShowCounter = 100;
            }
            randomColorIcon = stuckColorIcon;
        }

        // This check follows the countdown, so it wins if both apply. NewStuckCard runs after the
        // pair is copied, so the old stuck pair is what gets shown.
        if(showAgainStuckCard == true)
        {
            //stuck card ile random kart swaplanarak stuck kart gösterilirken bidhaa gösterecek
            randomColorIcon = stuckColorIcon;
            showAgainStuckCard = false;
            //bunu gösterdikten sonra yeni stuck card seçcek
            print("new stuck card");
            NewStuckCard();
        }

        midCards[0].PrepareCard(randomColorIcon.iconCouple.icon, randomColorIcon.iconCouple.iconHalfWithAlpha, randomColorIcon.color);
        // Pairs are unique across the bars, so a pair missing from the right list is taken to be
        // on the left.
        if (rightBarClrIcon.Contains(randomColorIcon))
        {
            print("right ans");
            rightOrWrongPos = rightSideButton.transform.position;
        }
        else
        {
            print("left ans");
            rightOrWrongPos = leftSideButton.transform.position;
        }

        if (isTutorial)
        {
            SetTutorial(rightOrWrongPos);
        }
    }

    /// <summary>
    /// This picks one side at random, then a random pair on it. Both pair lists must be non-empty,
    /// or the index lookup throws.
    /// </summary>
    private void NewStuckCard()
    {
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            //random sıkılan sag bardan sec
            int randIndex = UnityEngine.Random.Range(0, rightBarClrIcon.Count);
            stuckColorIcon = rightBarClrIcon[randIndex];
        }
        else
        {
            //random sıkılan sol bardan sec
            int randIndex = UnityEngine.Random.Range(0, leftBarClrIcon.Count);
            stuckColorIcon = leftBarClrIcon[randIndex];
        }
    }

    /// <summary>
    /// Running tweens are killed, and every card is snapped to its own slot. Each card from index 1
    /// then tweens into the slot before it, staggered by 0.05 s, and takes that slot's sorting
    /// order. Card 0 jumps to the last slot with sorting order 0, and the list is rotated. For
    /// example, A, B, C, D becomes B, C, D, A, with B, C and D starting at 0, 0.05 and 0.1 s. Three
    /// cards are then shown face down, so at least three are needed.
    /// </summary>
    private void AnimateMiddleCards(bool isAfterRightAns = false)
    {
        for (int i = 0; i < midCardsTweeners.Count; i++)
        {
            if (midCardsTweeners[i].IsPlaying())
            {
                midCardsTweeners[i].Kill();
            }
        }

        List<int> midCardSortingOrders = new List<int>();
        for (int i = 0; i < midCards.Count; i++)
        {
            // Orders are read before any change, so each card can take over its predecessor's.
            midCardSortingOrders.Add(midCards[i].GetSortingOrder());
            midCards[i].transform.position = midCardsOriginalPosition[i];
            midCards[i].transform.localScale = midCardsOriginalScale[i];
        }

        //en arkadan mid ten ustteki kartı 1.cı index den onceki kartın pozisyonuna ve skalasına yolla
        //onlardan sonra nasıl tweenledigimiz onemli degil destructible kartlar foto almadıgı icin
        float time = .15f;
        float delay = .05f;

        midCardsTweeners = new List<Tweener>();
        for (int i = 1; i < midCards.Count; i++)
        {
            Tweener moveTweener = midCards[i].transform.DOMove(midCardsOriginalPosition[i - 1], time).SetDelay((i - 1) * delay);
            var scaleTweener = midCards[i].transform.DOScale(midCardsOriginalScale[i - 1], time).SetDelay((i - 1) * delay);
            midCards[i].SetSortingOrder(midCardSortingOrders[i - 1]);

            midCardsTweeners.Add(moveTweener);
            midCardsTweeners.Add(scaleTweener);
        }
        midCards[0].transform.position = midCardsOriginalPosition[midCardsOriginalPosition.Count - 1];
        midCards[0].transform.localScale = midCardsOriginalScale[midCardsOriginalScale.Count - 1];
        midCards[0].SetSortingOrder(0);

        var frontCard = midCards[0];
        midCards.RemoveAt(0);
        midCards.Add(frontCard);
        midCards[0].ShowBack();
        midCards[1].ShowBack();
        midCards[2].ShowBack();

        //sira hareket etsin
        //en ustteki kartın yeni ikonunu rightbar dan tutanında al
        StartCoroutine(FlipFrontCardWithDelay(.05f));
    }

    /// <summary>
    /// The new front pair is chosen only after the short wait. The buttons are enabled only after
    /// the full flip time, so a touch cannot be judged against a card still turning.
    /// </summary>
    private IEnumerator FlipFrontCardWithDelay(float wait)
    {
        yield return new WaitForSeconds(wait);
        SetIconForLeadingMidCard();
        midCards[0].AnimateFlipFront();
        yield return new WaitForSeconds(midCards[0].flipAnimationTime);
        if (isTutorial)
        {
            TutorialHandController.Instance.AnimateHandToPositions(tutorialHands, true);
        }

        ButtonsColliderState(true);
    }

    /// <summary>
    /// This queues a single hand step 0.2 units below the correct button that waits for a click.
    /// </summary>
    private void SetTutorial(Vector2 butonPos)
    {
        tutorialHands = new Queue<TutorialHandClass>();
        TutorialHandClass handClass = new TutorialHandClass()
        { 
            postition = butonPos + Vector2.down * .2f, 
            isRequireClickAnimation = true, 
            isWaitingClickAction = true
        };
        tutorialHands.Enqueue(handClass);
    }

    /// <summary>
    /// This holds only the number of cards per bar for one difficulty step.
    /// </summary>
    struct LevelParams
    {
        public int numberOfCardsInABar;

        public LevelParams(int _numberOfCardInABar)
        {
            numberOfCardsInABar = _numberOfCardInABar;
        }
    }

    /// <summary>
    /// The struct's default value equality, over both sprites and the colour, is what lets
    /// List.Contains, IndexOf and Remove find pairs rebuilt from card state.
    /// </summary>
    struct ColorIcon
    {
        public IconCouple iconCouple;
        public Color color;
    }

    /// <summary>
    /// The struct is serializable so possibleSprites can be filled in the Unity inspector.
    /// </summary>
    [Serializable]
    struct IconCouple
    {
        public Sprite icon;
        public Sprite iconHalfWithAlpha;
    }
}
