/*
 * For a user logged in with Facebook, starts a photo download for each friend whose photo sprite
 * is not yet set. Each User stores its sprite itself when its download finishes.
 */
using UnityEngine;

public class FacebookFriendsPhotoController : GenericSingletonClass<FacebookFriendsPhotoController>
{ 
    // Start is called before the first frame update
    void Start()
    {
         
 
    }
  

    public void ControlFacebookFriendsPhotos()
    {

        if (FirebaseController.Instance.IsFacebookLogin)
        {
            if (FacebookController.Instance.Facebook_FriendsUser.Count > 0)
            {
                foreach (User item in FacebookController.Instance.Facebook_FriendsUser)
                {  
                    if (item.GetFacebokPhoto() == null)
                    {
                        item.DownloadFacebookPhoto();
                    }
                }
            }
        }

      
    }

}
