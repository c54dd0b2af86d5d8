/*
 * Runs an odd-one-out card puzzle: it deals option cards into groups that share a look, and the
 * Change* calls made with createAns set pick a card, make it stand out and flag it as the answer.
 * OnEnable gathers the cards under optionsRoot, subscribes to CrossInput taps and loads the group
 * table for the selected level from FirebaseController. CreatePuzzle takes a difficulty index,
 * builds the groups and applies the Change* methods in an order chosen per difficulty.
 * SpreadOptions then animates the cards onto a grid. A tap on a card disables every collider and
 * raises OnRightAnswer or OnWrongAnswer, and 0.2 s later OnNextPuzzleRequest follows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DifferentOneController : MonoBehaviour {
    /// <summary>
    /// Each event starts with an empty handler, so it can be raised without a null check even when
    /// nobody subscribes.
    /// </summary>
    public static event Action OnRightAnswer = delegate {};

    public static event Action OnWrongAnswer = delegate {};
    public static event Action<bool> OnNextPuzzleRequest = delegate(bool a) {};

    public static event Action OnControllerDestroyed = delegate {};
    /// <summary>
    /// Set by CreatePuzzle. When true, taps also advance the tutorial hand, and the hand is sent to
    /// the answer card after the deal.
    /// </summary>
    private bool isTutorial;

    [SerializeField]
    private Transform optionsRoot;

    [SerializeField]
    private Transform GridStartPtRef3x3;

    [SerializeField]
    private Transform GridStartPtRef4x4;

    [SerializeField]
    private Transform GridStartPtRef4x5;

    /// <summary>
    /// Sprite pools per difficulty band, one of which CreatePuzzle copies into possibleSprites:
    /// indices 0–2 use the first, 3–5 the second, 6–8 the third and above 8 the fourth.
    /// </summary>
    [SerializeField]
    private List<SpriteOutlineCouple> possibleSpritesGr1 = new List<SpriteOutlineCouple>();

    [SerializeField]
    private List<SpriteOutlineCouple> possibleSpriteGr2 = new List<SpriteOutlineCouple>();

    [SerializeField]
    private List<SpriteOutlineCouple> possibleSpriteGr3 = new List<SpriteOutlineCouple>();

    [SerializeField]
    private List<SpriteOutlineCouple> possibleSpriteGr4 = new List<SpriteOutlineCouple>();

    /// <summary>
    /// Each separately colored group draws a distinct color, so this list needs at least as many
    /// colors as those groups; ChangeColor logs an error otherwise.
    /// </summary>
    [SerializeField]
    private List<Color> possibleColors = new List<Color>();

    /// <summary>
    /// A pattern answer needs at least two patterns here, because the answer's pattern is drawn
    /// from those left after the shared one is removed.
    /// </summary>
    [SerializeField]
    private List<Sprite> possibleTexturePatterns = new List<Sprite>();

    /// <summary>
    /// Working copy of the current band's sprite pool, rebuilt by every CreatePuzzle.
    /// </summary>
    private List<SpriteOutlineCouple> possibleSprites = new List<SpriteOutlineCouple>();

    /// <summary>
    /// Cards under optionsRoot in child order. Groups take cards from the front, so the first N
    /// entries are the ones in play.
    /// </summary>
    private List<DifferentOneOption> options = new List<DifferentOneOption>();
    /// <summary>
    /// Current puzzle's groups. Cards in one group share a sprite and, unless the groups are merged
    /// for coloring, a color.
    /// </summary>
    private List<List<DifferentOneOption>> grps = new List<List<DifferentOneOption>>();

    /// <summary>
    /// Card chosen by the latest Change* call made with createAns true; SetTutorialPos points the
    /// hand at it.
    /// </summary>
    private DifferentOneOption answer;

    /// <summary>
    /// Rows of (numberOfGroups, maxNumberOfItemInGroup). OnEnable replaces them with the server
    /// values before any puzzle is built.
    /// </summary>
    private List<LevelParams> levelParams = new List<LevelParams>() {
        new LevelParams(2,3),
        new LevelParams(2,4),
        new LevelParams(2,5),

        new LevelParams(3,3),
        new LevelParams(3,4),
        new LevelParams(3,5),

        new LevelParams(4,3),
        new LevelParams(4,4),

        new LevelParams(3,6),
        new LevelParams(4,5)
    };

    /// <summary>
    /// Duration of the DOTween move from the origin to each grid slot; SetTutorialPos waits
    /// slightly longer than this.
    /// </summary>
    private float cardsSpreadAnimTime = 0.2f;

    private void OnEnable() {
        options.Clear();
        // Iterating a Transform yields its direct children, so options follows hierarchy order.
        foreach (Transform item in optionsRoot) {
            options.Add(item.GetComponent<DifferentOneOption>());
        }
        CrossInput.OnTouchStartDetected += CrossInput_OnTouchStartDetected;
        // Runs on every enable, so the difficulty table follows the currently selected level.
        UpdateLevelDifficultiesFromServer();
    }
    private void OnDisable() {
        // The event is static, so without unsubscribing it would keep calling this controller
        // after it is disabled.
        CrossInput.OnTouchStartDetected -= CrossInput_OnTouchStartDetected;
    }

    private void OnDestroy() {
        OnControllerDestroyed();
    }

    private void UpdateLevelDifficultiesFromServer() {
        levelParams.Clear();
        // var1 becomes the group count and var2 the largest group size for each row.
        FirebaseGameLevel selectedGameLevel =
            FirebaseController.Instance.GetSelectedLevel(GameType.DIFFERENTONE);
        foreach (var item in selectedGameLevel.gameParameters) {
            levelParams.Add(new LevelParams(item.var1, item.var2));
        }
    }

    private void CrossInput_OnTouchStartDetected(Vector2 inputPosition) {
        DifferentOneOption hittedCard = Util.Ray2DFromMainCamera<DifferentOneOption>(inputPosition, -1, 100f);
        // Only a tap that yields a card does anything.
        if (hittedCard) {
            if (isTutorial) {
                TutorialHandController.Instance.ClickAction();
            }
            // All colliders go off at once, so a second tap cannot score again before
            // SpreadOptions turns them back on for the next puzzle.
            foreach (DifferentOneOption item in options) {
                item.SetColliderState(false);
            }
            if (hittedCard.GetIsAnswer()) {
                RightAnswer();
            } else {
                WrongAnswer();
            }
        }
    }

    private void WrongAnswer() {
        OnWrongAnswer();
        StartCoroutine(NextPuzzle(true));
    }

    private void RightAnswer() {
        OnRightAnswer();
        StartCoroutine(NextPuzzle(false));
    }

    /// <summary>
    /// OnNextPuzzleRequest fires 0.2 s after the verdict event, with true when the tapped card was
    /// not the answer.
    /// </summary>
    private IEnumerator NextPuzzle(bool isLatestAnswerWrong) {
        yield return new WaitForSeconds(0.2f);
        OnNextPuzzleRequest(isLatestAnswerWrong);
    }

    /// <summary>
    /// Builds one puzzle for a difficulty index into levelParams. Example: a row (3,5) gives three
    /// groups of 4 or 5 cards, so 12–15 cards, laid out on the 4x4 grid.
    /// </summary>
    public void CreatePuzzle(int gameDifficultyLevel, bool _isTutorial) {
        isTutorial = _isTutorial;
        if (isTutorial) {
            transform.localScale = Vector3.one * 0.87f;
        }
        // Every card is reset, hidden and made untappable before reuse, so nothing from the last
        // puzzle stays on screen.
        foreach (DifferentOneOption item in options) {
            item.Reset();
            item.SetColliderState(false);
            item.gameObject.SetActive(false);
        }
        grps = new List<List<DifferentOneOption>>();

        // Indexes past the table fall back to its last row, and every branch below switches on
        // that clamped value.
        if (gameDifficultyLevel >= levelParams.Count) {
            gameDifficultyLevel = levelParams.Count - 1;
        }

        int counter = 0;
        for (int i = 0; i < levelParams[gameDifficultyLevel].numberOfGroups; i++) {
            List<DifferentOneOption> grp = new List<DifferentOneOption>();

            // Group size is drawn from max-1 to max, except that a maximum of 3 gives exactly 3.
            // Integer Random.Range excludes its upper bound, hence the +1. Example: max 5 gives 4
            // or 5.
            int tmpMinGroupItems = 3;
            if (levelParams[gameDifficultyLevel].maxNumberOfItemInGroup != 3) {
                tmpMinGroupItems = levelParams[gameDifficultyLevel].maxNumberOfItemInGroup - 1;
            }

            int numberOfItems = UnityEngine.Random
                .Range(tmpMinGroupItems,
                    levelParams[gameDifficultyLevel].maxNumberOfItemInGroup + 1);
            // Cards are taken from options in order, so options must hold at least groups times
            // max entries.
            for (int j = 0; j < numberOfItems; j++) {
                grp.Add(options[counter]);
                counter++;
            }
            grps.Add(grp);
        }

        // Each group removes one sprite pair from a copy of this pool, so the pool needs more
        // pairs than there are groups.
        possibleSprites = new List<SpriteOutlineCouple>();
        if (gameDifficultyLevel <= 2) {
            foreach (var item in possibleSpritesGr1) {
                possibleSprites.Add(item);
            }
        } else if (gameDifficultyLevel <= 5) {
            foreach (var item in possibleSpriteGr2) {
                possibleSprites.Add(item);
            }
        } else if (gameDifficultyLevel <= 8) {
            foreach (var item in possibleSpriteGr3) {
                possibleSprites.Add(item);
            }
        } else if (gameDifficultyLevel > 8) {
            foreach (var item in possibleSpriteGr4) {
                possibleSprites.Add(item);
            }
        }

        int tmpChangeType = UnityEngine.Random.Range(0, 2);

        bool changeType = (tmpChangeType == 0) ? true : false;

        // The calls with createAns false set the shared look. The call with true picks the answer
        // and gives it the differing property, so it must come after any call that would overwrite
        // that property.
        if (gameDifficultyLevel == 0) {
            // Difficulty 0 gives the answer a sprite no group uses, while colors stay per group.
            ChangeSprite(grps, true);
            ChangeColor(grps, false);
        } else if (gameDifficultyLevel == 1) {
            ChangeSprite(grps, true);
            ChangeColor(grps, false);
        } else if (gameDifficultyLevel == 2) {
            if (changeType) {
                ChangeSprite(grps, false);
                ChangeColor(grps, true);
            } else {
                ChangeSprite(grps, false);
                ChangeColor(grps, true);
            }
        } else if (gameDifficultyLevel == 3) {
            // Difficulty 3 tilts only the answer, 45° past a card of its own group.
            if (changeType) {
                ChangeSprite(grps, false);
                ChangeColor(grps, false);
                ChangeRotation(grps, true);
            } else {
                ChangeSprite(grps, false);
                ChangeColor(grps, false);
                ChangeRotation(grps, true);
            }
        } else if (gameDifficultyLevel == 4) {
            if (changeType) {
                ChangeSprite(grps, false);
                ChangeColor(grps, false);
                ChangeRotation(grps, true);
            } else {
                ChangeSprite(grps, false);
                ChangeColor(grps, true);
                // Spin comes after the color answer with one direction for every card, so the spin
                // does not set the answer apart.
                ChangeContinuesRotation(grps, false, false);
            }
        } else if (gameDifficultyLevel == 5) {
            if (changeType) {
                ChangeSprite(grps, true);
                ChangeColor(grps, false);
            } else {
                ChangeSprite(grps, false);
                ChangeColor(grps, false);
                // All cards spin the same way except the answer, which turns the other way.
                ChangeContinuesRotation(grps, true, false);
            }
        } else if (gameDifficultyLevel == 6) {
            // Difficulty 6 gives every card one texture pattern, and the answer differs either by
            // color or by pattern.
            if (changeType) {
                ChangeSprite(grps, false);
                ChangeColor(grps, true);
                ChangeTexturePattern(grps, false);
            } else {
                ChangeSprite(grps, false);
                ChangeColor(grps, false);
                ChangeTexturePattern(grps, true);
            }
        } else if (gameDifficultyLevel == 7) {
            if (changeType) {
                ChangeSprite(grps, false);
                ChangeColor(grps, false);
                // Each group spins its own way, and the answer reverses its group's direction.
                ChangeContinuesRotation(grps, true, true);
            } else {
                ChangeSprite(grps, false);
                ChangeColor(grps, false);
                ChangeRotation(grps, true);
            }
        } else if (gameDifficultyLevel == 8) {
            if (changeType) {
                ChangeSprite(grps, false);
                ChangeColor(grps, true);
                ChangeTexturePattern(grps, false);
            } else {
                // Two color sets are formed, groups 0 and 1 together and groups 2 onward together,
                // so color no longer matches the sprite groups.
                List<List<DifferentOneOption>> tmpGrps = new List<List<DifferentOneOption>>() {
                    new List<DifferentOneOption>(),
                    new List<DifferentOneOption>()
                };
                for (int i = 0; i < 2; i++) {
                    for (int j = 0; j < grps[i].Count; j++) {
                        tmpGrps[0].Add(grps[i][j]);
                    }
                }
                for (int i = 2; i < grps.Count; i++) {
                    for (int j = 0; j < grps[i].Count; j++) {
                        tmpGrps[1].Add(grps[i][j]);
                    }
                }
                
                ChangeSprite(grps, false);
                ChangeColor(tmpGrps, false);
                ChangeContinuesRotation(grps, true, false);
                ChangeTexturePattern(grps, false);
            }
        } else if (gameDifficultyLevel == 9) {
            if (changeType) {
                List<List<DifferentOneOption>> tmpGrps = new List<List<DifferentOneOption>>() {
                    new List<DifferentOneOption>(),
                    new List<DifferentOneOption>()
                };
                for (int i = 0; i < 2; i++) {
                    for (int j = 0; j < grps[i].Count; j++) {
                        tmpGrps[0].Add(grps[i][j]);
                    }
                }
                for (int i = 2; i < grps.Count; i++) {
                    for (int j = 0; j < grps[i].Count; j++) {
                        tmpGrps[1].Add(grps[i][j]);
                    }
                }
                
                // The answer here is set apart by a sprite no group uses.
                ChangeSprite(grps, true);
                ChangeColor(grps, false);
                ChangeContinuesRotation(grps, false, false);
                ChangeTexturePattern(grps, false);
            } else {
                // A single color set holding every card gives the whole board one color.
                List<List<DifferentOneOption>> tmpGrps = new List<List<DifferentOneOption>>() {
                    new List<DifferentOneOption>()
                };
                for (int i = 0; i < grps.Count; i++) {
                    for (int j = 0; j < grps[i].Count; j++) {
                        tmpGrps[0].Add(grps[i][j]);
                    }
                }

                // Coin flip between an answer that differs by texture pattern and one that differs
                // by spin direction.
                int patternOrRotation = UnityEngine.Random.Range(0, 2);

                if (patternOrRotation == 0) {
                    ChangeSprite(grps, false);
                    ChangeColor(tmpGrps, false);
                    ChangeTexturePattern(grps, true);
                } else {
                    ChangeSprite(grps, false);
                    ChangeColor(tmpGrps, false);
                    ChangeContinuesRotation(grps, true, false);
                    ChangeTexturePattern(grps, false);
                }
            }
        } else if (gameDifficultyLevel == 10) {
            if (changeType) {
                List<List<DifferentOneOption>> tmpGrps = new List<List<DifferentOneOption>>() {
                    new List<DifferentOneOption>()
                };
                for (int i = 0; i < grps.Count; i++) {
                    for (int j = 0; j < grps[i].Count; j++) {
                        tmpGrps[0].Add(grps[i][j]);
                    }
                }
                // The whole board shares one color, and the answer is the tilted card.
                ChangeSprite(grps, false);
                ChangeColor(tmpGrps, false);
                ChangeRotation(grps, true);
            } else {
                List<List<DifferentOneOption>> tmpGrps = new List<List<DifferentOneOption>>() {
                    new List<DifferentOneOption>(),
                    new List<DifferentOneOption>()
                };
                for (int i = 0; i < 2; i++) {
                    for (int j = 0; j < grps[i].Count; j++) {
                        tmpGrps[0].Add(grps[i][j]);
                    }
                }
                for (int i = 2; i < grps.Count; i++) {
                    for (int j = 0; j < grps[i].Count; j++) {
                        tmpGrps[1].Add(grps[i][j]);
                    }
                }
                
                ChangeSprite(grps, false);
                
                // Every group keeps its own color, and the answer borrows another group's color.
                ChangeColor(grps, true);
                
                ChangeTexturePattern(grps, false);
            }
        }

        // Spreading comes after all Change* calls, because SpreadOptions counts the cards in grps
        // and activates them.
        SpreadOptions(grps);
        if (isTutorial) {
            StartCoroutine(SetTutorialPos());
        }
    }

    IEnumerator SetTutorialPos() {
        // Waits for the spread tween plus 0.1 s, so the hand targets the answer's final position,
        // 0.2 units below its center.
        yield return new WaitForSeconds(cardsSpreadAnimTime + 0.1f);
        Queue<TutorialHandClass> tutorialHands = new Queue<TutorialHandClass>();
        TutorialHandClass hand = new TutorialHandClass();
        hand.postition = (Vector2)answer.transform.position + Vector2.down * 0.2f;
        hand.isRequireClickAnimation = true;
        hand.isWaitingClickAction = true;
        tutorialHands.Enqueue(hand);
        TutorialHandController.Instance.AnimateHandToPositions(tutorialHands, true, false);
    }

    /// <summary>
    /// Lays the first N options, N being the total group size, onto shuffled grid slots and
    /// animates them into place.
    /// </summary>
    private void SpreadOptions(List<List<DifferentOneOption>> groups) {
        List<Vector3> posList = new List<Vector3>();
        int numberOfOptions = 0;
        foreach (List<DifferentOneOption> item in groups) {
            numberOfOptions += item.Count;
        }
        // Cards beyond the count in play stay hidden.
        for (int i = numberOfOptions; i < options.Count; i++) {
            options[i].gameObject.SetActive(false);
        }
        int gridWidth = 0, gridHeight = 0;
        Vector2 upperLeftPos = Vector2.zero, lowerRightPos = Vector2.zero;
        // The grid follows the card count: up to 9 uses 3x3, up to 16 uses 4x4 and up to 20 uses
        // 4x5. The lower-right corner mirrors the reference point through the world origin,
        // centering the grid there. Example: a reference at (-2, 3) spans to (2, -3).
        if (numberOfOptions <= 9) {
            gridWidth = 3;
            gridHeight = 3;
            upperLeftPos = GridStartPtRef3x3.position;
            lowerRightPos = GridStartPtRef3x3.position * -1;
        } else if (numberOfOptions <= 16) {
            gridWidth = 4;
            gridHeight = 4;
            upperLeftPos = GridStartPtRef4x4.position;
            lowerRightPos = GridStartPtRef4x4.position * -1;
        } else if (numberOfOptions <= 20) {
            gridWidth = 4;
            gridHeight = 5;
            upperLeftPos = GridStartPtRef4x5.position;
            lowerRightPos = GridStartPtRef4x5.position * -1;
        }

        Vector2[,] tmpPosList = Util.CreateGrid(gridWidth , gridHeight , upperLeftPos , lowerRightPos);
        foreach (Vector2 item in tmpPosList) {
            posList.Add(item);
        }
        for ( int i = 0 ; i < posList.Count ; i++ ) {
            // Each slot is jittered by up to ±0.15 on x and y: Random.value lies in 0 to 1, is
            // shifted to -0.5 to 0.5 and is scaled by 0.3.
            posList[i] += new Vector3((UnityEngine.Random.value-0.5f)*0.3f , (UnityEngine.Random.value-0.5f)*0.3f);
        }

        // After the shuffle, group members are scattered across the grid. Cards fill the first N
        // slots and the rest stay empty; for example, 14 cards on a 4x4 grid leave 2 slots unused.
        Helpers.RandomizeList<Vector3>(ref posList);
        int posCounter = 0;
        for (int i = 0; i < groups.Count; i++) {
            for (int j = 0; j < groups[i].Count; j++) {
                // Each card snaps to the origin first, so every deal animates outward from the
                // center.
                groups[i][j].transform.position = Vector2.zero;
                groups[i][j].transform.DOMove(posList[posCounter] , cardsSpreadAnimTime , false);
                posCounter++;
            }
        }
        // Colliders come back on only here, ending the tap lockout set in the touch handler.
        for (int i = 0; i < numberOfOptions; i++) {
            options[i].gameObject.SetActive(true);
            options[i].SetColliderState(true);
        }
    }

    /// <summary>
    /// Gives every card one pattern. With createAns, a random card then gets a different pattern,
    /// drawn after the shared one is removed from the copy.
    /// </summary>
    private void ChangeTexturePattern(List<List<DifferentOneOption>> groups, bool createAns) {
        List<Sprite> texturePatterns = new List<Sprite>(possibleTexturePatterns);
        int selectedTexturePattern = UnityEngine.Random.Range(0 , texturePatterns.Count);
        for (int i = 0; i < groups.Count; i++) {
            for (int j = 0; j < groups[i].Count; j++) {
                groups[i][j].SetPattern(texturePatterns[selectedTexturePattern]);
            }
        }
        texturePatterns.RemoveAt(selectedTexturePattern);
        if (createAns) {
            int answerGroupIndex = UnityEngine.Random.Range(0, groups.Count);
            int answerOptionIndex = UnityEngine.Random.Range(0, groups[answerGroupIndex].Count);
            groups[answerGroupIndex][answerOptionIndex]
                .SetPattern(texturePatterns[UnityEngine.Random.Range(0, texturePatterns.Count)]);
            groups[answerGroupIndex][answerOptionIndex].SetIsAnswer(true);
            answer = groups[answerGroupIndex][answerOptionIndex];
        }
    }

    /// <summary>
    /// Sets a spin direction, 1 or -1 cast to RotationDirection. One direction is shared by all
    /// cards, or each group draws its own when eachGroupHasOwnRotation is true.
    /// </summary>
    private void ChangeContinuesRotation(List<List<DifferentOneOption>> groups, bool createAns, bool eachGroupHasOwnRotation = false) {
        int rotation = 0;
        if ( !eachGroupHasOwnRotation ) {
	        rotation = (UnityEngine.Random.Range(0, 2) == 0) ? 1 : -1;    
        }
        
        foreach (var item in groups) {
        	if ( eachGroupHasOwnRotation ) {
		        rotation = (UnityEngine.Random.Range(0, 2) == 0) ? 1 : -1;
        	}
            foreach (var option in item) {
                option.Rotate((RotationDirection) rotation);
            }
        }
        if (createAns) {
            int answerGroupIndex = UnityEngine.Random.Range(0, groups.Count);
            int answerOptionIndex = UnityEngine.Random.Range(0, groups[answerGroupIndex].Count);
            // The answer's direction is read from a groupmate (index 1 if the answer is index 0,
            // otherwise index 0) and reversed, so groups need at least two cards.
            int otherOptionIndex = (answerOptionIndex == 0) ? 1 : 0;
            RotationDirection dir = groups[answerGroupIndex][otherOptionIndex].GetRotationDirection();
            RotationDirection newDir = (dir == RotationDirection.Clockwise) ? RotationDirection.CounterClockwise : RotationDirection.Clockwise;
            groups[answerGroupIndex][answerOptionIndex].Rotate(newDir);
            groups[answerGroupIndex][answerOptionIndex].SetIsAnswer(true);
            answer = groups[answerGroupIndex][answerOptionIndex];
        }
    }

    /// <summary>
    /// Leaves the other cards as they are and turns only the answer to a groupmate's angles plus
    /// 45° about z, so it sits tilted relative to its group.
    /// </summary>
    private void ChangeRotation(List<List<DifferentOneOption>> groups, bool createAns) {
        if (createAns) {
            int answerGroupIndex = UnityEngine.Random.Range(0, groups.Count);
            int answerOptionIndex = UnityEngine.Random.Range(0, groups[answerGroupIndex].Count);
            int otherOptionIndex = (answerOptionIndex == 0) ? 1 : 0;
            Vector3 rot = groups[answerGroupIndex][otherOptionIndex].transform.eulerAngles;
            groups[answerGroupIndex][answerOptionIndex].transform.eulerAngles = rot + (Vector3.forward * 45);
            groups[answerGroupIndex][answerOptionIndex].SetIsAnswer(true);
            answer = groups[answerGroupIndex][answerOptionIndex];
        }
    }

    private void ChangeColor(List<List<DifferentOneOption>> groups, bool createAns) {
        // Colors are drawn without replacement from a copy, so each group gets a different color
        // and possibleColors is left intact.
        List<Color> tmpPossibleColors = new List<Color>(possibleColors);
        if (groups.Count > tmpPossibleColors.Count) {
            Debug.LogError("colors are not enough");
        }
        for (int i = 0; i < groups.Count; i++) {
            int tmpColorIndex = UnityEngine.Random.Range(0, tmpPossibleColors.Count);
            for (int j = 0; j < groups[i].Count; j++) {
                groups[i][j].SetColor(tmpPossibleColors[tmpColorIndex]);
            }
            tmpPossibleColors.RemoveAt(tmpColorIndex);
        }
        if (createAns) {
            // With one group the answer takes a color still unused, which needs one more color
            // than there are groups.
            if (groups.Count == 1) {
                int answerIndex = UnityEngine.Random.Range(0, groups[0].Count);
                groups[0][answerIndex]
                    .SetColor(tmpPossibleColors[UnityEngine.Random.Range(0, tmpPossibleColors.Count)]);
                groups[0][answerIndex].SetIsAnswer(true);
                answer = groups[0][answerIndex];

            } else {
                int answerGroupNumber = UnityEngine.Random.Range(0, groups.Count);
                int answerItemIndex = UnityEngine.Random.Range(0, groups[answerGroupNumber].Count);
                // The loop runs only while the pick equals the answer group, and it starts at 0.
                // Example: answer group 2 borrows group 0's color, while answer group 0 rerolls
                // until it draws 1 or higher.
                int differentGroupNumber = 0;
                while (differentGroupNumber == answerGroupNumber) {
                    differentGroupNumber = UnityEngine.Random.Range(0, groups.Count);
                }
                groups[answerGroupNumber][answerItemIndex]
                    .SetColor(groups[differentGroupNumber][0].GetColor());
                groups[answerGroupNumber][answerItemIndex].SetIsAnswer(true);
                answer = groups[answerGroupNumber][answerItemIndex];
            }
        }
    }

    private void ChangeSprite(List<List<DifferentOneOption>> groups, bool createAns) {
        // Each group draws a different sprite-outline pair without replacement from a copy of the
        // band's pool.
        List<SpriteOutlineCouple> tmpPossibleSprites = new List<SpriteOutlineCouple>(possibleSprites);
        for (int i = 0; i < groups.Count; i++) {
            int tmpSpriteIndex = UnityEngine.Random.Range(0, tmpPossibleSprites.Count);
            for ( int j = 0; j < groups[i].Count; j++ ) {
                groups[i][j].SetSprite(tmpPossibleSprites[tmpSpriteIndex].sprite);
                groups[i][j].SetOutline(tmpPossibleSprites[tmpSpriteIndex].outline);
            }
            tmpPossibleSprites.RemoveAt(tmpSpriteIndex);
        }

        if (createAns) {
            if (groups.Count == 1) {
                int answerIndex = UnityEngine.Random.Range(0, groups[0].Count);
                int tmpSpriteIndex = UnityEngine.Random.Range(0, tmpPossibleSprites.Count);
                groups[0][answerIndex].SetSprite(tmpPossibleSprites[tmpSpriteIndex].sprite);
                groups[0][answerIndex].SetOutline(tmpPossibleSprites[tmpSpriteIndex].outline);
                groups[0][answerIndex].SetIsAnswer(true);
                answer = groups[0][answerIndex];
            } else {
                // Pairs used by any group are removed, comparing the struct's sprite and outline
                // fields, so the answer gets a pair seen nowhere else on the board.
                List<SpriteOutlineCouple> tmpPossibleSprites2 = new List<SpriteOutlineCouple>(possibleSprites) ;
                foreach (var item in groups) {
                    SpriteOutlineCouple tmpCouple = new SpriteOutlineCouple(item[0].GetSprite() , item[0].GetOutline());
                    if ( tmpPossibleSprites2.Contains(tmpCouple) ) {
                        tmpPossibleSprites2.Remove(tmpCouple);
                    }
                }
                int answerGroupNumber = UnityEngine.Random.Range(0, groups.Count);
                int answerItemIndex = UnityEngine.Random.Range(0, groups[answerGroupNumber].Count);
                int tmpSpriteIndex = UnityEngine.Random.Range(0, tmpPossibleSprites2.Count);

                groups[answerGroupNumber][answerItemIndex]
                    .SetSprite(tmpPossibleSprites2[tmpSpriteIndex].sprite);
                groups[answerGroupNumber][answerItemIndex]
                    .SetOutline(tmpPossibleSprites2[tmpSpriteIndex].outline);
                groups[answerGroupNumber][answerItemIndex].SetIsAnswer(true);
                answer = groups[answerGroupNumber][answerItemIndex];
            }
        }
    }

    /// <summary>
    /// Serializable so the pools can be filled in the Inspector; keeps a sprite and its matching
    /// outline together.
    /// </summary>
    [Serializable]
    struct SpriteOutlineCouple {
        public Sprite sprite;
        public Sprite outline;
        public SpriteOutlineCouple(Sprite sprite , Sprite outline) {
            this.sprite = sprite;
            this.outline = outline;
        }
    }
    
    /// <summary>
    /// One difficulty row: the number of groups and the largest group size.
    /// </summary>
    struct LevelParams {
        public int numberOfGroups;
        public int maxNumberOfItemInGroup;
        public LevelParams(int numberOfGroups , int maxNumberOfItemInGroup) {
            this.numberOfGroups = numberOfGroups;
            this.maxNumberOfItemInGroup = maxNumberOfItemInGroup;
        }
    }
}
