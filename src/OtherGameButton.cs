/*
 * Turns a UI button into a store link to another title, which is chosen per instance by an enum.
 * Start removes the object when AndroidPlugin.Core.IsAmazon() reports true or when the chosen
 * value is absent from the Android list. Otherwise Start hooks the click. A click maps the enum to
 * a target package and opens a Play Store market URL carrying referral parameters built from the
 * running app's short package name. It then logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class OtherGameButton : MonoBehaviour
{
    public enum enumOtherGameName
    {
        /// <summary>
        /// Underlying values start at None = 0 and count up in declared order, so reordering the
        /// entries changes what any serialized OtherGameName field resolves to.
        /// </summary>
        None = 0, MagicMatch3, BubbleBlast3D, BubbleShooterHoliday, FruityConnect, BubbleShooter, ValentineConnect, EasterConnect, Slide3Patrick, BlobParty, Slide3, IceMatch, SameBlocks, FruitParty
    }

    public Image icon;
    public Text gameName;
    Button button;
    /// <summary>
    /// Set per instance in the inspector; it decides whether the button survives Start and which
    /// link a click opens.
    /// </summary>
    public enumOtherGameName OtherGameName;

    /// <summary>
    /// Only membership matters here. Start destroys any button whose value is missing, so a button
    /// left at None is always removed.
    /// </summary>
    enumOtherGameName[] AndroidList = new enumOtherGameName[]
    {
        enumOtherGameName.MagicMatch3, enumOtherGameName.BubbleBlast3D, enumOtherGameName.BubbleShooterHoliday, enumOtherGameName.FruityConnect, enumOtherGameName.BubbleShooter, enumOtherGameName.ValentineConnect, enumOtherGameName.BlobParty,
        enumOtherGameName.Slide3Patrick, enumOtherGameName.EasterConnect, enumOtherGameName.Slide3, enumOtherGameName.IceMatch, enumOtherGameName.SameBlocks, enumOtherGameName.FruitParty
    };

    enumOtherGameName[] IOSList = new enumOtherGameName[]
    {
        enumOtherGameName.MagicMatch3, enumOtherGameName.BubbleBlast3D, enumOtherGameName.BubbleShooterHoliday, enumOtherGameName.ValentineConnect, enumOtherGameName.BlobParty,
        enumOtherGameName.Slide3Patrick, enumOtherGameName.EasterConnect, enumOtherGameName.FruityConnect, enumOtherGameName.BubbleShooter, enumOtherGameName.IceMatch, enumOtherGameName.FruitParty
    };

    /// <summary>
    /// Prepended to the tracked event path. It is non-empty only while GameTypeManager's
    /// IsBlobPartyEaster2016 flag is set, which files those events under their own folder.
    /// </summary>
    public string PrefixAnalytics
    {
        get
        {
            if (GameTypeManager.Instance.IsBlobPartyEaster2016)
                return "Easter2016/";
            else
                return string.Empty;
        }
    }

    // Use this for initialization
    void Start()
	{
        // Destroy is deferred to the end of the frame, so the listener below is still added on
        // this path.
        if (AndroidPlugin.Core.IsAmazon())
            Destroy(this.gameObject);


        // Assumes a Button on the same object; without one GetComponent returns null and the next
        // line throws.
        button = GetComponent<Button>();
        button.onClick.AddListener(() => { OnClickMe(); });

        if (!AndroidList.Contains(OtherGameName))
            Destroy(gameObject);

    }

	public void OnClickMe()
	{
        // Removes the shared package prefix, leaving the short name used in the referral tag, e.g.
        // "com.renrivan.game.Slide3" becomes "Slide3".
        string currentGameName = AndroidPlugin.Core.PackageName.Replace("com.renrivan.game.", string.Empty);
        // Each case passes the target package and a display name. None opens nothing but still
        // reaches the tracking call below.
        switch (OtherGameName)
        {
            case enumOtherGameName.None:
                break;
            case enumOtherGameName.MagicMatch3:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.MagicMatch3",
                    "MagicMatch3",
                    "1024488949");
                break;
            case enumOtherGameName.BubbleBlast3D:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.BubbleBlast3D",
                    "BubbleBlast3D",
                    "808106122");
                break;
            case enumOtherGameName.BubbleShooterHoliday:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.BubbleShooterHoliday",
                    "BubbleShooterHoliday",
                    "1053478518");
                break;
            case enumOtherGameName.FruityConnect:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.FruityConnect",
                    "FruityConnect",
                    "1049717595");
                break;
            case enumOtherGameName.BubbleShooter:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.BubbleShooter",
                    "BubbleShooter",
                    "1036174425");
                break;
            case enumOtherGameName.ValentineConnect:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.ValentineConnect",
                    "ValentineConnect",
                    "1070738807");
                break;
            case enumOtherGameName.EasterConnect:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.EasterConnect",
                    "EasterConnect",
                    "1080597672");
                break;
            case enumOtherGameName.Slide3Patrick:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.Slide3Patrick",
                    "Slide3Patrick",
                    "1079310005");
                break;
            case enumOtherGameName.BlobParty:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.BlobParty",
                    "BlobParty",
                    "1074298319");
                break;
            case enumOtherGameName.Slide3:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.Slide3",
                    "Slide3",
                    "1068553093",false);
                break;
            case enumOtherGameName.SameBlocks:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.SameBlocks",
                    "SameBlocks",
                    "1068553093",false);
                break;
            case enumOtherGameName.IceMatch:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.IceMatch",
                    "IceMatch",
                    "1183279965");
                break;
            case enumOtherGameName.FruitParty:
                OpenLink(
                    currentGameName,
                    "com.renrivan.game.FruitParty",
                    "FruitParty",
                    "1218186657");
                break;
        }

        // With the flag off and IceMatch selected, the event path is
        // LevelSelector/OtherGames/IceMatch.
        PluginScript.Instance.track(PrefixAnalytics + "LevelSelector/OtherGames/" + OtherGameName.ToString());
    }

    private void OpenLink(string currentGameName, string packageNameTarget,string nameTarget,string idItunes, bool inProdiOS = true)
    {
        // The referrer value is URL-encoded (%3D is =, %26 is &), so its utm pairs stay inside one
        // query parameter. For example, a current name of Slide3 gives
        // utm_source=Slide3-LevelSelector, and the same tag is used for medium and campaign.
        Application.OpenURL(
            "market://details?id=" + packageNameTarget
            + "&referrer=utm_source%3D" + currentGameName + "-LevelSelector%26utm_medium%3D" + currentGameName + "-LevelSelector%26utm_campaign%3D" + currentGameName + "-LevelSelector");
    }
}
