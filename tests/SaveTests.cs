/*
 * Calls the database components directly, either through click commands or as method calls, and
 * checks the SQLite file through Sql. The tests cover the sample table helpers, how dbAccess
 * treats SQL literals passed as strings, and that fractional save values round-trip under a
 * culture that uses a decimal comma.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

public class SaveTests : GameTest
{
    static userData User => Get<userData>("database");
    static dbAccess Db => Get<dbAccess>("database");

    [Fact]
    public void TableHelpersWorkOnTheSaveFile()
    {
        // The helpers create characterTable, insert three rows and read them. The joined names and
        // the count in the row with locked = 444 must read as shown.
        Run("wait 1", "click database createTable", "click database addData", "click database addData2", "click database addData3",
            "click database getData", "click database getData2", "click database getData3");
        Assert.Equal("Dragon MOUSE CAT|747.0", Sql("SELECT group_concat(charactername, ' ') || '|' || (SELECT count FROM characterTable WHERE locked = 444) FROM characterTable"));
        Run("click database deleteTable");
        Assert.Equal("0", Sql("SELECT count(*) FROM sqlite_master WHERE name = 'characterTable'"));

        // Values are passed as SQL literal text: "''" is an empty string and "'me'" is the text
        // me. update2 then overwrites the row with 123, XCDX and 1.
        User.adduserdata(new[] { "ballName", "myname", "ballCount" }, new[] { "''", "'me'", "0" });
        Run("click database update2", "click database getDataUserAll");
        Assert.Equal("123 XCDX 1", Sql("SELECT ballName || ' ' || myname || ' ' || ballCount FROM userdata"));
        // statusString is private, so it is read through reflection. After the read it ends with
        // the row's fields joined by "|||".
        Assert.EndsWith("|||1|||123|||XCDX|||1", (string)typeof(userData).GetField("statusString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(User));
        Run("click database deleteTable2");
        Assert.Equal("0", Sql("SELECT count(*) FROM sqlite_master WHERE name = 'userdata'"));

        Run("click database openDB");
        Assert.True(File.Exists(Path.Combine(dataPath, "HarryPorter.db")));
        Run("click database closeDB");
    }

    [Fact]
    public void LiteralsAreBoundAsTheValuesTheySpell()
    {
        Run("wait 1");
        // An empty type string is accepted. Creating a table whose name already exists returns
        // false.
        Assert.True(Db.CreateTable("probe", new[] { "a", "b", "c" }, new[] { "text", "", "" }));
        Assert.False(Db.CreateTable("probe", new[] { "a" }, new[] { "text" }));
        // 'it''s' is stored as the text it's, 7 as an integer and 0.5 as a real, which typeof
        // confirms.
        Assert.Equal(1, Db.InsertIntoSpecific("probe", new[] { "a", "b", "c" }, new[] { "'it''s'", "7", "0.5" }));
        Assert.Equal("it's integer real", Sql("SELECT a || ' ' || typeof(b) || ' ' || typeof(c) FROM probe"));
        Assert.Equal(new[] { "it's", "7", "0.5" }, (string[])Db.SingleSelectWhere("probe", "*", "a", "=", "'it''s'")[0]);
        // A quoted literal that contains OR stays a single text value, so it matches no row and
        // updates none.
        Assert.Empty(Db.SingleSelectWhere("probe", "a", "a", "=", "'x'' OR ''1''=''1'"));
        Assert.Equal(0, Db.UpdateTable("probe", new[] { "b" }, new[] { "8" }, new[] { "a" }, new[] { "'x'' OR ''1''=''1'" }));
    }

    [Fact]
    public void FractionsAreSavedAndLoadedAlikeOnAPhoneWithADecimalComma()
    {
        // Clones the invariant culture but swaps in a decimal comma and a dot group separator. The
        // finally block restores the old culture, even when an assert fails.
        CultureInfo phone = (CultureInfo)CultureInfo.InvariantCulture.Clone(), before = CultureInfo.CurrentCulture;
        (phone.NumberFormat.NumberDecimalSeparator, phone.NumberFormat.NumberGroupSeparator) = (",", ".");
        CultureInfo.CurrentCulture = phone;
        try
        {
            Run("wait 1");
            (Save.hpPlayer, Save.expPlayer) = (0.75f, 0.025f);
            User.updateDataDBZ();
            // The values must be stored as reals with a dot and, after a restart, load back
            // unchanged.
            Assert.Equal("real 0.75 real 0.025", Sql("SELECT group_concat(typeof(valueReal) || ' ' || valueReal, ' ') FROM ballsDataTest8 WHERE fieldName IN ('health', 'experience')"));
            Host.Start(dataPath);
            Run("wait 1");
            Assert.Equal((0.75f, 0.025f), (Save.hpPlayer, Save.expPlayer));
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }
}
