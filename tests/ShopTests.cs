/*
 * Checks the shop panel's cell size and the buttons that lead to other games. Each click must open
 * a store page with a referral and print a tracking path, and the two flags given to
 * Scenes.LoadOtherGames either prefix that path or remove every button.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ShopTests {
	[Fact]
	public void ShopCellsAreAsWideAsThePanel() {
		Assert.Equal(new Vector2(400, 72), Scenes.LoadShop().cellSize);
	}

	static string Click(OtherGameButton button) {
		StringWriter output = new StringWriter();
		// Console output goes to a fresh writer, so the returned text is only what the click
		// printed.
		Console.SetOut(output);
		button.GetComponent<Button>().onClick.Invoke();
		return output.ToString();
	}

	[Fact]
	public void OtherGameButtonOpensTheStorePageWithThisGamesReferralAndLogsTheClick() {
		Scenes.LoadOtherGames(false, false);
		Application.PlayFrame();
		// Two buttons remain once the first frame has run.
		OtherGameButton[] left = Object.FindObjectsOfType<OtherGameButton>();
		Assert.Equal(new[] { "IceMatch", "MagicMatch3" }, left.Select(b => b.name).OrderBy(n => n));
		Assert.Equal("OpenURL market://details?id=com.renrivan.game.IceMatch&referrer=utm_source%3DThisGame-LevelSelector%26utm_medium%3DThisGame-LevelSelector%26utm_campaign%3DThisGame-LevelSelector\n"
			+ "track LevelSelector/OtherGames/IceMatch\n", Click(left.Single(b => b.name == "IceMatch")));
	}

	[Fact]
	public void TheEasterGameTypePrefixesTheLoggedPath() {
		Scenes.LoadOtherGames(true, false);
		Application.PlayFrame();
		Assert.EndsWith("track Easter2016/LevelSelector/OtherGames/MagicMatch3\n", Click(Object.FindObjectsOfType<OtherGameButton>().First(b => b.name == "MagicMatch3")));
	}

	[Fact]
	public void OnAnAmazonDeviceEveryButtonIsRemovedAtTheEndOfTheFrame() {
		Scenes.LoadOtherGames(false, true);
		OtherGameButton[] buttons = Object.FindObjectsOfType<OtherGameButton>();
		Application.PlayFrame();
		Assert.Equal(3, buttons.Length);
		// A destroyed object tests as false, as a destroyed Unity object does.
		Assert.All(buttons, b => Assert.False(b));
	}
}
