/*
 * Exercises the EduUtils helpers by building small scenes inside Engine.Load, driving them through
 * Input settings with Engine.Frame or Engine.Run, and asserting what the helpers report or return.
 * Make places an object in world coordinates under an optional parent, and Press turns one pointer
 * state into one frame.
 */
using System.Collections.Generic;
using System.Linq;
using EduUtils.Events;
using EduUtils.GameUtil;
using EduUtils.Visual;
using UnityEngine;
using Xunit;

/// <summary>The rules of the maker's library that the games rest on, run on the engine stand-in.</summary>
public class EduUtilsTest
{
    /// <summary>
    /// The parent is set before the position, so x and y are world coordinates that the position
    /// setter turns into local ones under the parent.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>
    /// Each call is one frame with the pointer at (x, y) and the left button held or released.
    /// </summary>
    static void Press(float x, float y, bool down)
    {
        Input.SetPointer(new Vector2(x, y));
        Input.SetMouseButton(0, down);
        Engine.Frame();
    }

    [Fact]
    public void RandomizerDrawsBothBoundsAndUniqueDrawsCoverEveryValueBeforeARepeat()
    {
        // Seeding Random keeps this test's draws the same on every run.
        Random.InitState(3);
        var unique = new Randomizer(2, 5, true);
        // A call with false asks for nothing more: a unique randomizer stays unique.
        for (int cycle = 0; cycle < 3; cycle++)
            Assert.Equal(new[] { 2, 3, 4, 5 }, Enumerable.Range(0, 4).Select(i => cycle == 0 ? unique.getRandom() : unique.getRandom(false)).OrderBy(v => v));

        // A repeating randomizer may give a value twice, yet 100 draws still reach both bounds;
        // passing true then makes four draws a permutation of 2 to 5.
        var repeating = new Randomizer(2, 5, false);
        List<int> drawn = Enumerable.Range(0, 100).Select(i => repeating.getRandom()).ToList();
        Assert.Equal(new[] { 2, 3, 4, 5 }, drawn.Distinct().OrderBy(v => v));
        Assert.Equal(new[] { 2, 3, 4, 5 }, Enumerable.Range(0, 4).Select(i => repeating.getRandom(true)).OrderBy(v => v));

        // Given an array of three, the randomizer draws its indices 0 to 2, not its elements.
        var items = new Randomizer(new GameObject[3], true);
        Assert.Equal(new[] { 0, 1, 2 }, Enumerable.Range(0, 3).Select(i => items.getRandom()).OrderBy(v => v));
    }

    [Fact]
    public void ObjectSequenceStartsAtTheShownChildAndShowsOneAtATime()
    {
        ObjectSequence sequence = null;
        Engine.Load(() =>
        {
            sequence = Make("sequence").AddComponent<ObjectSequence>();
            for (int i = 0; i < 3; i++)
                Make("child" + i, parent: sequence.transform).SetActive(i == 1);
        });
        // Child 1 was the only active child when the scene loaded, so the sequence starts there.
        Assert.Equal(1u, sequence.CurrentChildIndex);

        sequence.setCurrentChildIndex(2);
        Assert.Equal(new[] { false, false, true }, sequence.children.Select(c => c.activeSelf));
        Assert.Equal("child2", sequence.CurrentChild.name);
        Assert.Equal(2u, sequence.CurrentChildIndex);
    }

    [Fact]
    public void LifeHudCountsDownToZero()
    {
        LifeHUD hud = null;
        Engine.Load(() =>
        {
            hud = Make("lives").AddComponent<LifeHUD>();
            for (int i = 0; i < 3; i++)
                Make("life", parent: hud.transform);
        });
        // Three lives count down 2, 1, 0, and a call at zero stays at 0.
        Assert.Equal(new[] { 2, 1, 0, 0 }, Enumerable.Range(0, 4).Select(i => hud.decreaseLifes()));
        Assert.All(hud.transform.Cast<Transform>(), life => Assert.False(life.gameObject.activeSelf));
    }

    [Fact]
    public void MouseEventsComeOnPressAndOnReleaseOverTheSameCollider()
    {
        var events = new List<string>();
        Engine.Load(() =>
        {
            GameObject button = Make("button", 2, 0);
            button.AddComponent<BoxCollider2D>();
            button.AddComponent<MouseEventSystem>().MouseEvent += (target, type) => events.Add(target.name + " " + type);
            GameObject sequence = Make("sequence", -2, 0);
            sequence.AddComponent<CircleCollider2D>();
            sequence.AddComponent<ObjectSequence>();
            sequence.AddComponent<SequenceMouseEvent>().MouseEvent += (target, type) => events.Add(target.name + " " + type);
        });
        // The default box is 1 by 1, so (2.2, 0.2) is still on the button and the release is a
        // click; the circle of radius 0.5 at (-2, 0) is pressed but released off it at (0, 0), so
        // no click; a press over nothing then a release on the button sends nothing.
        Press(2, 0, true);
        Press(2.2f, 0.2f, false);
        Press(-2, 0, true);
        Press(0, 0, false);
        Press(0, 0, true);
        Press(2, 0, false);
        Assert.Equal(new[] { "button MOUSE_DOWN", "button MOUSE_CLICK", "sequence MOUSE_DOWN" }, events);
    }

    [Fact]
    public void ColliderEventsComeOnceWhenABodyLandsOrEntersATrigger()
    {
        var events = new List<string>();
        Engine.Load(() =>
        {
            GameObject ball = Make("ball", 0, 3);
            ball.AddComponent<Rigidbody2D>();
            ball.AddComponent<CircleCollider2D>();
            var ballEvents = ball.AddComponent<ColliderEventSystem>();
            ballEvents.ColliderEntered += (self, other) => events.Add(self.name + " hit " + other.name);
            ballEvents.TriggerEntered += (self, other) => events.Add(self.name + " entered " + other.name);
            Make("zone", 0, 1.5f).AddComponent<BoxCollider2D>().isTrigger = true;
            Make("floor", 0, 0).AddComponent<BoxCollider2D>();
        });
        // The ball's bottom starts at 2.5, crosses the zone's top at 2 after about 0.32 s and
        // reaches the floor's top at 0.5 after about 0.64 s; it rests there for the rest of the 2
        // s yet is reported once, as Physics2D.Step skips pairs already in contact.
        Engine.Run(2);
        Assert.Equal(new[] { "ball entered zone", "ball hit floor" }, events);
    }

    [Fact]
    public void KeyboardEventsReportAddedKeysAndMappedOnesAsTheirTargets()
    {
        var events = new List<string>();
        Engine.Load(() =>
        {
            var keyboard = Make("keyboard").AddComponent<KeyboardEventSystem>();
            keyboard.addKey(KeyCode.Space);
            keyboard.addMap(KeyCode.A, KeyCode.LeftArrow);
            keyboard.KeyBoardEvent += (type, key) => events.Add(type + " " + key);
        });
        // A is mapped to LeftArrow and reported as it; W was never added and sends nothing.
        foreach (KeyCode key in new[] { KeyCode.A, KeyCode.Space, KeyCode.W })
        {
            Input.SetKey(key, true);
            Engine.Frame();
            Input.SetKey(key, false);
            Engine.Frame();
        }
        Assert.Equal(new[] { "DOWN LeftArrow", "UP LeftArrow", "DOWN Space", "UP Space" }, events);
    }

    [Fact]
    public void ParticleSystemCleanerReportsDoneOnceAndRemovesItsObject()
    {
        int done = 0;
        ParticleSystemCleaner effect = null;
        Engine.Load(() =>
        {
            GameObject prefab = Engine.Prefab(Make("effect"));
            prefab.AddComponent<ParticleSystem>().duration = 0.5f;
            effect = Object.Instantiate(prefab.AddComponent<ParticleSystemCleaner>());
            effect.ParticleSystemDone += e => done++;
        });
        // The effect lasts 0.5 s: nothing is reported at 0.3 s, one report comes by 0.8 s, and by
        // then the copied object is gone.
        Engine.Run(0.3f);
        Assert.Equal(0, done);
        Engine.Run(0.5f);
        Assert.Equal(1, done);
        Assert.True(effect == null);
    }
}
