// The two scenes as their scene files would hold them: "SplashScene" (the persistent singletons, the loading
// percentage, auto-login) and "LoginScene" (login pages, main menu, game area, popups). Unset references are left to
// B.Finish's filler; what a job reads for real (pages, prefabs, input fields, data, item kinds) is set here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Build(string scene)
    {
        if (scene == "SplashScene") Splash();
        else if (scene == "LoginScene") Login();
        else throw new ArgumentException("no scene " + scene);
        B.Finish();
    }

    static void Camera()
    {
        var cam = B.Add<UnityEngine.Camera>(B.Root("Main Camera"));
        cam.orthographicSize = 10;
        cam.transform.position = new Vector3(0, 0, -10);
    }

    static void Splash()
    {
        Camera();
        foreach (Type t in new[] { typeof(FirebaseController), typeof(FirebaseRemoteConfigController), typeof(AdmobController), typeof(IAPController),
                     typeof(FacebookController), typeof(FacebookFriendsPhotoController), typeof(ButtonAnimatorUtil), typeof(ConnectionController),
                     typeof(DeviceIdController), typeof(ImageDownloader), typeof(FirebaseCloudMessageController), typeof(FirebaseDatabaseStaticValuesController),
                     typeof(AutoLoginController) })
            B.Add(B.Root(t.Name), t);
        // An editor tool left in the scene, switched off: its Start would start Firebase a second time.
        B.Add<FirebaseDatabaseAddingController>(B.Root("FirebaseDatabaseAddingController")).enabled = false;
        B.Set(B.Add<GameItemsController>(B.Root("GameItemsController")), ("GameItems", GameItems()), ("FreeGames", new GameItem[0]));
        B.Set(B.Add<GameCategoriesController>(B.Root("GameCategoriesController")), "GameCategoryItems",
            Categories.Select(c => new GameCategoryItem { name = c.ToString(), ItemGameCategory = c }));
        var rate = B.Page<UIAndroidRateAskingPopupController>(null, false, "UIAndroidRateAskingPopup");
        B.Call(rate, "Rate", rate, "AcceptRequest");
        B.Call(rate, "Later", rate, "DeclineRequest");

        var canvas = B.Add<Canvas>(B.Root("SplashCanvas"));
        B.Obj<Image>(canvas, "Logo").sprite = B.Spr("splash_logo");
        B.Obj<FirebaseLoadingPercentageListener>(canvas, "LoadingPercentage");
        Popup(canvas, true);
    }

    // The notification popup; the splash scene's one has no login, menu or game area to go to.
    static void Popup(Component parent, bool splash)
    {
        var p = B.Page<UINotificationTextPopupController>(parent, false, "NotificationPopup");
        B.Set(p, "m_ErrorImageSprites", Enum.GetNames(typeof(NotificationTypes)).Select(n => B.Spr("notification_" + n)));
        B.Call(p, "OK", p, "AcceptButton");
        if (splash) B.Set(p, ("m_LoginSceneController", null), ("m_MainMenuController", null), ("m_GameAreaController", null));
    }

    // The GameItem assets: category, order in it and base score as the levels' seed has them.
    static GameItem[] GameItems()
    {
        string[] cats = { "CARD MEMORY_CARD EGG DOUBLEMEMORY CORRECT_ONE MEMORY_GRID", "MATH BIGGER MULTIPLE FIREFLY",
                          "BALANCE PATH ORDER CUBES BEE", "THREE DIFFERENTONE COLORMATCH FISHING PUZZLE" };
        string tens = " MATH BIGGER MULTIPLE DIFFERENTONE COLORMATCH CORRECT_ONE ";
        return cats.SelectMany((list, c) => list.Split(' ').Select((code, i) =>
        {
            var g = new GameItem { name = code, GameCode = Enum.Parse<GameType>(code), Category = (GameCategories)c, CategoryOrder = i + 1,
                                   GameBaseScore = tens.Contains(" " + code + " ") ? 10 : 20 };
            string key = "Game_" + char.ToUpper(code[0]) + code.Substring(1).ToLower();
            B.Set(g, ("NameLocalizationKey", key), ("TutorialLocalizationKey", key + "_Tutorial"));
            return g;
        })).ToArray();
    }

    static void Login()
    {
        Camera();
        B.Add<UIButtonAudio>(B.Root("UIButtonAudio"));
        var canvas = B.Add<Canvas>(B.Root("Canvas"));
        LoginPages(canvas);
        MainMenu(canvas);
        GameArea(canvas);
        var premium = B.Obj<UIPremiumPurchaseCanvasController>(canvas, "PremiumPurchase");
        var purchase = B.Page<UIPurchasePageController>(premium, false, "PurchasePage");
        PurchaseButtons(purchase, null);
        B.Btn<UIPurchasePageCloseButton>(purchase);
        B.Btn<UIIAPRestoreButton>(purchase);
        B.Page<UILoadingInfoInputBlockerController>(canvas, false, "LoadingBlocker");
        Popup(canvas, false);
    }

    static void LoginPages(Component canvas)
    {
        var login = B.Obj<LoginSceneUIController>(canvas, "LoginScene");
        var entry = B.Page<UIEntryPageController>(login, false, "EntryPage");
        B.Set(entry, "m_BrainAnimationController", Brain<UIBrainAnimationController>(entry));
        B.Btn<UIGetStartedButton>(entry);
        var page = B.Page<UILoginPageController>(login, false, "LoginPage");
        var skillSprites = new[] { "Memory", "Arithmetic", "Visual", "Logic" }.Select(n => B.Spr("skill_" + n)).ToArray();
        B.Set(page, "m_SkillItems", Enumerable.Range(0, 4).Select(i =>
        {
            var skill = B.Obj<UILoginPageSkillItem>(page, "Skill" + i);
            B.Set(skill, ("m_ItemType", i), ("m_SkillItemSprites", skillSprites));
            return skill;
        }).ToList());
        B.Btn<UISignUpWithEmailButton>(page);
        B.Btn<UIAlreadyMemberButton>(page);
        B.Btn<UIFacebookLoginButton>(page);
        var signUp = B.Page<UISignUpController>(login, false, "SignUpPopup");
        B.Set(B.Btn<UISignUpButton>(signUp), ("m_Name", B.Input(signUp, "Name")), ("m_Email", B.Input(signUp, "Email")), ("m_PasswordInput", B.Input(signUp, "Password")));
        B.Btn<UISignUpPopupCloseButton>(signUp);
        var member = B.Page<UIAlreadyMemberController>(login, false, "AlreadyMemberPopup");
        B.Set(B.Btn<UILoginButton>(member), ("m_Email", B.Input(member, "Email")), ("m_PasswordInput", B.Input(member, "Password")));
        B.Btn<UIForgetPasswordButton>(member);
        B.Btn<UIAlreadyMemberPopupCloseButton>(member);
        var forgot = B.Page<UIForgetPasswordController>(login, false, "ForgetPasswordPage");
        B.Set(B.Btn<UIForgetPasswordSendButton>(forgot), "m_Email", B.Input(forgot, "Email"));
        B.Btn<UIForgetPasswordCloseButton>(forgot);
        var welcome = B.Page<UIWelcomePageController>(login, false, "WelcomePage");
        B.Btn<UIWelcomeStartTestButton>(welcome);
        B.Btn<UIWelcomeSkipTestButton>(welcome);
    }

    // The brain picture: one part per category (Memory, Arithmetic, Logic, Visual, as the controllers index them).
    static T Brain<T>(Component parent) where T : Component
    {
        var brain = B.Obj<T>(parent, "Brain");
        B.Set(brain, "m_BrainPartItems", new[] { "Memory", "Arithmetic", "Logic", "Visual" }.Select(c =>
        {
            var part = B.Obj<UIBrainPartItem>(brain, c + "Part");
            B.Set(part, ("m_ItemText", B.Label(part, "Name", c)), ("m_ItemAmounText", B.Label(part, "Amount", "")));
            return part;
        }).ToList());
        return brain;
    }

    // An object that is both a button and the item it stands for (tab, workout, purchase kind...), with its label.
    static GameObject Item<TButton, TItem>(Component parent, string name, string label, object kind, string buttonField, string itemField)
        where TButton : Component where TItem : Component
    {
        var b = B.Btn<TButton>(parent, name);
        B.Set(b, buttonField, kind);
        var item = B.Add<TItem>(b.gameObject);
        B.Set(item, itemField, kind);
        if (label != null) B.Set(item, "m_ItemText", B.Label(b, "Label", label));
        return b.gameObject;
    }

    // The four purchase kinds; after a game they only pick the kind (with its colours), continue buys it.
    static void PurchaseButtons(Component page, UIPurchasePageAfterGameController after)
    {
        string[] modifiers = { "m_6MonthColorModifier", "m_3MonthColorModifier", "m_MonthlyColorModifier", "m_RemoveAdsColorModifier" };
        PurchaseTypes[] kinds = { PurchaseTypes.SixMonth, PurchaseTypes.ThreeMonth, PurchaseTypes.Month, PurchaseTypes.RemoveAds };
        for (int i = 0; i < kinds.Length; i++)
        {
            var b = B.Btn<UIPurchasePremiumButton>(page, kinds[i] + "Button");
            B.Set(b, "m_ItemType", kinds[i]);
            B.Add<Image>(b.gameObject);
            if (after == null) continue;
            B.Set(b, "isCallingDirectlyPurchase", false);
            B.Set(after, modifiers[i], B.Add<UIPurchaseButtonColorModifier>(b.gameObject));
        }
    }
}
