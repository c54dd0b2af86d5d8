/*
 * Sets the blur radius on this image's material once at start. It picks one of two server-provided
 * amounts by comparing the screen height with a server-provided limit.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlurUpdateFromServer : MonoBehaviour
{
    [SerializeField]
    private Image m_BlurImage;

    private void Start()
    {
        // A screen height exactly equal to the limit counts as a big screen.
        if(Screen.currentResolution.height < FirebaseController.Instance.StaticValues.BlurHeightLimit)
        {
            m_BlurImage.material.SetFloat("_Radius", FirebaseController.Instance.StaticValues.BlurAmount);
        }
        else
        {
            m_BlurImage.material.SetFloat("_Radius", FirebaseController.Instance.StaticValues.BlurAmountForBigScreen);
        }        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
