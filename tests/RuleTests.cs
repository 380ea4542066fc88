/*
 * Checks SaveData, Manager, string and ad rules directly. Most tests build a fresh SaveData or
 * AdsManager, and the ones that need a scene start the game through Play.
 */
using SimpleJSON;
using UnityEngine;
using Xunit;

// The rules that play rests on, and the helpers others call.
public class RuleTests {
	[Fact]
	public void SaveDataUnlocks() {
		SaveData data = new SaveData();
		// Level 1 counts as unlocked without an entry; level 2 needs one with isLocked false, and
		// GetOrCreate reuses that single entry.
		Assert.True(data.HasUnLockedLevel(1));
		Assert.False(data.HasUnLockedLevel(2));
		data.GetOrCreateLevelForNumber(2).isLocked = true;
		Assert.False(data.HasUnLockedLevel(2));
		data.GetOrCreateLevelForNumber(2).isLocked = false;
		Assert.True(data.HasUnLockedLevel(2));
		Assert.Single(data.levels);

		// Unlocking the same part twice stores it once.
		data.UnlockCharacterIndex(0, 3);
		data.UnlockCharacterIndex(0, 3);
		Assert.Single(data.unlockedCharacterParts);
		Assert.False(data.HasUnLockedCharacterIndex(1, 3));
		// Colour lookups ignore alpha: 0.5 here matches the opaque colour.
		data.UnlockColor(new Color(0.2f, 0.4f, 0.6f, 0.5f));
		Assert.True(data.HasUnLockedColor(new Color(0.2f, 0.4f, 0.6f)));

		Assert.Null(data.character);
		Assert.Same(data.getOrCreateCharacter(), data.getOrCreateCharacter());
		Assert.Single(data.characters);
	}

	[Fact]
	public void HiscoresTimesAndPowersOfTwo() {
		SaveData data = Play.Start();
		Manager manager = Manager.Instance;
		manager.currentLevelNumber = 1;
		// With no saved score any score is a hiscore; matching the saved 5 still counts, 4 does
		// not.
		Assert.True(manager.newHiscore);
		data.GetOrCreateLevelForNumber(1).score = 5;
		manager.score = 5;
		Assert.True(manager.newHiscore);
		manager.score = 4;
		Assert.False(manager.newHiscore);

		// A power of two maps to itself, and 0 maps to 0.
		Assert.Equal(8, manager.NextLargestPOT(5));
		Assert.Equal(8, manager.NextLargestPOT(8));
		Assert.Equal(0, manager.NextLargestPOT(0));
		Assert.Equal("01:15:03", new Level { time = 75.34f }.displayTime);
	}

	[Fact]
	public void SlugsAndTruncation() {
		// Slugs are trimmed and lowercased, punctuation is dropped and each run of whitespace
		// becomes one dash.
		Assert.Equal("hello-world", "  Hello World! ".ToSlug());
		Assert.Equal("a-b2", "A\t\tb2".ToSlug());
		Assert.Equal("abc", "abcdef".Truncate(3));
		Assert.Equal("ab", "ab".Truncate(3));
	}

	[Fact]
	public void AnAdEverySecondRequest() {
		AdsManager ads = new AdsManager();
		int calls = 0;
		ads.ShowAds(() => calls++);
		// The first request shows an ad; after that, reads of shouldShowAd alternate false, true.
		Assert.Equal(1, calls);
		Assert.False(ads.shouldShowAd);
		Assert.True(ads.shouldShowAd);
	}

	[Fact]
	public void ScreenRectsAndStretchedSprites() {
		Play.Start();
		GameObject box = new GameObject("Box");
		box.AddComponent<Renderer>().size = new Vector3(1f, 2f, 1f);
		box.transform.position = new Vector3(1f, 1f, 0f);
		Rect rect = Manager.GUIRectWithObject(box);
		// GUI space is flipped: the box spans screen y 480..672, so its top sits 288 px from the top.
		Assert.Equal(new Vector3(368f, 288f, 96f), new Vector3(rect.x, rect.y, rect.width));
		// At 96 px per unit the 2-unit-tall box is 192 px high.
		Assert.Equal(192f, rect.height);
		tk2dSprite background = GameObject.Find("Background").GetComponent<tk2dSprite>();
		Assert.Equal(new Vector3(6.6667f / 4f, 2.5f, 1f), background.scale);
	}

	[Fact]
	public void EachLineStartsAtTheEndPointItNames() {
		Play.Start();
		Play.Level(3);
		LevelLineRenderer lines = GameObject.Find("Lines").GetComponent<LevelLineRenderer>();
		JSONArray json = Manager.Instance.currentParsedLevelJSON["lines"].AsArray;
		for (int i = 1; i < lines.lines.Count; i++) {
			string[] end = json[i]["otherEndPoint"].Value.Split('.');
			// otherEndPoint names a line and a point as "line.point"; each line after the first
			// starts there, and the first starts at x = 0.
			Vector3 expected = lines.lines[int.Parse(end[0])].GetComponent<LineController>().points[int.Parse(end[1])].worldEndPoint;
			Assert.Equal(expected, lines.lines[i].transform.position);
		}
		Assert.True(lines.lines[0].GetComponent<LineController>().isFirst);
		Assert.Equal(0f, lines.lines[0].transform.position.x);
	}
}
