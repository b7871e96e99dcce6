// Menu side: boot (J1), first launch (J2), returning player (J3).
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests : GameTest
	{
		[Fact]
		public void BootLoadsTheMenuAndKeepsThePersistentObjects()
		{
			Start();
			Do("frames 2");
			Assert.Equal("menu", Application.loadedLevelName);
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Contains("System Language: English", Log);
			foreach (string name in new[] { "musicManager", "seedManager", "settingsManager", "questManager", "AndroidLeaderboard" })
				Assert.NotNull(Find(name));
			Assert.Null(Find("loaderManager"));
		}
	}
}
