/*
 * Drives Program's command strings and then checks its fields and Status line against the game
 * rules. Every test starts from Open, because Program, Time, Input and Host keep static state
 * across tests; for the same reason parallel runs are turned off. A failed assertion in one test
 * cannot leak a scene into the next, because each Open builds a new one.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    /// <summary>
    /// Two frames with Return pressed on the first. That press loads the play scene, which the
    /// second frame builds and starts.
    /// </summary>
    static void Play()
    {
        Program.Open();
        Program.Do("0.04 Return");
    }

    [Fact]
    public void RuleScreenStartsTheGameOnEnterOnly()
    {
        Program.Open();
        // Five frames with keys other than Return leave the rule screen up and time stopped.
        Program.Do("0.1 D Space R");
        Assert.Equal("time 0 | rule shown", Program.Status());
        Program.Do("0.04 Return");
        Assert.StartsWith("time 1 | replay hidden | 地下 0000 階", Program.Status());
    }

    [Theory]
    [InlineData("Player", "D", "A", "Space")]
    [InlineData("PlayerB", "RightArrow", "LeftArrow", "UpArrow")]
    public void PlayerMovesJumpsAndResets(string name, string right, string left, string jump)
    {
        Play();
        var body = Program.Find(name).transform;
        var sprite = body.GetComponent<SpriteRenderer>();
        var start = body.position;
        // Fifty frames of holding one direction move the body 2.5 units and flip the sprite when
        // it goes left.
        Program.Do("1 " + left);
        Assert.Equal(start.x - 2.5f, body.position.x, 3);
        Assert.True(sprite.flipX);
        Program.Do("1 " + right);
        Assert.Equal(start.x, body.position.x, 3);
        Assert.False(sprite.flipX);
        Program.Do("0.1 " + jump);
        Assert.Equal(start.y + 1, body.position.y, 3);
        // R puts either player at (0, 1, 0). With timeScale 0, deltaTime is 0, so a held key no
        // longer moves the body.
        Program.Do("0.02 R");
        Assert.Equal(new Vector3(0, 1, 0), body.position);
        Time.timeScale = 0;
        Program.Do("1 " + right);
        Assert.Equal(new Vector3(0, 1, 0), body.position);
    }

    [Fact]
    public void DepthCounterGrowsEveryTwoSeconds()
    {
        Play();
        // Player B's text is replaced by a new Text whose text stays null until B first writes it.
        // After 1.9 s neither text has changed; after 2.1 s both read floor 0001.
        var textOfB = Program.playerB.scoreText = new GameObject().AddComponent<Text>();
        Program.Do("1.9");
        Assert.Equal("地下 0000 階", Program.depth.text);
        Assert.Null(textOfB.text);
        Program.Do("0.2");
        Assert.Equal("地下 0001 階", Program.depth.text);
        Assert.Equal("地下 0001 階", textOfB.text);
    }

    [Theory]
    [InlineData("Player", -3)]
    [InlineData("PlayerB", 3)]
    public void FloorsCeilingAndDeathLineChangeHp(string name, float deadX)
    {
        Play();
        var body = Program.Find(name);
        int Hp() => name == "Player" ? Program.player.Hp : Program.playerB.Bp;
        var bar = name == "Player" ? Program.player.HpBar : Program.playerB.BpBar;
        var safe = Program.FloorWithTag("Floor1");
        var spiked = Program.FloorWithTag("Floor2");
        // Landing on Floor1 at full HP keeps 10, and Floor2 costs 3 and plays its sound. Contacts
        // with a downward normal change nothing. Floor1 then gives back 1, and the ceiling costs
        // 3, down to 5.
        Program.Do($"land {name} Floor1");
        Assert.Equal(10, Hp());
        Program.Do($"land {name} Floor2");
        Assert.Equal(7, Hp());
        Assert.Equal(7, Program.Lit(bar));
        Assert.True(spiked.GetComponent<AudioSource>().played);
        body.SendMessage("OnCollisionEnter2D", Program.Contact(spiked, -1));
        body.SendMessage("OnCollisionEnter2D", Program.Contact(safe, -1));
        Assert.Equal(7, Hp());
        Program.Do($"land {name} Floor1");
        Assert.Equal(8, Hp());
        Program.Do($"ceiling {name}");
        Assert.Equal(5, Hp());
        Assert.False(safe.GetComponent<BoxCollider2D>().enabled);
        Assert.True(spiked.GetComponent<BoxCollider2D>().enabled);
        Assert.True(Program.ceiling.GetComponent<AudioSource>().played);
        Assert.False(body.GetComponent<AudioSource>().played);
        // Falling drops HP and the bar to 0, plays the player's own sound and leaves the body at
        // (deadX, -5).
        Program.Do($"fall {name}");
        Assert.Equal(0, Hp());
        Assert.Equal(0, Program.Lit(bar));
        Assert.True(body.GetComponent<AudioSource>().played);
        Assert.Equal(new Vector3(deadX, -5, 0), body.transform.position);
    }

    [Fact]
    public void FloorsRiseAndAreReplacedAtTheTop()
    {
        Play();
        var floors = Program.floorManager.transform;
        // Child 4 is the last floor built, the one at y 4.5.
        var top = floors.GetChild(4);
        var y = top.position.y;
        Program.Do("0.1");
        Assert.Equal(y + 0.2f, top.position.y, 3);
        // Seven more frames carry it past the top, where it is destroyed; at frame end it loses
        // its parent. A new floor then takes index 4 at y -5, with a random x, and rises 0.04 per
        // frame.
        Program.Do("0.14");
        Assert.Null(top.parent);
        Assert.Equal(5, floors.childCount);
        var spawned = floors.GetChild(4);
        Assert.Equal(-5, spawned.position.y);
        Assert.InRange(spawned.position.x, -3.8f, 3.8f);
        Program.Do("0.02");
        Assert.Equal(-4.96f, spawned.position.y, 3);
    }

    [Fact]
    public void EnterReplaysOnlyWhenNoneOrBothHaveDropped()
    {
        Play();
        var first = Program.deathLine;
        // Return while both players are alive reloads the scene, so a new DeathLine exists.
        Program.Do("0.04 Return");
        Assert.NotSame(first, Program.deathLine);
        var second = Program.deathLine;
        Program.Do("fall Player");
        Program.Do("0.04 Return");
        Assert.Same(second, Program.deathLine);
        Assert.Equal(1, Time.timeScale);
        // Once both have fallen, the next frame stops time and shows the replay button. Return
        // then rebuilds the play scene with time running again.
        Program.Do("fall PlayerB");
        Program.Do("0.02");
        Assert.Equal(0, Time.timeScale);
        Assert.True(second.replayButton.activeSelf);
        Assert.Contains("Player (-3.00, -5.00) HP 0 bar 0 | PlayerB (3.00, -5.00) HP 0 bar 0", Program.Status());
        Program.Do("0.04 Return");
        Assert.NotSame(second, Program.deathLine);
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith("time 1 | replay hidden | 地下 0000 階", Program.Status());
    }
}
