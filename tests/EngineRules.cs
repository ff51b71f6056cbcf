/*
 * Calls game classes directly in the test process to check the rules that the end-to-end jobs
 * depend on: the opened-car list and its cloud merge, the record, the int wrapper, angle
 * formatting, FixPara's step toward a target and where corners may be placed. Tests that use
 * PlayerPrefs take the s_prefs lock and point persistentDataPath at a folder from Host.NewData
 * first, because PlayerPrefs is static and shared by the whole process. MapWith builds a MapMgr by
 * hand, and the corner tests query it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// DisableParallelization keeps this collection from running alongside other collections, which
/// matters because the tested classes share static engine state such as PlayerPrefs.
/// </summary>
[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>Rules of the first commit's code that the jobs rest on, run in this process.</summary>
[Collection("engine")]
public class EngineRules
{
    /// <summary>
    /// It is public, so code outside this class can take the same lock around PlayerPrefs.
    /// </summary>
    public static readonly object s_prefs = new object();

    static void FreshPrefs()
    {
        // PlayerPrefs reloads its values whenever persistentDataPath changes, so this swaps in the
        // prefs of the new folder instead of whatever an earlier test saved.
        Application.persistentDataPath = Host.NewData();
    }

    [Fact]
    public void CarInventory_parses_the_opened_list_and_merges_with_the_cloud()
    {
        lock (s_prefs)
        {
            FreshPrefs();
            CarInventory.Init();
            // With no openedCar saved, only car 0 counts as open.
            Assert.Equal(new[] { 0 }, CarInventory.s_instance.m_setCurrentOpened.ToArray());
            PlayerPrefs.SetString("openedCar", "3,7");
            CarInventory.Init();
            Assert.True(CarInventory.s_instance.HasOpen(0) && CarInventory.s_instance.HasOpen(3) && CarInventory.s_instance.HasOpen(7));
            Assert.False(CarInventory.s_instance.HasOpen(5));

            // The local list has cars the cloud lacks: merged, saved, and an upload is asked for.
            string res = "0,5";
            // Local 0,3,7 against cloud 0,5: the union 0,3,5,7 is written back into res and saved
            // as openedCar, and true asks for an upload because 3 and 7 were missing from the
            // cloud. The order is not fixed, so the result is sorted before it is compared.
            Assert.True(CarInventory.s_instance.SyncData(ref res));
            Assert.Equal(new[] { 0, 3, 5, 7 }, res.Split(',').Select(int.Parse).OrderBy(i => i).ToArray());
            Assert.Equal(res, PlayerPrefs.GetString("openedCar", ""));
            // The cloud already has every local car: nothing to upload.
            res = "0,3,5,7,9";
            // The cloud list already holds 0, 3, 5 and 7, so nothing needs uploading; its extra
            // car 9 is still added locally.
            Assert.False(CarInventory.s_instance.SyncData(ref res));
            Assert.True(CarInventory.s_instance.HasOpen(9));
        }
    }

    [Fact]
    public void Only_a_strictly_higher_score_is_a_new_record()
    {
        lock (s_prefs)
        {
            FreshPrefs();
            // CheckNewRecord both tests and saves: 5 and 4 leave the record at 5, while 6 returns
            // true and GetRecord then reads 6.
            ScoreMgr.s_instance.SaveRecord(5);
            Assert.False(ScoreMgr.s_instance.CheckNewRecord(5));
            Assert.False(ScoreMgr.s_instance.CheckNewRecord(4));
            Assert.Equal(5, ScoreMgr.s_instance.GetRecord());
            Assert.True(ScoreMgr.s_instance.CheckNewRecord(6));
            Assert.Equal(6, ScoreMgr.s_instance.GetRecord());
        }
    }

    [Fact]
    public void AntiHackInt_reads_back_the_value_set()
    {
        // Both int extremes and a negative are included, so whatever sAntiHackInt stores
        // internally must give back the whole int range.
        foreach (var v in new[] { 0, 1, 66666, -300, int.MaxValue, int.MinValue })
        {
            var a = new sAntiHackInt();
            a.Int = v;
            Assert.Equal(v, a.Int);
        }
        Assert.Equal(0, new sAntiHackInt().Int);
    }

    [Fact]
    public void Angles_are_formatted_into_0_to_360()
    {
        // Whole turns are added or taken away: -370 + 360 + 360 = 350, and 450 - 360 = 90.
        Assert.Equal(350f, Define.GetFormatEuler(-370));
        Assert.Equal(270f, Define.GetFormatEuler(-90));
        Assert.Equal(90f, Define.GetFormatEuler(450));
        Assert.Equal(45f, Define.GetFormatEuler(45));
    }

    [Fact]
    public void FixPara_moves_toward_the_gap_without_passing_it()
    {
        var car = new GameObject("car").AddComponent<Car>();
        // Expected results: from 0, a step of 2 toward 5 gives 2; from 4 the step would reach 6,
        // past 5, so 5; from 1 toward 0 the result is 0 even though the step is +2; from -3 the
        // step lands exactly on -1.
        Assert.Equal(2f, car.FixPara(0, 2, 5));
        Assert.Equal(5f, car.FixPara(4, 2, 5));
        Assert.Equal(3f, car.FixPara(5, -2, 0));
        Assert.Equal(0f, car.FixPara(1, 2, 0));
        Assert.Equal(-1f, car.FixPara(-3, 2, -1));
    }

    /// <summary>
    /// Builds a MapMgr with no road pieces and no gold pool, then appends one Road per flag, where
    /// true marks a corner, so CanAddCorner and GetCornerType see exactly that road history.
    /// </summary>
    static MapMgr MapWith(params bool[] corners)
    {
        var map = new GameObject("map").AddComponent<MapMgr>();
        map.m_roadNum = 0;
        map.m_arrGoldPool = new Gold[0];
        // Start is private, as Unity message methods usually are, so it is called by reflection to
        // set the map up before roads are added.
        typeof(MapMgr).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(map, null);
        foreach (var c in corners)
        {
            var road = new GameObject("road").AddComponent<Road>();
            road.m_isCorner = c;
            map.m_listCurrentRoads.Add(road);
        }
        return map;
    }

    [Fact]
    public void Corners_need_the_start_straights_and_two_straights_between()
    {
        // Two straights at the start are too few and three are enough; after a corner, one
        // straight is not enough and two are.
        Assert.False(MapWith(false, false).CanAddCorner());
        Assert.True(MapWith(false, false, false).CanAddCorner());
        Assert.False(MapWith(false, false, false, true).CanAddCorner());
        Assert.False(MapWith(false, false, false, true, false).CanAddCorner());
        Assert.True(MapWith(false, false, false, true, false, false).CanAddCorner());
    }

    [Fact]
    public void The_same_corner_never_comes_three_times_running()
    {
        var map = MapWith();
        // 300 draws are enough that both types are expected to appear, and any run of three would
        // very likely show up.
        var types = Enumerable.Range(0, 300).Select(i => map.GetCornerType()).ToList();
        Assert.All(types, t => Assert.InRange(t, 1, 2));
        for (int i = 2; i < types.Count; i++)
            Assert.False(types[i] == types[i - 1] && types[i] == types[i - 2], "three " + types[i] + " at " + i);
        Assert.Contains(1, types);
        Assert.Contains(2, types);
    }
}
