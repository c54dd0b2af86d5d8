using UnityEngine;

public class FacebookFriendsPhotoController : GenericSingletonClass<FacebookFriendsPhotoController>
{ 
    // Start is called before the first frame update
    void Start()
    {
         
 
    }
  

    public void ControlFacebookFriendsPhotos()
    {

        if (GenericSingletonClass<FirebaseController>.Instance.IsFacebookLogin)
        {
            if (GenericSingletonClass<FacebookController>.Instance.Facebook_FriendsUser.Count > 0)
            {
                foreach (User item in GenericSingletonClass<FacebookController>.Instance.Facebook_FriendsUser)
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
