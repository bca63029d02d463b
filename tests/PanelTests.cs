/*
 * Checks the stats and info panels that click commands open on the map. Each panel is filled from
 * the in-memory save, may place a character model under MainCamera, and collapses by scaling to 0
 * and removing that model. Choosing an opponent also writes the choice into the save, and
 * challenging spends a ball and moves the opponent into the arena.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PanelTests : GameTest
{
    static string Text(string name) => Get<Text>(name).text;
    /// <summary>
    /// Name of the object's parent, used to see where a model was attached.
    /// </summary>
    static string Parent(string name) => Find(name).transform.parent.gameObject.name;

    [Fact]
    public void PlayerPanelShowsTheSaveAndCollapses()
    {
        Run("wait 1");
        (Save.hpPlayer, Save.expPlayer) = (0.6f, 0.2f);
        Run("click gokuStatsPanel createGokuInterface Goku");
        Assert.Equal(("MainCamera", "MainCamera"), (Parent("GokuKOstats"), Parent("GokuSSKOstats")));
        Assert.Equal(("Goku (Goku)", "Power Level 500"), (Text("gokuStatsName"), Text("gokuStatsLevelText")));
        Assert.Equal((0.6f, 0.2f), (Get<Scrollbar>("gokuStatsHPBar").size, Get<Scrollbar>("gokuStatsKamBar").size));
        Run("click gokuStatsPanel collapseMe");
        Assert.Equal(0, Scale("gokuStatsPanel"));
        Assert.Null(GameObject.Find("GokuKOstats"));
        Assert.Null(GameObject.Find("GokuSSKOstats"));
    }

    [Fact]
    public void BulmaPanelShowsHerModelAndCollapses()
    {
        Run("wait 1", "click bulmaStatsPanel createBulmaInterface");
        Assert.Equal(1, Scale("bulmaStatsPanel"));
        Assert.Equal("MainCamera", Parent("BulmaKOstats"));
        Run("click bulmaStatsPanel collapseMe");
        Assert.Equal(0, Scale("bulmaStatsPanel"));
        Assert.Null(GameObject.Find("BulmaKOstats"));
    }

    [Fact]
    public void BallInfoFillsEachImageBySevenths()
    {
        Run("wait 1");
        // Each image fills by its slot count divided by 7. Slot 0 has 7, giving 1. Slot 2 set to
        // 3.5 gives 0.5. Slot 3 has 0, giving 0.
        Save.dbCollected[2] = 3.5f;
        Run("click DBZInfoPanel OpenDBZInfo");
        Assert.Equal(1, Scale("DBZInfoPanel"));
        Assert.Equal((1f, 0.5f, 0f), (Get<Image>("dbzImage1").fillAmount, Get<Image>("dbzImage3").fillAmount, Get<Image>("dbzImage4").fillAmount));
        Run("click DBZInfoPanel CloseDBZInfo");
        Assert.Equal(0, Scale("DBZInfoPanel"));
    }

    [Fact]
    public void OpponentPanelShowsTheRecordAndKeepsTheChoice()
    {
        Run("wait 1");
        (Save.winsCount["KrillinKO"], Save.challengesCount["KrillinKO"]) = (3, 4);
        Run("click playerStatsPanel createData KrillinKO");
        Assert.Equal("MainCamera", Parent("statsPlayer"));
        Assert.Equal(("3/4  Wins", "Krillin", "1"), (Text("playerStatsWinsText"), Text("StatsPlayerName"), Text("playerStatsLevelText")));
        Assert.Equal(0.75f, Get<Scrollbar>("playerStatsWinsBar").size);
        Assert.Equal(("KrillinKO", 1f), (Save.enemyName, Save.enemyLevel));

        // Picking another opponent replaces the choice in the save. Bulma has zero challenges, and
        // her bar shows 0.
        Run("click playerStatsPanel createData BulmaKO");
        Assert.Equal(("0/0  Wins", 0f), (Text("playerStatsWinsText"), Get<Scrollbar>("playerStatsWinsBar").size));
        Assert.Equal(("BulmaKO", 0f), (Save.enemyName, Save.enemyLevel));
        Assert.Equal("Bulma", Get<playerDataCtrl>("statsPlayer").fullName);
    }

    [Fact]
    public void ChallengeCountsSpendsABallAndOpensTheArena()
    {
        // Challenging raises Krillin's challenge count from 0 to 1 and spends one ball from slot
        // 0, leaving 6. The panel and the map are hidden, and the opponent model moves under
        // FightArena with its image.
        Challenge("KrillinKO");
        Assert.Equal(1, Save.challengesCount["KrillinKO"]);
        Assert.Equal(6, Save.dbCollected[0]);
        Assert.Equal((0f, 0f), (Scale("playerStatsPanel"), Scale("MapParent")));
        Assert.Null(GameObject.Find("statsPlayer"));
        Assert.Equal("FightArena", Parent("enemyPlayer"));
        Assert.Equal("KrillinKOImg", Get<Image>("EnemyPanel").overrideSprite.name);
    }
}
