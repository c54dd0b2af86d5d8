/*
 * Shows and edits the signed-in player's profile. Each time the canvas group becomes fully opaque,
 * it fills the name, email, photo, premium label, birthdate and three dropdowns from
 * FirebaseController. The save button sends only the fields the user actually set, both to
 * UpdateUserProfileInfo and to the cached player. The save, close and birthdate-picker buttons
 * reach this class through static events that are subscribed only while the component is enabled.
 * The date chosen in the picker is held here until it is saved.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;

public class UIUserProfileController : MonoBehaviour, ICanvasHolder
{
    [SerializeField] CanvasGroup m_CanvasGroup;
        
    [SerializeField] private Dropdown m_GenderDropdown;
    [SerializeField] private Dropdown m_EducationDropdown;
    [SerializeField] private Dropdown m_WorkDropdown;
    [SerializeField] private Image m_ProfileImage;

    [SerializeField] private Text m_Username;
    [SerializeField] private Text m_EmailText;

    [SerializeField] private UIBirtdatePickerButton m_BirthdatePicker;
    [SerializeField] private Text m_GetPremiumText;
    
    /// <summary>
    /// The default DateTime value means no date was picked, and the save handler uses that to leave
    /// the birthdate out.
    /// </summary>
    private System.DateTime m_PlayerBirtdate = new System.DateTime();

    #region Unity Methods 
    
    private void OnEnable()
    {
        UIProfilKaydetButton.OnItemClicked += UIProfilKaydetButton_OnItemClicked;
        UIProfileCloseButton.OnItemClicked += UIProfileCloseButton_OnItemClicked;
        UIBirtdatePickerButton.OnDateEntered += UIBirtdatePickerButton_OnDateEntered;
    }

    private void OnDisable()
    {
        UIProfilKaydetButton.OnItemClicked -= UIProfilKaydetButton_OnItemClicked;
        UIProfileCloseButton.OnItemClicked -= UIProfileCloseButton_OnItemClicked;
        UIBirtdatePickerButton.OnDateEntered -= UIBirtdatePickerButton_OnDateEntered;
    }

    #endregion

    #region Public Methods 

    /// <summary>
    /// Texts, photo, picker and dropdowns are reloaded from the cached player on every full-alpha
    /// showing, so unsaved dropdown changes are replaced when the page reopens.
    /// </summary>
    public void ChangeAlpha(float f)
    {
        m_CanvasGroup.alpha = f;

        if (f >= 1)
        {
            SetInfo();
            m_CanvasGroup.blocksRaycasts = true;
            m_CanvasGroup.interactable = true;
        }
        else
        {
            m_CanvasGroup.blocksRaycasts = false;
            m_CanvasGroup.interactable = false;
        }
    }

    #endregion

    #region Button Callbacks 
    
    private void UIProfilKaydetButton_OnItemClicked()
    {
        Debug.LogWarningFormat("Saving Data Gender: {0}, m_Education: {1} , Work : {2} , m_PlayerBirtdate: :{3} ", m_GenderDropdown.value, m_EducationDropdown.value, m_WorkDropdown.value, m_PlayerBirtdate.ToString());

        Dictionary<string,object> profileInfos = new Dictionary<string,object>();
        
        // Dropdown index 0 counts as no choice. Only non-zero fields are added to the update and
        // copied to the cached player.
        if(m_GenderDropdown.value != 0)
        {
            profileInfos.Add("Gender",m_GenderDropdown.value);
            FirebaseController.Instance.Current_Player.Gender = m_GenderDropdown.value;
        }
        
        if(m_EducationDropdown.value != 0)
        {
            profileInfos.Add("Education",m_EducationDropdown.value);
            FirebaseController.Instance.Current_Player.Education = m_EducationDropdown.value;
        }
        
        if(m_WorkDropdown.value != 0)
        {
            profileInfos.Add("Work",m_WorkDropdown.value);
            FirebaseController.Instance.Current_Player.Work = m_WorkDropdown.value;
        }

        // The date is written as year/month/day without zero padding, so 7 March 1990 becomes
        // "1990/3/7". SetInfo splits the string back in that same order.
        if (m_PlayerBirtdate != new System.DateTime())  
        {
            var birthDate = string.Format("{0}/{1}/{2}",m_PlayerBirtdate.Year,m_PlayerBirtdate.Month,m_PlayerBirtdate.Day);
            
            profileInfos.Add("BirthDateString",birthDate);
            FirebaseController.Instance.Current_Player.BirthDateString = birthDate;
        }

        // The update is sent even when nothing was set and the dictionary is empty.
        FirebaseController.Instance.UpdateUserProfileInfo(profileInfos);
    }

    private void UIProfileCloseButton_OnItemClicked()
    {
        // Close only hides the page, and nothing picked or chosen is saved.
        ChangeAlpha(0);
    }

    private void UIBirtdatePickerButton_OnDateEntered(System.DateTime date)
    {
        m_PlayerBirtdate = date;
    }

    #endregion

    private void SetInfo()
    {
        // The label switches translation term by premium status, and it keeps its old text if that
        // term's translation is empty.
        if(FirebaseController.Instance.IsPremiumUser)
        {
            if(!string.IsNullOrEmpty(I2.Loc.LocalizationManager.GetTranslation("UI_Upgrade")))
                m_GetPremiumText.text = I2.Loc.LocalizationManager.GetTranslation("UI_Upgrade").ToUpper();
        }
        else
        {
            if(!string.IsNullOrEmpty(I2.Loc.LocalizationManager.GetTranslation("UI_GetPremium")))
                m_GetPremiumText.text = I2.Loc.LocalizationManager.GetTranslation("UI_GetPremium").ToUpper();
        }
        
        // The image is disabled when no Facebook photo is loaded.
        if(FirebaseController.Instance.FacebookPlayerPhotoSprite != null)
        {
            m_ProfileImage.enabled = true;
            m_ProfileImage.sprite = FirebaseController.Instance.FacebookPlayerPhotoSprite;
        }
        else
        {
            m_ProfileImage.enabled = false;
        }

        // A missing email or display name shows "-".
        if(string.IsNullOrEmpty(FirebaseController.Instance.ActiveAuthUser.Email))
        {
            m_EmailText.text = "-";
        }
        else
        {
            m_EmailText.text = FirebaseController.Instance.ActiveAuthUser.Email;
        }

        if(string.IsNullOrEmpty(FirebaseController.Instance.ActiveAuthUser.DisplayName))
        {
            m_Username.text = "-";
        }
        else
        {
            m_Username.text = FirebaseController.Instance.ActiveAuthUser.DisplayName;
        }


        //Birthday Date 
        if(!string.IsNullOrEmpty(FirebaseController.Instance.Current_Player.BirthDateString))
        {
            // Expects the year/month/day string the save handler writes. When no string is stored,
            // the picker shows its default text instead.
            var splittedDateInfo = FirebaseController.Instance.Current_Player.BirthDateString.Split('/');
            System.DateTime tmpDate = new System.DateTime(int.Parse(splittedDateInfo[0]),int.Parse(splittedDateInfo[1]),int.Parse(splittedDateInfo[2]));
            m_BirthdatePicker.SetDate(tmpDate);
        }
        else
        {
            m_BirthdatePicker.SetDateTextAsDefault();
        }

        // The dropdowns are set last from the cached player, so a field that was never saved shows
        // index 0.
        m_WorkDropdown.value = FirebaseController.Instance.Current_Player.Work;
        m_EducationDropdown.value = FirebaseController.Instance.Current_Player.Education;
        m_GenderDropdown.value = FirebaseController.Instance.Current_Player.Gender;
    }
}
