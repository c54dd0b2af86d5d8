// The two scenes as their scene files would hold them: "SplashScene" (the persistent singletons, the loading
// percentage, auto-login) and "LoginScene" (login pages, main menu, game area, popups). Unset references are left to
// Builder.Finish's filler; what a job reads for real (pages, prefabs, input fields, data, item kinds) is set here.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Host.Start hands this method to Engine.SceneLoader, so every scene load comes here. An
    /// unknown name throws before Finish runs. Builder.Root makes each root inactive, so no
    /// component wakes while the scene is being built.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "SplashScene") Splash();
        else if (scene == "LoginScene") Login();
        else throw new ArgumentException("no scene " + scene);
        // Finish must come last. It fills the fields left unset, switches on the roots marked
        // active, and clears Builder's static lists for the next scene.
        Builder.Finish();
    }

    static void Camera()
    {
        var cam = Builder.Add<UnityEngine.Camera>(Builder.Root("Main Camera"));
        // With the camera at z -10, objects built at z 0 lie in front of it.
        cam.orthographicSize = 10;
        cam.transform.position = new Vector3(0, 0, -10);
    }

    static void Splash()
    {
        Camera();
        // Each singleton gets its own root named after its type, so Host's Find can reach it by
        // name. Builder.Add(go, Type) also adds any RequireComponent types first.
        foreach (Type t in new[] { typeof(FirebaseController), typeof(FirebaseRemoteConfigController), typeof(AdmobController), typeof(IAPController),
                     typeof(FacebookController), typeof(FacebookFriendsPhotoController), typeof(ButtonAnimatorUtil), typeof(ConnectionController),
                     typeof(DeviceIdController), typeof(ImageDownloader), typeof(FirebaseCloudMessageController), typeof(FirebaseDatabaseStaticValuesController),
                     typeof(AutoLoginController) })
            Builder.Add(Builder.Root(t.Name), t);
        // An editor tool left in the scene, switched off: its Start would start Firebase a second time.
        Builder.Add<FirebaseDatabaseAddingController>(Builder.Root("FirebaseDatabaseAddingController")).enabled = false;
        // FreeGames is set to an empty array on purpose. Set records the field as wired, so Fill
        // skips it instead of giving the empty array six blank items.
        Builder.Set(Builder.Add<GameItemsController>(Builder.Root("GameItemsController")), ("GameItems", GameItems()), ("FreeGames", new GameItem[0]));
        // Convert turns this IEnumerable into the field's own list or array type. Each item's name
        // is the enum value's text.
        Builder.Set(Builder.Add<GameCategoriesController>(Builder.Root("GameCategoriesController")), "GameCategoryItems",
            Categories.Select(c => new GameCategoryItem { name = c.ToString(), ItemGameCategory = c }));
        // A null parent makes the page a root of its own. The page starts hidden: alpha 0, not
        // interactable and not blocking raycasts.
        var rate = Builder.Page<UIAndroidRateAskingPopupController>(null, false, "UIAndroidRateAskingPopup");
        // OnClickCall finds the method by name through reflection when the button wakes, so the
        // method name must match a public method of the target.
        Builder.Call(rate, "Rate", rate, "AcceptRequest");
        Builder.Call(rate, "Later", rate, "DeclineRequest");

        var canvas = Builder.Add<Canvas>(Builder.Root("SplashCanvas"));
        Builder.Child<Image>(canvas, "Logo").sprite = Builder.Sprite("splash_logo");
        Builder.Child<FirebaseLoadingPercentageListener>(canvas, "LoadingPercentage");
        // Called with true, so the popup gets no login, menu or game-area references.
        Popup(canvas, true);
    }

    // The notification popup; the splash scene's one has no login, menu or game area to go to.
    static void Popup(Component parent, bool splash)
    {
        var p = Builder.Page<UINotificationTextPopupController>(parent, false, "NotificationPopup");
        // Enum.GetNames lists names in the enum's value order, so the sprite at an index matches
        // the notification type with that value.
        Builder.Set(p, "m_ErrorImageSprites", Enum.GetNames(typeof(NotificationTypes)).Select(n => Builder.Sprite("notification_" + n)));
        Builder.Call(p, "OK", p, "AcceptButton");
        // Setting these to null marks them wired. Without it, Fill would create blank child
        // objects for them or pick up such controllers from any other loaded roots.
        if (splash) Builder.Set(p, ("m_LoginSceneController", null), ("m_MainMenuController", null), ("m_GameAreaController", null));
    }

    // The GameItem assets: category, order in it and base score as the levels' seed has them.
    static GameItem[] GameItems()
    {
        // The index of a string becomes the category: 0 to 3 cast to GameCategories. A code's
        // place in its string gives CategoryOrder. For example, BIGGER is second in string 1, so
        // it gets category 1 and order 2.
        string[] cats = { "CARD MEMORY_CARD EGG DOUBLEMEMORY CORRECT_ONE MEMORY_GRID", "MATH BIGGER MULTIPLE FIREFLY",
                          "BALANCE PATH ORDER CUBES BEE", "THREE DIFFERENTONE COLORMATCH FISHING PUZZLE" };
        // The leading and trailing spaces make the Contains check match whole codes only. BIGGER
        // scores 10; EGG, which is not listed, scores 20.
        string tens = " MATH BIGGER MULTIPLE DIFFERENTONE COLORMATCH CORRECT_ONE ";
        return cats.SelectMany((list, c) => list.Split(' ').Select((code, i) =>
        {
            // Enum.Parse throws if a code is not a GameType name.
            var g = new GameItem { name = code, GameCode = Enum.Parse<GameType>(code), Category = (GameCategories)c, CategoryOrder = i + 1,
                                   GameBaseScore = tens.Contains(" " + code + " ") ? 10 : 20 };
            // MEMORY_CARD gives the key Game_Memory_card, and its tutorial key is
            // Game_Memory_card_Tutorial.
            string key = "Game_" + char.ToUpper(code[0]) + code.Substring(1).ToLower();
            Builder.Set(g, ("NameLocalizationKey", key), ("TutorialLocalizationKey", key + "_Tutorial"));
            return g;
        })).ToArray();
    }

    static void Login()
    {
        Camera();
        Builder.Add<UIButtonAudio>(Builder.Root("UIButtonAudio"));
        var canvas = Builder.Add<Canvas>(Builder.Root("Canvas"));
        LoginPages(canvas);
        MainMenu(canvas);
        GameArea(canvas);
        var premium = Builder.Child<UIPremiumPurchaseCanvasController>(canvas, "PremiumPurchase");
        var purchase = Builder.Page<UIPurchasePageController>(premium, false, "PurchasePage");
        PurchaseButtons(purchase, null);
        Builder.Button<UIPurchasePageCloseButton>(purchase);
        Builder.Button<UIIAPRestoreButton>(purchase);
        Builder.Page<UILoadingInfoInputBlockerController>(canvas, false, "LoadingBlocker");
        // Called with false, so the popup's controller fields are left to Fill, which finds this
        // scene's controllers of those types.
        Popup(canvas, false);
    }

    static void LoginPages(Component canvas)
    {
        // Host.RunUntilFirstPage stops waiting once an active object of this type exists, which
        // happens only after Finish wakes the canvas.
        var login = Builder.Child<LoginSceneUIController>(canvas, "LoginScene");
        var entry = Builder.Page<UIEntryPageController>(login, false, "EntryPage");
        Builder.Set(entry, "m_BrainAnimationController", Brain<UIBrainAnimationController>(entry));
        Builder.Button<UIGetStartedButton>(entry);
        var page = Builder.Page<UILoginPageController>(login, false, "LoginPage");
        var skillSprites = new[] { "Memory", "Arithmetic", "Visual", "Logic" }.Select(n => Builder.Sprite("skill_" + n)).ToArray();
        // Each skill's int m_ItemType is converted to the field's enum by Convert. All four skills
        // share one sprite array.
        Builder.Set(page, "m_SkillItems", Enumerable.Range(0, 4).Select(i =>
        {
            var skill = Builder.Child<UILoginPageSkillItem>(page, "Skill" + i);
            Builder.Set(skill, ("m_ItemType", i), ("m_SkillItemSprites", skillSprites));
            return skill;
        }).ToList());
        Builder.Button<UISignUpWithEmailButton>(page);
        Builder.Button<UIAlreadyMemberButton>(page);
        Builder.Button<UIFacebookLoginButton>(page);
        var signUp = Builder.Page<UISignUpController>(login, false, "SignUpPopup");
        // Several pages have inputs named Email or Password. Host's "type" command takes the first
        // shown one, so only the page whose CanvasGroup is visible answers.
        Builder.Set(Builder.Button<UISignUpButton>(signUp), ("m_Name", Builder.Input(signUp, "Name")), ("m_Email", Builder.Input(signUp, "Email")), ("m_PasswordInput", Builder.Input(signUp, "Password")));
        Builder.Button<UISignUpPopupCloseButton>(signUp);
        var member = Builder.Page<UIAlreadyMemberController>(login, false, "AlreadyMemberPopup");
        Builder.Set(Builder.Button<UILoginButton>(member), ("m_Email", Builder.Input(member, "Email")), ("m_PasswordInput", Builder.Input(member, "Password")));
        Builder.Button<UIForgetPasswordButton>(member);
        Builder.Button<UIAlreadyMemberPopupCloseButton>(member);
        var forgot = Builder.Page<UIForgetPasswordController>(login, false, "ForgetPasswordPage");
        Builder.Set(Builder.Button<UIForgetPasswordSendButton>(forgot), "m_Email", Builder.Input(forgot, "Email"));
        Builder.Button<UIForgetPasswordCloseButton>(forgot);
        var welcome = Builder.Page<UIWelcomePageController>(login, false, "WelcomePage");
        Builder.Button<UIWelcomeStartTestButton>(welcome);
        Builder.Button<UIWelcomeSkipTestButton>(welcome);
    }

    // The brain picture: one part per category (Memory, Arithmetic, Logic, Visual, as the controllers index them).
    static T Brain<T>(Component parent) where T : Component
    {
        var brain = Builder.Child<T>(parent, "Brain");
        // Each part has a Name label with the category and an empty Amount label.
        Builder.Set(brain, "m_BrainPartItems", new[] { "Memory", "Arithmetic", "Logic", "Visual" }.Select(c =>
        {
            var part = Builder.Child<UIBrainPartItem>(brain, c + "Part");
            Builder.Set(part, ("m_ItemText", Builder.Label(part, "Name", c)), ("m_ItemAmounText", Builder.Label(part, "Amount", "")));
            return part;
        }).ToList());
        return brain;
    }

    // An object that is both a button and the item it stands for (tab, workout, purchase kind...), with its label.
    static GameObject Item<TButton, TItem>(Component parent, string name, string label, object kind, string buttonField, string itemField)
        where TButton : Component where TItem : Component
    {
        var b = Builder.Button<TButton>(parent, name);
        // The same kind value is written to the button and to the item. Set throws
        // ArgumentException if either field name is not found.
        Builder.Set(b, buttonField, kind);
        var item = Builder.Add<TItem>(b.gameObject);
        Builder.Set(item, itemField, kind);
        // A null label leaves m_ItemText for Fill.
        if (label != null) Builder.Set(item, "m_ItemText", Builder.Label(b, "Label", label));
        return b.gameObject;
    }

    // The four purchase kinds; after a game they only pick the kind (with its colours), continue buys it.
    static void PurchaseButtons(Component page, UIPurchasePageAfterGameController after)
    {
        // These names run parallel to kinds: index i pairs a colour modifier with its purchase
        // kind.
        string[] modifiers = { "m_6MonthColorModifier", "m_3MonthColorModifier", "m_MonthlyColorModifier", "m_RemoveAdsColorModifier" };
        PurchaseTypes[] kinds = { PurchaseTypes.SixMonth, PurchaseTypes.ThreeMonth, PurchaseTypes.Month, PurchaseTypes.RemoveAds };
        for (int i = 0; i < kinds.Length; i++)
        {
            // The names come from the enum text, for example SixMonthButton.
            var b = Builder.Button<UIPurchasePremiumButton>(page, kinds[i] + "Button");
            Builder.Set(b, "m_ItemType", kinds[i]);
            Builder.Add<Image>(b.gameObject);
            // On the plain purchase page (after is null) a button keeps its own setting for
            // isCallingDirectlyPurchase, and no colour modifier is added.
            if (after == null) continue;
            // After a game, pressing a kind only picks it. The page's continue button does the
            // buying.
            Builder.Set(b, "isCallingDirectlyPurchase", false);
            Builder.Set(after, modifiers[i], Builder.Add<UIPurchaseButtonColorModifier>(b.gameObject));
        }
    }
}
