/*
 * Checks the template tables. The string language follows CurrentCulture, and loaded tables stay
 * until ConfigManager.Reset. The other checks cover lookup by joined key parts, listing by whole
 * colon-separated key parts, the loop flag on sounds and a message's text taken from its textList.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class ConfigTests : GameTest
{
    [Fact]
    public void ChineseSystemLanguageLoadsTheChineseStringsAndResetReloadsAfterAChange()
    {
        Assert.Equal("Time out!", StringTemplate.Tem("TimeOut").text);

        CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
        Assert.Equal("chinese", MTUtils.GetLanguage());
        // Loaded tables stay until ConfigManager.Reset.
        Assert.Equal("Time out!", StringTemplate.Tem("TimeOut").text);
        ConfigManager.Reset();
        Assert.Equal("时间到！", StringTemplate.Tem("TimeOut").text);

        // Switching back to English also needs a Reset before the English text returns.
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        ConfigManager.Reset();
        Assert.Equal("Time out!", StringTemplate.Tem("TimeOut").text);
    }

    [Fact]
    public void TemplateLookupsJoinKeyPartsAndListByWholeKeyParts()
    {
        // Tem(4, 2) joins its parts with a colon into the key "4:2".
        Assert.Equal(LevelTemplate.Tem("4:2").realLevel, LevelTemplate.Tem(4, 2).realLevel);
        // No level has the key "34:1", so the lookup gives null.
        Assert.Null(LevelTemplate.Tem("34:1"));

        // "1" matches "1:1".."1:3" but not "10:1" or "11:2".
        Assert.Equal(new[] { "1:1", "1:2", "1:3" }, LevelTemplate.Lis(1).Select(t => t.key).OrderBy(k => k));
        Assert.Equal(14, ItemTemplate.Lis("ball").Count);
        // Lis with no prefix lists every entry of Dic.
        Assert.Equal(ItemTemplate.Dic().Count, ItemTemplate.Lis().Count);

        SoundTemplate bgm = SoundTemplate.Tem("BGM2");
        Assert.True(bgm.IsLoop);
        Assert.False(SoundTemplate.Tem("Coin").IsLoop);

        // A message's text is the first StringTemplate its second field names.
        MessageTemplate message = MessageTemplate.Dic().Values.First();
        Assert.Same(message.textList[0], message.text);
        Assert.NotNull(message.text);
    }
}
