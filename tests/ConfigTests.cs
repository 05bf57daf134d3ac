/*
 * Checks how ZendeRixTools.Instance.GetCurPackageInfo reads GameData.cf from
 * Application.streamingAssetsPath: the shipped file is expected to give four login channels in
 * this order, an entry without Https to be left out, and a missing file to give no entries.
 */
using System.IO;
using UnityEngine;
using Xunit;
using zenderix.unity3d;

public class ConfigTests
{
	[Fact]
	public void ShippedConfigHoldsEveryLoginChannel ()
	{
		// Other tests point this static path at temporary folders, so it is set back to the
		// shipped folder first.
		Application.streamingAssetsPath = Given.m_strShippedAssets;
		var dict = ZendeRixTools.Instance.GetCurPackageInfo ();
		Assert.Equal (new[] { "guest", "google", "facebook", "gamecenter" }, dict.Keys);
		Assert.Equal ("com.zenderix.sdk.NativeSDK", dict ["google"].m_strPackageName);
	}

	[Fact]
	public void EntryLackingAFieldIsSkippedAndNoFileGivesNoEntries ()
	{
		string strDir = Given.Assets ("{\"BELNELIO\":[" +
			"{\"type\":\"guest\",\"GameID\":\"1\",\"PackageName\":\"p\",\"LoginChannelID\":\"3\",\"PayChannelID\":\"3\",\"Https\":\"h\"}," +
			"{\"type\":\"google\",\"GameID\":\"1\",\"PackageName\":\"p\",\"LoginChannelID\":\"6\",\"PayChannelID\":\"6\"}]}");
		Assert.Equal (new[] { "guest" }, ZendeRixTools.Instance.GetCurPackageInfo ().Keys);

		File.Delete (Path.Combine (strDir, "GameData.cf"));
		Assert.Empty (ZendeRixTools.Instance.GetCurPackageInfo ());
	}
}
