/*
 * Checks that MTPlayerPrefs exports int, float and string keys to JSON and restores them after
 * Clear, and that a missing key, or a key read as the wrong type, returns the default.
 */
using Xunit;

public class PlayerPrefsJsonTests : GameTest
{
    [Fact]
    public void TypedValuesRoundTripThroughJsonAndOtherTypesGiveTheDefault()
    {
        MTPlayerPrefs.SetInt("level", 12);
        MTPlayerPrefs.SetFloat("volume", 2f);
        MTPlayerPrefs.SetString("name", "ball");

        // The JSON is taken before Clear, so Serialize rebuilds all three keys from that string
        // alone.
        string json = MTPlayerPrefs.ToJson();
        MTPlayerPrefs.Clear();
        Assert.False(MTPlayerPrefs.HasKey("level"));
        Assert.Equal(7, MTPlayerPrefs.GetInt("level", 7));

        MTPlayerPrefs.Serialize(json);
        Assert.True(MTPlayerPrefs.HasKey("level"));
        Assert.Equal(12, MTPlayerPrefs.GetInt("level"));
        Assert.Equal(2f, MTPlayerPrefs.GetFloat("volume")); // a whole float is still read as a float
        Assert.Equal("ball", MTPlayerPrefs.GetString("name"));

        // A key holding another type, or a missing key, gives the default.
        Assert.Equal(5, MTPlayerPrefs.GetInt("volume", 5));
        // level holds the int 12, so reading it as a float falls back to 0.5.
        Assert.Equal(0.5f, MTPlayerPrefs.GetFloat("level", 0.5f));
        Assert.Equal("-", MTPlayerPrefs.GetString("level", "-"));
        Assert.Equal(0, MTPlayerPrefs.GetInt("missing"));
        Assert.Equal("", MTPlayerPrefs.GetString("missing"));
    }
}
