using UnityEngine;

public static partial class Scenes
{
    /// <summary>The menu's popups and what they show (stage info, rewards, options).</summary>
    static void MenuObjects(GameObject menuUI, MenuManager menu)
    {
        // One option popup with its language popup, which the menu and the player's info both open and close.
        var player = Obj("PlayerInfo").GetComponent<PlayerInfoManager>();
        var option = Obj("OptionPopup");
        var lang = Child(option, "OptionLangPopup");
        Set(menu, "objOptionPopup", option);
        Set(menu, "objOptionLangPopup", lang);
        Set(player, "objOptionLangPopup", lang);

        // The title's decorations: a blinking eye and a shooting star.
        var title = Child(menuUI, "TitleUI");
        Set(menu, "ObjTitleUI", title);
        Child(title, "TitleEyeBlink").AddComponent<EyeBlink>();
        Child(title, "ShootingStar").AddComponent<ShootingStarRandomizer>();
    }
}
