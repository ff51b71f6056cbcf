/*
 * Runs the road generator inside this process and checks its rules on the live objects: tile
 * layout and recycling, the coin pool, and scenery placement. NewGame boots the engine once for
 * the whole class, then starts a fresh game for each test with the car switched off, so the road
 * moves only when Advance moves it. Advance picks a new current tile and runs a single frame,
 * which lets the map catch up. The xUnit "engine" collection keeps these tests from running in
 * parallel with the other in-process tests that use the same static engine state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The road's rules, on the Main scene of the start run in this process.</summary>
[Collection("engine")]
public class MapRules
{
    /// <summary>
    /// Shared by every test in the class, so Boot runs only on the first call and later tests reuse
    /// the booted engine.
    /// </summary>
    static bool s_booted;

    static MapMgr NewGame()
    {
        if (!s_booted)
        {
            // A fresh data folder and the fixed seed 3 make the road layout the same on every run.
            Program.Boot(new[] { "--data", Host.NewData("{\"GameTime\":41}"), "--seed", "3" });
            Program.Frames(2);
            s_booted = true;
        }
        Game.s_instance.DoStartGame();
        Program.Frames(0.1f);
        // With the car off it neither moves nor crashes, so only Advance changes the current tile.
        Car.s_car.enabled = false;
        return MapMgr.s_instance;
    }

    /// <summary>Moves the current tile forward as if the car drove on.</summary>
    static Road Advance(MapMgr map)
    {
        // Taking the fifth tile from the end puts the current tile near the front of the road, so
        // the next frame must add tiles ahead and recycle those left behind.
        Road.s_curRoad = map.m_listCurrentRoads[map.m_listCurrentRoads.Count - 5];
        Engine.Frame();
        return Road.s_curRoad;
    }

    [Fact]
    public void Tiles_never_overlap_and_those_far_behind_are_recycled()
    {
        var map = NewGame();
        var seen = new HashSet<Road>();
        for (int step = 0; step < 40; step++)
        {
            var before = map.m_listCurrentRoads.ToList();
            var cur = Advance(map);
            var roads = map.m_listCurrentRoads;
            Assert.Equal(map.m_roadNum, roads.Count);
            // Every tile must lie no more than 6 ids behind the current one and no more than
            // m_roadNum ids ahead of it; for example, with the current id at 20, ids 14 through 20
            // + m_roadNum pass.
            Assert.All(roads, r => Assert.InRange(cur.m_id - r.m_id, -map.m_roadNum, 6));
            // A tile that fell more than 6 behind must be hidden, unless its object was reused and
            // now carries an id ahead of the current one.
            foreach (var old in before.Where(r => cur.m_id - r.m_id > 6))
                Assert.True(!old.gameObject.activeSelf || old.m_id > cur.m_id);
            for (int i = 0; i < roads.Count; i++)
                for (int j = i + 1; j < roads.Count; j++)
                    Assert.False(roads[i].IsCrash(roads[j]), "tiles " + roads[i].m_id + " and " + roads[j].m_id + " overlap");
            seen.UnionWith(roads);
        }
        // Forty steps with no reuse would give at least 40 distinct Road objects.
        Assert.True(seen.Count < 40, "recycled tiles are used again");
        // A copy of a live tile sits exactly on it, so IsOk has to reject it.
        Assert.False(map.IsOk(Object.Instantiate(map.m_listCurrentRoads[3])));
    }

    [Fact]
    public void A_coin_goes_back_to_the_pool_when_eaten_or_when_its_tile_is_recycled()
    {
        var map = NewGame();
        // The pool is private, so it is read through reflection.
        var pool = (Queue<Gold>)typeof(MapMgr).GetField("m_queueGold", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(map);
        map.m_goldRate = 1;
        while (map.m_listCurrentRoads.Count(r => r.m_gold != null) < 2) Advance(map);
        int free = pool.Count;
        var road = map.m_listCurrentRoads.Last(r => r.m_gold != null);
        var gold = road.m_gold;
        int money = Game.s_instance.Money;
        Game.s_instance.OnEatGold(gold);
        Assert.Equal(free + 1, pool.Count);
        Assert.Null(road.m_gold);
        Assert.Equal(money + 1, Game.s_instance.Money);

        // With the rate at 0, new tiles take no coins from the pool, so its count changes only
        // through the coin under test.
        map.m_goldRate = 0;
        var other = map.m_listCurrentRoads.First(r => r.m_gold != null);
        while (map.m_listCurrentRoads.Contains(other) && other.m_gold != null) Advance(map);
        // Two more than before: the coin that was eaten and the one whose tile was recycled.
        Assert.Equal(free + 2, pool.Count);
        Assert.Contains(gold, pool);
    }

    [Fact]
    public void Scenery_is_kept_off_the_road_and_off_other_scenery()
    {
        var map = NewGame();
        System.Func<IEnumerable<Bounds>> shown = () => map.m_objGenerator.gameObject.GetComponentsInChildren<SpriteRenderer>().Select(sr => sr.bounds);
        var scenery = shown().ToList();
        for (int step = 0; step < 20; step++)
        {
            Advance(map);
            // Bounds already seen are removed, leaving only the scenery placed in this step.
            var placed = shown().Except(scenery).ToList();
            foreach (var b in placed)
                Assert.DoesNotContain(map.m_listCurrentRoads, r => r.GetBounds().Intersects(b));
            scenery.AddRange(placed);
        }
        Assert.NotEmpty(scenery);
        // Every pair of scenery items ever placed is checked, not just those from the same step.
        for (int i = 0; i < scenery.Count; i++)
            for (int j = i + 1; j < scenery.Count; j++)
                Assert.False(scenery[i].Intersects(scenery[j]));
    }
}
