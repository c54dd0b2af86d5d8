/*
 * Shows how many workouts are done by fading in that many filled marks one after another.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIWorkoutProgressItem : MonoBehaviour {

    [SerializeField]
    private List<Image> m_WorkoutFilledImages;
    [SerializeField]
    private Image m_ParentImage;

    private float fadeInAnimationTime = 0.4f;
    private float betweenFadeDelayTime = 0.4f;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetCompletedWorkout(int amount = -1)
    {
        // Everything is hidden first, so a smaller amount never leaves earlier marks visible.
        m_ParentImage.enabled = false;
        foreach (Image image in m_WorkoutFilledImages)
        {
            image.color = new Color(1,1,1,0);
            image.enabled = false;
        }

        // With the default −1 the parent stays hidden; 0 shows the empty parent with no marks.
        if(amount >= 0)
        {
            m_ParentImage.enabled = true;
            for(int i = 0; i < amount; i++)
            {
                // An amount larger than the list shows every mark and stops there.
                if(i >= m_WorkoutFilledImages.Count)
                {
                    break;
                }
                m_WorkoutFilledImages[i].enabled = true;
                // Staggered starts: with amount 3, fades begin at 0, 0.4 and 0.8 s, each lasts 0.4
                // s, and all are done by 1.2 s.
                m_WorkoutFilledImages[i].DOFade(1, fadeInAnimationTime).SetDelay(i * betweenFadeDelayTime);
            }
        }
    }
}
