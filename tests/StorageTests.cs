using Xunit;

public class StorageTests
{
	[Fact]
	public void SavedValuesSurviveARestartAndKeysCanBeDeleted()
	{
		Game.Fresh();
		GamePlayerPrefs.SetInt("Cash", 2500);
		GamePlayerPrefs.SetFloat("MusicVolume", 0.25f);
		GamePlayerPrefs.SetBool("Mph", true);
		GamePlayerPrefs.SetString("Name", "rider\tone");
		Soomla.KeyValueStorage.Reload();
		Assert.Equal(2500, GamePlayerPrefs.GetInt("Cash"));
		Assert.Equal(0.25f, GamePlayerPrefs.GetFloat("MusicVolume"));
		Assert.True(GamePlayerPrefs.GetBool("Mph"));
		Assert.Equal("rider\tone", GamePlayerPrefs.GetString("Name"));
		Assert.Equal(7, GamePlayerPrefs.GetInt("Missing", 7));
		Assert.True(GamePlayerPrefs.HasKey("Cash"));
		GamePlayerPrefs.DeleteKey("Cash");
		Soomla.KeyValueStorage.Reload();
		Assert.False(GamePlayerPrefs.HasKey("Cash"));
		Assert.Equal(0, GamePlayerPrefs.GetInt("Cash"));
	}
}
