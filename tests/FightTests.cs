/*
 * xUnit tests of fight scenes, run through GameTest's helpers: Challenge starts a fight against a
 * named enemy and takes an optional setup that edits Save, and Run feeds host commands such as
 * drag, click, aim and wait. Each test then checks Save fields, animator states and scene objects,
 * and some check the stored rows through Sql. ByLevel turns a level number into its enemy, so the
 * loss in the KingPiccoloKO test follows the same 300-per-level rule as the Levels theory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests : GameTest
{
    /// <summary>
    /// Indexed by level: the Levels theory reads entries 1 to 5, and the practice test uses entry
    /// 0.
    /// </summary>
    static readonly string[] ByLevel = { "BulmaKO", "KrillinKO", "TienKO", "KingPiccoloKO", "VegetaKO", "CellKO" };
    static int EnemyHits => Get<OpponentRandomMovement>("enemyPlayer").hits;
    static int EnemyState => Get<Animator>("enemyPlayer").GetInteger("state");

    [Fact]
    public void ThreeHitsWinTheFightAndTheMapComesBack()
    {
        Run("gps 48.25 11.5");
        Challenge("KrillinKO");
        // Counts down 2, 1, 0: after each throw at the aimed enemy its remaining hits must match,
        // so the third throw ends the fight.
        for (int hits = 2; hits >= 0; hits--)
        {
            Run("aim Camera enemyPlayer", "drag 0 100 60", "wait 1");
            Assert.Equal(hits, EnemyHits);
        }
        Assert.Equal((1, 800f, 0.025f, 1f), (Save.winsCount["KrillinKO"], Save.powerLevel, Save.expPlayer, Save.dbCollected[2]));
        Run("wait 5");
        // One query joins four values with spaces, so a single assertion covers wins, challenges,
        // the ball count and the stored power level; SQLite prints the REAL 800 as 800.0.
        Assert.Equal("1 1 1 800.0", Sql("SELECT winsCount || ' ' || challengesCount || ' ' || (SELECT ballCount FROM ballsDataTest6 WHERE ballName = 'dbZL3') " +
            "|| ' ' || (SELECT valueReal FROM ballsDataTest8 WHERE fieldName = 'powerLevel') FROM enemyData2 WHERE enemyName = 'KrillinKO'"));
        Assert.Null(GameObject.Find("FightArena"));
        Assert.Equal(1, Scale("MapParent"));
        // The gps command's numbers come back swapped: its second as the map's x and its first as
        // y.
        Assert.Equal((11.5f, 48.25f), (Get<OnlineMaps>("Map").position.x, Get<OnlineMaps>("Map").position.y));
    }

    [Fact]
    public void EnemyFireballsTakeHealthUntilTheFightIsLost()
    {
        Challenge("KingPiccoloKO", () => (Save.powerLevel, Save.expPlayer, Save.hpPlayer, Save.dbCollected[3], Save.dbCollected[4]) = (10000, 0.3f, 0.5f, 5, 5));
        WaitUntil(() => Save.hpPlayer < 0.5f, 10);
        // The first fireball takes health from 0.5 to 0.25.
        Assert.Equal(0.25f, Save.hpPlayer);
        WaitUntil(() => Save.hpPlayer <= 0, 10);
        Run("wait 0.1");
        // A loss at level 3, since KingPiccoloKO is ByLevel[3]: power 10000 - 300 * 3 = 9100.
        Near((9100f, 0.1f, 1f, 2f), (Save.powerLevel, Save.expPlayer, Save.dbCollected[3], Save.dbCollected[4]));
        Assert.Equal(5, Get<Animator>("fightPlayer").GetInteger("state"));
        Run("wait 5.1");
        Assert.Null(GameObject.Find("FightArena"));
        Assert.Equal("9100", Sql("SELECT valueReal FROM ballsDataTest8 WHERE fieldName = 'powerLevel'"));
    }

    [Fact]
    public void BlockingTakesTheHitWithoutHealthLoss()
    {
        Challenge("KingPiccoloKO");
        Run("click FightArena startBlocking");
        // Waits until the player has taken a hit; health stays at 1 because blocking was started
        // first.
        WaitUntil(() => Get<CharacterController>("fightPlayer").hits > 0, 10);
        Assert.Equal(1, Save.hpPlayer);
    }

    [Fact]
    public void PracticePlaysAtLevelThreeWithNoGainOrLossAndHeals()
    {
        Challenge("BulmaKO", () => Save.hpPlayer = 0.05f);
        // The 0.05 set before the fight has been raised to 0.1 by the time it starts, and the
        // enemy plays at level 3.
        Assert.Equal((0.1f, 3f), (Save.hpPlayer, Get<worldCtrl2>("FightArena").enemyLevel));
        WaitUntil(() => Save.hpPlayer <= 0, 15);
        Run("wait 5.1");
        Assert.Equal((500f, 1f, 7f), (Save.powerLevel, Save.hpPlayer, Save.dbCollected[0]));
        Assert.Equal(0, Save.winsCount["BulmaKO"]);
    }

    /// <summary>
    /// Rows hold level, power gained on a win, then experience and balls after a win, then
    /// experience and balls after a loss, each from a start of power 10000, experience 0.6 and
    /// balls {4,6,6,6,6,6,6}. At level 2 a win gives 10500, 0.65 and entry 3 up to 7; a loss gives
    /// 10000 - 600 = 9400, 0.3 and entries 2 and 3 down to 2 and 3.
    /// </summary>
    public static IEnumerable<object[]> Levels() => new[]
    {
        new object[] { 1, 300f, 0.625f, new float[] { 3, 6, 7, 6, 6, 6, 6 }, 0.2f, new float[] { 3, 6, 3, 6, 6, 6, 6 } },
        new object[] { 2, 500f, 0.65f, new float[] { 4, 6, 6, 7, 6, 6, 6 }, 0.3f, new float[] { 4, 6, 2, 3, 6, 6, 6 } },
        new object[] { 3, 750f, 0.7f, new float[] { 4, 6, 6, 6, 7, 6, 6 }, 0.2f, new float[] { 4, 6, 6, 2, 3, 6, 6 } },
        new object[] { 4, 1000f, 0.7f, new float[] { 4, 6, 6, 6, 6, 7, 6 }, 0.15f, new float[] { 4, 6, 6, 6, 2, 3, 6 } },
        new object[] { 5, 1250f, 0.7f, new float[] { 4, 6, 6, 6, 6, 6, 7 }, 0.15f, new float[] { 4, 6, 6, 6, 6, 2, 3 } },
    };

    [Theory]
    [MemberData(nameof(Levels))]
    public void RewardsAndPenaltiesFollowTheLevel(int level, float gain, float wonExp, float[] wonBalls, float lostExp, float[] lostBalls)
    {
        void Set() => (Save.powerLevel, Save.expPlayer, Save.dbCollected) = (10000, 0.6f, new float[] { 4, 6, 6, 6, 6, 6, 6 });
        Challenge(ByLevel[level], Set);
        // Zero hits left forces a win without a throw; the wait 5 further down lets that fight
        // close before the second challenge.
        Get<OpponentRandomMovement>("enemyPlayer").hits = 0;
        Run("wait 0.1");
        Near((10000 + gain, wonExp), (Save.powerLevel, Save.expPlayer));
        Assert.Equal(wonBalls, Save.dbCollected);

        Run("wait 5");
        Challenge(ByLevel[level], Set);
        // Zero health forces the loss, which costs 300 power per level.
        Save.hpPlayer = 0;
        Run("wait 0.1");
        Near((10000 - 300f * level, lostExp), (Save.powerLevel, Save.expPlayer));
        Assert.Equal(lostBalls, Save.dbCollected);
    }

    [Theory]
    [InlineData("KrillinKO", 5f)]
    [InlineData("TienKO", 3.5f)]
    [InlineData("KingPiccoloKO", 2f)]
    public void EnemyDecidesOnItsLevelsBeat(string enemy, float interval)
    {
        // Health 100 keeps the player alive through the roughly 30 s (900 waits of 0.034 s) of
        // watching.
        Challenge(enemy, () => Save.hpPlayer = 100);
        var attacks = new List<float>();
        for (int frame = 0, last = EnemyState; frame < 900; frame++, last = EnemyState)
        {
            Run("wait 0.034");
            // Records a time only when the enemy's state turns to 7, not on each frame it stays
            // there.
            if (EnemyState == 7 && last != 7) attacks.Add(Time.time);
        }
        Assert.True(attacks.Count >= 2);
        // Attack times in beats from the first, each required within 0.01 of a whole number: with
        // interval 5, attacks at 2, 7 and 17 s give 0, 1 and 3. Skipped beats still pass.
        float[] beats = attacks.Select(t => (t - attacks[0]) / interval).ToArray();
        Assert.Equal(beats.Select(b => MathF.Round(b)), beats, (a, b) => MathF.Abs(a - b) < 0.01f);
    }

    [Fact]
    public void ThrowMakesAHighLevelEnemyJumpAlongTheRing()
    {
        Challenge("KingPiccoloKO");
        Vector3 before = Find("enemyPlayer").transform.localPosition;
        // A fixed seed makes the enemy's random jump repeatable.
        UnityEngine.Random.InitState(1);
        Run("drag 0 10 1");
        Assert.True((Find("enemyPlayer").transform.localPosition - before).magnitude > 0.3f);
    }

    [Fact]
    public void ThrowPowerStartsAtExperienceAndIsCapped()
    {
        Challenge("KrillinKO", () => Save.expPlayer = 0.5f);
        Run("wait 0.1");
        // Starting power equals the experience set, 0.5; the long drag below raises it to the cap
        // of 1.
        Assert.InRange(Get<fireBallCtrl>("GokuFireBall").power, 0.49f, 0.5f);
        Run("drag 0 1000 80");
        Assert.Equal(1, Get<fireBallCtrl>("GokuFireBall").power);
        Vector3 velocity = Get<Rigidbody>("GokuFireBall").velocity;
        // y is the 1.5 launch speed less one 1/30 s step of gravity: 1.5 - 0.327 = 1.173.
        Near((0f, 1.5f - 9.81f / 30, 6f), (velocity.x, velocity.y, velocity.z));
    }

    [Fact]
    public void FightButtonsPowerUpBeamBlockScoutAndSnap()
    {
        Challenge("KrillinKO", () => Save.hpPlayer = 0.5f);
        Run("click FightArena powerUp", "wait 0.5");
        // While powering up, the fireball sits at y -100 and health climbs from 0.5 into 0.57 to
        // 0.59; powerOff puts the fireball back at z 0.4.
        Assert.Equal(-100, Find("GokuFireBall").transform.localPosition.y);
        Assert.Equal("fightPlayer", Find("FireTornadoMobilesmaller(Clone)").transform.parent.gameObject.name);
        Assert.True(Get<AudioSource>("powerUpSound").isPlaying);
        Assert.InRange(Save.hpPlayer, 0.57f, 0.59f);
        Run("click FightArena powerOff");
        Assert.Null(GameObject.Find("FireTornadoMobilesmaller(Clone)"));
        Assert.False(Get<AudioSource>("powerUpSound").isPlaying);
        Assert.Equal(0.4f, Find("GokuFireBall").transform.localPosition.z, 3);

        Run("click FightArena startfireRay");
        Assert.Equal("fightPlayer", Find("FireRaySmall(Clone)").transform.parent.gameObject.name);
        Assert.True(Get<AudioSource>("beamSound").isPlaying);
        Run("click FightArena stopfireRay");
        Assert.Null(GameObject.Find("FireRaySmall(Clone)"));

        Run("click FightArena startBlocking");
        Assert.Equal(10, Get<Animator>("fightPlayer").GetInteger("state"));
        Run("click FightArena stopBlocking");
        Assert.Equal(1, Get<Animator>("fightPlayer").GetInteger("state"));

        Run("click FightArena scouterUp", "aim Camera enemyPlayer", "wait 0.5");
        Assert.Equal("KrillinKOImg", Get<Image>("enemyImage").overrideSprite.name);
        Assert.True(Get<AudioSource>("scouterFighter(Clone)").isPlaying);
        Run("click FightArena scouteroff");
        Assert.Null(GameObject.Find("scouterFighter(Clone)"));

        // Deleted first, so that Exists proves this snap wrote the file.
        File.Delete("/storage/emulated/0/DCIM/Camera/GokuFight.png");
        Run("click FightArena takeSnap", "wait 2");
        Assert.True(File.Exists("/storage/emulated/0/DCIM/Camera/GokuFight.png"));
        Run("click FightArena takeSnap", "wait 2");
        Assert.False(File.Exists(Path.Combine(dataPath, "GokuFight.png")));
    }

    /// <summary>Each float of the tuples equal to three places.</summary>
    static void Near(ITuple expected, ITuple actual)
    {
        // Compares only as many items as expected holds; every item must be a boxed float, since
        // unboxing an int as float throws, which is why the literals carry f.
        for (int i = 0; i < expected.Length; i++) Assert.Equal((float)expected[i], (float)actual[i], 3);
    }
}
