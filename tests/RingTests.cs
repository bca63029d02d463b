/*
 * Covers the ring test scene and some shared UI: keyboard attacks read through the animator's
 * "state" integer, a restart after quick taps, Vuforia tracking toggling a model, a scrollbar
 * driving the input axis, grid cell sizing and per-frame logging. Most tests switch to the test
 * scene first with the "scene test" command.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Xunit;

public class RingTests : GameTest
{
    static int State(string name) => Get<Animator>(name).GetInteger("state");

    [Fact]
    public void OlderRingFiresJumpsAndEndsAfterFourHits()
    {
        Run("scene test", "wait 0.1");
        // The fighters start 30 units apart, compared at zero decimal places.
        Assert.Equal(30, (Find("testPlayer").transform.position - Find("testEnemy").transform.position).magnitude, 0);
        // Space sets state 7, and a fireball appears about 2.45 s later. The player is back at 1
        // after 0.7 s more. A sets state 8 for 2 s. After more than three hits the player ends in
        // state 5 and the enemy in -1.
        Run("wait 2", "key Space");
        Assert.Equal(7, State("testPlayer"));
        Run("wait 2.45");
        Assert.NotNull(GameObject.Find("kameFireBall(Clone)"));
        Run("wait 0.7");
        Assert.Equal(1, State("testPlayer"));
        Run("key A");
        Assert.Equal(8, State("testPlayer"));
        Run("wait 2");
        Assert.Equal(1, State("testPlayer"));
        WaitUntil(() => Get<CharacterController>("testPlayer").hits > 3, 120);
        Run("wait 0.1");
        Assert.Equal((5, -1), (State("testPlayer"), State("testEnemy")));
    }

    [Fact]
    public void FourQuickTapsRestartTheTestScene()
    {
        Run("scene test", "wait 0.1");
        GameObject ring = Find("ring");
        // Three taps keep the same ring object. Four replace it, which shows that the scene was
        // reloaded.
        Run("taps 3");
        Assert.Same(ring, Find("ring"));
        Run("taps 4");
        Assert.NotSame(ring, Find("ring"));
    }

    [Fact]
    public void TrackerShowsAndHidesTheWireframeModel()
    {
        // "Found" turns on the renderer, collider and wireframe and writes a log line. "Lost"
        // turns all three off.
        Run("scene test", "wait 0.1", "track ImageTarget found");
        Assert.True(Get<Renderer>("model").enabled && Get<Collider>("model").enabled && Get<WireframeBehaviour>("model").enabled);
        Assert.Contains("Trackable ImageTarget found", log.ToString());
        Run("track ImageTarget lost");
        Assert.False(Get<Renderer>("model").enabled || Get<Collider>("model").enabled || Get<WireframeBehaviour>("model").enabled);
    }

    [Fact]
    public void ScrollbarSetsTheAxis()
    {
        // A scrollbar value of 0.75 must read as 0.5 on the Horizontal axis.
        Run("scene test", "click axisScrollbar HandleInput 0.75");
        Assert.Equal(0.5f, UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Horizontal"));
    }

    [Fact]
    public void GridCellsAreSquareAndFillTheWidth()
    {
        Run("wait 0.1");
        Vector2 cell = Get<GridLayoutGroup>("ballGrid").cellSize;
        // Three square cells of 260/3 each.
        Assert.Equal((260f / 3, 260f / 3), (cell.x, cell.y));
    }

    [Fact]
    public void TempTestLogsANameEveryFrame()
    {
        Run("scene test", "wait 0.1");
        // After 0.1 s the log holds exactly three lines, each a number of one to three characters
        // followed by goku.png.
        Assert.Equal(3, Regex.Matches(log.ToString(), @"^[0-9.E+-]{1,3}goku\.png$", RegexOptions.Multiline).Count);
    }
}
