/*
 * Loads the game's data tables through SingletonTable and checks their contents without starting
 * the game: field conversion, file order, and references from one table into another.
 */
using System.Linq;
using Xunit;

public class TableTests
{
    [Fact]
    public void SoundTableLoadsWithFieldTypesConverted()
    {
        SoundConfigData music = SingletonTable<SoundDataManager>.Instance.GetItem(900);
        Assert.Equal("music_main", music.resource);
        Assert.Equal(0.6f, music.volume);
        Assert.Equal(1, music.loop);
        // An unknown id gives null rather than throwing.
        Assert.Null(SingletonTable<SoundDataManager>.Instance.GetItem(899));
    }

    [Fact]
    public void GetAllItemKeepsFileOrder()
    {
        int[] ids = SingletonTable<SoundDataManager>.Instance.GetAllItem().Select(s => s.id).ToArray();
        Assert.Equal(new[] { 1, 2, 3 }, ids.Take(3));
        // After ids 1, 2 and 3, the ids 101 through 124 follow in an unbroken run.
        Assert.Equal(Enumerable.Range(101, 24), ids.SkipWhile(i => i < 101).Take(24));
        // GetItem and GetAllItem hand back the same object, not copies.
        Assert.Same(SingletonTable<SoundDataManager>.Instance.GetItem(ids[5]), SingletonTable<SoundDataManager>.Instance.GetAllItem()[5]);
    }

    [Fact]
    public void BattleSoundsAndEveryCarsLevelOneSkillsResolve()
    {
        for (int i = 101; i < 125; i++)
            Assert.NotNull(SingletonTable<SoundDataManager>.Instance.GetItem(i));
        foreach (BumperCarAttribute car in SingletonTable<BumperCarAttributeManager>.Instance.GetAllItem())
            foreach (string id in car.skills.Split(','))
                Assert.Equal(1, SingletonTable<SkillConfigManager>.Instance.GetItemByLevel(int.Parse(id), 1).level);
        Assert.Null(SingletonTable<SkillConfigManager>.Instance.GetItemByLevel(11, 2));
    }

    [Fact]
    public void RoomModeMapsComeFromTheTableAndHaveScenes()
    {
        int[] maps = SingletonTable<EntertainmentModeMapManager>.Instance.GetMapIds(1);
        // GetMapIds(1) equals, in file order, the MapIds of the rows with ModelType 1.
        Assert.Equal(SingletonTable<EntertainmentModeMapManager>.Instance.GetAllItem().Where(m => m.ModelType == 1).Select(m => m.MapId), maps);
        Assert.NotEmpty(maps);
        foreach (int id in maps)
            Assert.False(string.IsNullOrEmpty(SingletonTable<LeveldistrictinfoDataManager>.Instance.GetItem(id).ResourceName));
        // An unknown mode gives an empty array, not null.
        Assert.Empty(SingletonTable<EntertainmentModeMapManager>.Instance.GetMapIds(9));
    }

    [Fact]
    public void EachSignInDayNamesACountAndRewardsKnownItems()
    {
        SignData[] days = SingletonTable<SignDataManager>.Instance.GetAllItem();
        Assert.Equal(7, days.Length);
        foreach (SignData day in days)
        {
            Assert.Equal(2, day.name.Split(',').Length);
            foreach (string entry in day.reward.Split(';'))
            {
                int[] p = entry.Split(',').Select(int.Parse).ToArray();
                // Reward entries are ';'-separated and comma-split; a leading 3 or 4 must name a
                // material and a 5 a fitting, while other kinds are not checked.
                if (p[0] == 3 || p[0] == 4)
                    Assert.NotNull(SingletonTable<MaterialDataManager>.Instance.GetItem(p[1]));
                if (p[0] == 5)
                    Assert.NotNull(SingletonTable<FittingDataManager>.Instance.GetItem(p[1]));
            }
        }
    }
}
