using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// What each test starts from: a GameData.cf of its own in StreamingAssets.
/// </summary>
static class Given
{
	public static readonly string m_strShippedAssets = Path.Combine (AppContext.BaseDirectory, "StreamingAssets");

	public static string Assets (string strGameData)
	{
		string strDir = Directory.CreateTempSubdirectory ().FullName;
		File.WriteAllText (Path.Combine (strDir, "GameData.cf"), strGameData);
		Application.streamingAssetsPath = strDir;
		return strDir;
	}
}
