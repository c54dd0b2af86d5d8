/*
 * Serializable user profile holding identity, a linked Facebook account, demographic integer
 * codes, settings and score adjustment data. ToDictionary exports only the identity fields, the
 * Facebook fields and the two settings flags. The Facebook photo sprite is a private field Unity
 * does not serialize. It is filled either by SetFacebookPhoto or later by the callback of
 * DownloadFacebookPhoto.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class User
{
    public string username = string.Empty;


    public string user_id = string.Empty;

    public PremiumInfo premiumInfo = new PremiumInfo();

    public string facebook_id = string.Empty;


    public string facebook_name = string.Empty;

    public string facebook_photo_string = string.Empty;
    Sprite facebook_photo;



    public int Gender;

    public int Education;

    public int Work;

    public string BirthDateString;



    public bool isNotificationsEnabled = true;
    public bool isGameSoundsEnabled = true;
    public bool HasInitialTutorialCompleted;

    public bool HasRemoveAdsBought;

    public User()
    {
        facebook_name = string.Empty;
    }

    public Dictionary<string, object> ToDictionary()
    {
        return new Dictionary<string, object>()
        {
            {"username", username},
            {"user_id",user_id},
            {"facebook_id" , facebook_id},

            {"facebook_name", facebook_name},
            {"facebook_photo_string", facebook_photo_string},

            {"isNotificationsEnabled" , isNotificationsEnabled},
            {"isGameSoundsEnabled" , isGameSoundsEnabled}
        };
    }

    public void SetFacebookPhoto(Texture2D tex)
    {
        // Uses the whole texture with a centered pivot and 100 pixels per unit; tex must not be
        // null.
        facebook_photo = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f), 100.0f);
    }

    public Sprite GetFacebokPhoto()
    {
        if (facebook_photo != null) return facebook_photo;
        return null;
    }

    /// <summary>
    /// Does nothing without a facebook_id. The sprite arrives later through OnImageLoaded, so
    /// GetFacebokPhoto stays null until then, and a second call before it arrives starts another
    /// download.
    /// </summary>
    public void DownloadFacebookPhoto()
    {
        if (!string.IsNullOrEmpty(facebook_id))
        {
            var url = "http://graph.facebook.com/" + facebook_id + "/picture?width=512&height=512&type=square&redirect=true";
            ImageDownloader.Instance.DownloadImageFromLink(url, OnImageLoaded);
        }
    }

    /// <summary>
    /// The integer Gender code is cast directly to Genders.
    /// </summary>
    public Genders PlayerGender => ((Genders)Gender);

    public int WeeklyCompetitionBestScore;

    public AdjustmentScoreList AdjustmentScoreList = new AdjustmentScoreList();


    public AdjustmentScoreController m_AdjustmentScoreController = new AdjustmentScoreController();


    private void OnImageLoaded(Sprite s)
    {
        facebook_photo = s;
    }
}
