// Stand-in for Firebase Authentication (Firebase.Auth): a local sign-in service. Accounts live in the local
// database file (see FirebaseDatabase.cs) under the hidden top node "__auth", keyed by user id ("user000001", ...):
//   { "provider": "password", "email": ..., "salt": <the user id>, "hash": base64 PBKDF2-SHA256(password, salt, 10000), "displayName": ... }
//   { "provider": "facebook.com", "facebookId": ..., "displayName": ..., "photoUrl": "https://graph.facebook.com/<id>/picture" }
// Email sign-up refuses an empty email/password and a taken email; sign-in refuses an unknown email or a wrong password;
// a Facebook token (the Facebook stand-in's "...-<facebook user id>") signs in, or first creates, that Facebook user
// and, as the game's server does, its users/<uid> record (user_id, username and the facebook_* fields).
// A password reset checks the email and sends nothing. Errors are FirebaseException with ErrorCode = (int)AuthError.
// Answers arrive on the next frame (Firebase.Later). As the real service does, the signed-in user is kept across starts
// (its id under the hidden top node "__session") until SignOut; an account that is gone from the store signs nobody in.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Firebase.Database;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Auth
{
    public enum AuthError
    {
        InvalidCustomToken = 1, CustomTokenMismatch, UserDisabled, AccountExistsWithDifferentCredentials,
        EmailAlreadyInUse, InvalidEmail, WrongPassword, UserNotFound, InvalidUserToken, UserTokenExpired, UserMismatch,
        WeakPassword, MissingEmail, MissingPassword,
    }

    public class Credential
    {
        internal string m_Email, m_Password, m_FacebookToken;
    }

    public static class EmailAuthProvider
    {
        public static Credential GetCredential(string email, string password) => new Credential { m_Email = email, m_Password = password };
    }

    public static class FacebookAuthProvider
    {
        public static Credential GetCredential(string accessToken) => new Credential { m_FacebookToken = accessToken ?? "" };
    }

    public class UserProfile
    {
        public string DisplayName { get; set; }
    }

    public interface IUserInfo
    {
        string ProviderId { get; }
        string UserId { get; }
        string DisplayName { get; }
        Uri PhotoUrl { get; }
    }

    class ProviderInfo : IUserInfo
    {
        public string ProviderId { get; set; }
        public string UserId { get; set; }
        public string DisplayName { get; set; }
        public Uri PhotoUrl { get; set; }
    }

    public class FirebaseUser
    {
        internal FirebaseUser(string uid) { UserId = uid; }

        string Field(string name) => (string)LocalStore.Get("__auth/" + UserId + "/" + name);

        public string UserId { get; }
        public string DisplayName => Field("displayName") ?? "";
        public string Email => Field("email") ?? "";
        public Uri PhotoUrl => Field("photoUrl") is string url ? new Uri(url) : null;

        public IEnumerable<IUserInfo> ProviderData => new IUserInfo[]
        {
            new ProviderInfo { ProviderId = Field("provider"), UserId = Field("facebookId") ?? UserId, DisplayName = DisplayName, PhotoUrl = PhotoUrl },
        };

        public Task UpdateUserProfileAsync(UserProfile profile) => Later.Do(() =>
        {
            if (profile.DisplayName != null) LocalStore.Put("__auth/" + UserId + "/displayName", profile.DisplayName);
            LocalStore.Commit();
        });
    }

    public sealed class FirebaseAuth : IDisposable
    {
        public static FirebaseAuth DefaultInstance { get; } = new FirebaseAuth();
        public FirebaseUser CurrentUser
        {
            get => (string)LocalStore.Get("__session") is string uid && LocalStore.Get("__auth/" + uid) != null ? new FirebaseUser(uid) : null;
            private set { LocalStore.Put("__session", value == null ? null : new JValue(value.UserId)); LocalStore.Commit(); }
        }

        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password) => Later.Answer(() =>
        {
            if (string.IsNullOrEmpty(email)) throw Error(AuthError.MissingEmail);
            if (string.IsNullOrEmpty(password)) throw Error(AuthError.MissingPassword);
            if (FindAccount("email", email) != null) throw Error(AuthError.EmailAlreadyInUse);
            string uid = NewUserId();
            LocalStore.Put("__auth/" + uid, new JObject { ["provider"] = "password", ["email"] = email, ["salt"] = uid, ["hash"] = Hash(password, uid) });
            LocalStore.Commit();
            return CurrentUser = new FirebaseUser(uid);
        });

        public Task<FirebaseUser> SignInWithCredentialAsync(Credential credential) => Later.Answer(() =>
            CurrentUser = new FirebaseUser(credential.m_FacebookToken != null ? FacebookAccount(credential.m_FacebookToken) : EmailAccount(credential)));

        public Task SendPasswordResetEmailAsync(string email) => Later.Do(() =>
        {
            if (string.IsNullOrEmpty(email)) throw Error(AuthError.MissingEmail);
            if (FindAccount("email", email) == null) throw Error(AuthError.UserNotFound);
        });

        public void SignOut() { CurrentUser = null; }
        public void Dispose() { }

        static string EmailAccount(Credential credential)
        {
            JProperty account = FindAccount("email", credential.m_Email ?? "") ?? throw Error(AuthError.UserNotFound);
            if ((string)account.Value["hash"] != Hash(credential.m_Password ?? "", (string)account.Value["salt"])) throw Error(AuthError.WrongPassword);
            return account.Name;
        }

        static string FacebookAccount(string token)
        {
            string facebookId = token.Substring(token.LastIndexOf('-') + 1);
            if (FindAccount("facebookId", facebookId) is JProperty known) return known.Name;
            string uid = NewUserId();
            string name = facebookId == Facebook.Unity.FB.TestUserId ? Facebook.Unity.FB.TestUserName : facebookId;
            string photoUrl = "https://graph.facebook.com/" + facebookId + "/picture";
            LocalStore.Put("__auth/" + uid, new JObject
            {
                ["provider"] = "facebook.com", ["facebookId"] = facebookId, ["displayName"] = name, ["photoUrl"] = photoUrl,
            });
            // The game's server keeps the player's record from the Facebook profile (the client writes none on this path).
            LocalStore.Put("users/" + uid, new JObject
            {
                ["user_id"] = uid, ["username"] = name, ["facebook_id"] = facebookId, ["facebook_name"] = name, ["facebook_photo_string"] = photoUrl,
            });
            LocalStore.Commit();
            return uid;
        }

        static IEnumerable<JProperty> Accounts => (LocalStore.Get("__auth") as JObject)?.Properties() ?? Enumerable.Empty<JProperty>();

        static JProperty FindAccount(string field, string value) =>
            Accounts.FirstOrDefault(p => string.Equals((string)p.Value[field], value, StringComparison.OrdinalIgnoreCase));

        static string NewUserId() => "user" + (Accounts.Count() + 1).ToString("D6");

        static string Hash(string password, string salt) => Convert.ToBase64String(
            Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), Encoding.UTF8.GetBytes(salt), 10000, HashAlgorithmName.SHA256, 32));

        static FirebaseException Error(AuthError code) => new FirebaseException((int)code, "Auth error: " + code);
    }
}
