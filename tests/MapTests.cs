/*
 * Drives the map scene through Host script commands and checks the results in scene objects, the
 * in-memory save and the SQLite file. The tests cover the first start seeding the save, the
 * loading screen and internet wait, camera orbit and zoom limits, taps on buildings, the character
 * and balls, catching a ball through the scouter view, username entry and the map buttons. Some
 * tests restart Host on the same folder to check what survives a reload.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    [Fact]
    public void MapStartSeedsTheSaveOnceAndLoadsIt()
    {
        // At 0.2 s the save object does not exist yet. By 2.5 s the slider is half full and the
        // load screen is still up. By 6 s the load screen is hidden.
        Run("wait 0.2");
        Assert.Null(GameObject.Find("persistObject(Clone)"));
        Run("wait 2.3");
        Assert.Equal(0.5f, Get<Slider>("loadingSlider").value, 2);
        Assert.Equal(1, Scale("loadScreen"));
        Run("wait 3.5");
        Assert.Equal(0, Scale("loadScreen"));
        // The expected sky depends on the wall clock. Hours 8 through 19 count as day, and day
        // also has a fog object.
        bool day = DateTime.Now.Hour >= 8 && DateTime.Now.Hour <= 19;
        Assert.Equal(day ? "daySkybox" : "nightSkybox", RenderSettings.skybox.name);
        Assert.Equal(day, GameObject.Find("fog") != null);

        // A fresh save holds 7 balls in each of the first two slots and 0 in the rest. The player
        // is Goku with full health, no experience and power level 500.
        Assert.Equal(new float[] { 7, 7, 0, 0, 0, 0, 0 }, Save.dbCollected);
        Assert.Equal(("Goku", 1f, 0f, 500f), (Save.username, Save.hpPlayer, Save.expPlayer, Save.powerLevel));
        // There are 14 enemies, each with a zero wins counter and a zero challenges counter. That
        // gives 28 zeros in memory and 14 all-zero enemyData2 rows.
        Assert.Equal(28, Save.winsCount.Values.Concat(Save.challengesCount.Values).Count(v => v == 0));
        Assert.Equal("7", Sql("SELECT ballCount FROM ballsDataTest6 WHERE ballName = 'dbZL2'"));
        Assert.Equal("0", Sql("SELECT ballCount FROM ballsDataTest6 WHERE ballName = 'dbZL7'"));
        // Each ballsDataTest8 row shows its text value unless that value is 'NA', in which case it
        // shows the real value. This yields username, health, experience and power level.
        Assert.Equal("Goku/1.0/0.0/500.0", Sql("SELECT group_concat(coalesce(nullif(valueText, 'NA'), valueReal), '/') FROM ballsDataTest8"));
        Assert.Equal("14", Sql("SELECT count(*) FROM enemyData2 WHERE winsCount = 0 AND challengesCount = 0"));
        Assert.Equal(1, Scale("usernamePanel"));

        // Saves a changed slot and restarts on the same folder. The change must survive, and the
        // row counts must stay 7, 4 and 14, so the restart does not seed the save a second time.
        Save.dbCollected[3] = 2;
        Get<userData>("database").updateDataDBZ();
        Host.Start(dataPath);
        Run("wait 1");
        Assert.Equal(2, Save.dbCollected[3]);
        Assert.Equal("7 4 14", Sql("SELECT (SELECT count(*) FROM ballsDataTest6) || ' ' || (SELECT count(*) FROM ballsDataTest8) || ' ' || (SELECT count(*) FROM enemyData2)"));
    }

    [Fact]
    public void SaveWithoutPowerLevelGetsTheRowOnLoad()
    {
        Run("wait 1");
        // With the powerLevel row removed, the first reload falls back to 500. The second reload
        // finds exactly one such row, so the row written back is not duplicated.
        Get<dbAccess>("database").BasicQuery("DELETE FROM ballsDataTest8 WHERE fieldName = 'powerLevel'");
        Host.Start(dataPath);
        Run("wait 1");
        Assert.Equal(500, Save.powerLevel);
        Host.Start(dataPath);
        Run("wait 1");
        Assert.Equal("1", Sql("SELECT count(*) FROM ballsDataTest8 WHERE fieldName = 'powerLevel'"));
    }

    [Fact]
    public void OfflineStartKeepsTheLoadScreenUntilCheckInternetSeesAConnection()
    {
        // While offline, both the message panel and the load screen stay shown at 6 s and again
        // 3.1 s later. Once online, both hide within 4 s.
        Run("offline", "wait 6");
        Assert.Equal((1f, 1f), (Scale("TopMsgPanel"), Scale("loadScreen")));
        Run("wait 3.1");
        Assert.Equal((1f, 1f), (Scale("TopMsgPanel"), Scale("loadScreen")));
        Run("online", "wait 4");
        Assert.Equal((0f, 0f), (Scale("TopMsgPanel"), Scale("loadScreen")));
    }

    [Fact]
    public void DragOrbitsTheCameraAndPinchChangesItsHeight()
    {
        // The drag leaves the camera at angle 1 radian on a circle of radius 400, at height 200.
        // The compass turns by the same angle. A pinch of 20 then lowers the height to 100.
        Run("wait 1", "drag 10 0 5");
        Vector3 camera = Find("MainCamera").transform.position;
        Assert.Equal(400 * MathF.Sin(1), camera.x, 1);
        Assert.Equal(200, camera.y, 3);
        Assert.Equal(-400 * MathF.Cos(1), camera.z, 1);
        Assert.Equal(MathF.Sin(1), Find("compass").transform.up.x, 3);
        Run("pinch 20");
        Assert.Equal(100, Find("MainCamera").transform.position.y, 3);
    }

    [Fact]
    public void ZoomStaysBetween50And1000()
    {
        // Large pinches either way end at the clamp limits, 1000 when zooming out and 50 when
        // zooming in.
        Run("wait 1", "pinch -300");
        Assert.Equal(1000, Find("MainCamera").transform.position.y, 3);
        Run("pinch 300");
        Assert.Equal(50, Find("MainCamera").transform.position.y, 3);
    }

    [Fact]
    public void TapsLabelBuildingsOpenThePanelAndAskForTheCollectScene()
    {
        // A drag that ends on a ball or a building must not count as a tap. No AR camera and no
        // label may appear.
        Run("wait 1", "drag 0 300 5 dbZL1a", "drag 0 300 5 building1");
        Assert.Null(GameObject.Find("VUFORIACAMX"));
        Assert.Null(GameObject.Find("buildingLabel(Clone)"));
        Run("tap building1");
        Transform label = Find("building1").transform.Find("buildingLabel(Clone)");
        Assert.Equal("Capsule Corporation", label.Find("Panel/Text").GetComponent<Text>().text);
        // Tapping building2 removes that building together with building1's label. Tapping the
        // character opens MainPanel with the tapped object's name as its header.
        Run("tap building2");
        Assert.Null(GameObject.Find("building2"));
        Assert.Null(GameObject.Find("buildingLabel(Clone)"));
        Run("tap mixamorig:Hips");
        Assert.True(Get<Animator>("MainPanel").GetBool("open"));
        Assert.Equal("mixamorig:Hips", Find("MainPanel").transform.Find("Header/Text").GetComponent<Text>().text);
        Run("tap dragonRadar");
        // The scene change is only seen as text in the captured console output, and the radar
        // object stays in place.
        Assert.Contains("LoadLevel(\"collectDBZ\")", output.ToString());
        Assert.NotNull(GameObject.Find("dragonRadar"));
    }

    /// <summary>
    /// Counts how many of the three arrow images are on. The tests compare this count over time to
    /// see the arrows change.
    /// </summary>
    int Arrows() => new[] { 1, 2, 3 }.Count(i => Get<Image>("arrow" + i).enabled);

    [Fact]
    public void AimingAtACaughtBallLocksItSavesItAndReturnsToTheMap()
    {
        // Sets the GPS position, then taps a ball. The map is scaled to 0, the scouter to 1, and
        // the catchable ball is placed under the scouter.
        Run("wait 1", "gps 35.5 139.75", "tap dbZL1a", "wait 0.1");
        Assert.NotNull(GameObject.Find("VUFORIACAMX"));
        Assert.Equal((0f, 1f), (Scale("MapParent"), Scale("scouterParent")));
        Assert.Equal("scouterParent", Find("db2Catch").transform.parent.gameObject.name);
        Assert.Equal("1Sball", Get<Image>("ballImage").overrideSprite.name);
        int arrows = Arrows();
        Run("wait 1.5");
        Assert.NotEqual(arrows, Arrows());
        Assert.Equal(0, Get<Scrollbar>("lockBar").size);

        // Two seconds of aim fill the lock bar to between 0.5 and 0.7. Two more seconds complete
        // the catch: slot 0 goes from 7 to 8 in memory and in the file, the AR view closes, and
        // the map returns centred on the GPS fix, with longitude as x and latitude as y.
        Run("aim Camera db2Catch", "wait 2");
        Assert.InRange(Get<Scrollbar>("lockBar").size, 0.5f, 0.7f);
        Run("wait 2");
        Assert.Equal(8, Save.dbCollected[0]);
        Assert.Equal("8", Sql("SELECT ballCount FROM ballsDataTest6 WHERE ballName = 'dbZL1'"));
        Assert.Null(GameObject.Find("db2Catch"));
        Assert.Null(GameObject.Find("VUFORIACAMX"));
        Assert.Equal((1f, 0f), (Scale("MapParent"), Scale("scouterParent")));
        Assert.Equal((139.75f, 35.5f), (Get<OnlineMaps>("Map").position.x, Get<OnlineMaps>("Map").position.y));
    }

    [Fact]
    public void SecondBallCountsIntoItsOwnSlot()
    {
        // A ball whose name starts with dbZL2 shows the second sprite and raises slot 1 from 7 to
        // 8. Slot 0 stays at 7.
        Run("wait 1", "tap dbZL2b", "aim Camera db2Catch", "wait 4");
        Assert.Equal("2Sball", Get<Image>("ballImage").overrideSprite.name);
        Assert.Equal(new float[] { 7, 8 }, Save.dbCollected.Take(2));
    }

    [Fact]
    public void TypedNameIsStoredAsTypedAndHidesThePanel()
    {
        // The apostrophe must reach both the file and memory unchanged, and saving hides the name
        // panel.
        Run("wait 1", "type usernameIOtext O'Neil", "click database updateUserName");
        Assert.Equal("O'Neil", Sql("SELECT valueText FROM ballsDataTest8 WHERE fieldName = 'username'"));
        Assert.Equal("O'Neil", Save.username);
        Assert.Equal(0, Scale("usernamePanel"));
    }

    [Fact]
    public void MapButtonsSnapAndToggleSettings()
    {
        // Snapshots go to a fixed device path. Clearing it first proves the first snap wrote the
        // file. After the second snap, no file of that other name may appear in the data folder.
        if (Directory.Exists("/storage/emulated/0/GokuGo")) Directory.Delete("/storage/emulated/0/GokuGo", true);
        Run("wait 1", "click MainCamera takeSnap", "wait 2");
        Assert.True(File.Exists("/storage/emulated/0/GokuGo/GokuMappppplalalla.png"));
        Run("click MainCamera takeSnap", "wait 2");
        Assert.False(File.Exists(Path.Combine(dataPath, "GokuMapzuzu.png")));
        // settingsClick toggles the settings panel. showTips opens the tips panel, and a second
        // settingsClick closes both panels.
        Run("click MainCamera settingsClick");
        Assert.Equal(1, Scale("settingsPanel"));
        Run("click MainCamera showTips");
        Assert.Equal(1, Scale("tipsPanel"));
        Run("click MainCamera settingsClick");
        Assert.Equal((0f, 0f), (Scale("settingsPanel"), Scale("tipsPanel")));
    }
}
