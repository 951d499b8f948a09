/*
 * Exercises Run_ObjectPool, Run_RoadManger, Run_Road, Run_GameObjectManger and
 * Run_GameObjectPointsData on objects created directly, with no scene built. Prefab places each
 * template under an inactive holder, so the templates stay out of play while the pool and roads
 * make copies of them. The pool tests depend on the prefab name and on whether the editor is
 * playing. The road tests cover index guards, group clamping, placement by background length and
 * the replacement of shown item points.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PoolAndTrackDataTests : GameTest
{
    /// <summary>
    /// The holder is deactivated before the child is added, so the template is inactive in the
    /// hierarchy while its own activeSelf stays true. Each call makes its own holder, so several
    /// prefabs may share one name.
    /// </summary>
    static T Prefab<T>(string name) where T : Component, new()
    {
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject go = new GameObject(name);
        go.transform.parent = holder.transform;
        return go.AddComponent<T>();
    }

    [Fact]
    public void PoolHandsBackTheHiddenInstanceForTheSamePrefabName()
    {
        Run_GameObject prefab = Prefab<Run_GameObject>("Coin");
        Run_GameObject coin = Run_ObjectPool.inter.AddObject(prefab);
        // Hiding deactivates the instance but keeps it. The next request for the same prefab name
        // must then return that same instance, active again.
        Run_ObjectPool.inter.HideObject(coin);
        Assert.False(coin.gameObject.activeSelf);
        Assert.Same(coin, Run_ObjectPool.inter.AddObject(prefab));
        Assert.True(coin.gameObject.activeSelf);
    }

    [Fact]
    public void HidingAnInstanceTwicePoolsItOnce()
    {
        Run_GameObject prefab = Prefab<Run_GameObject>("Coin");
        Run_GameObject coin = Run_ObjectPool.inter.AddObject(prefab);
        // A second hide must not pool the instance twice; if it did, both requests below would
        // return coin.
        Run_ObjectPool.inter.HideObject(coin);
        Run_ObjectPool.inter.HideObject(coin);
        Run_GameObject first = Run_ObjectPool.inter.AddObject(prefab);
        Run_GameObject second = Run_ObjectPool.inter.AddObject(prefab);
        Assert.Same(coin, first);
        Assert.NotSame(first, second);
    }

    [Fact]
    public void EditModeInstantiatesEachTimeAndHideDestroys()
    {
        // In the editor while not playing, the pool makes a new instance on every request and
        // HideObject destroys it, which Unity's overloaded == reports as null.
        Application.isEditor = true;
        Application.isPlaying = false;
        Run_GameObject prefab = Prefab<Run_GameObject>("Coin");
        Run_GameObject coin = Run_ObjectPool.inter.AddObject(prefab);
        Assert.NotSame(coin, Run_ObjectPool.inter.AddObject(prefab));
        Run_ObjectPool.inter.HideObject(coin);
        Assert.True(coin == null);
    }

    [Fact]
    public void RoadMangerSkipsNullAndDuplicatesAndGuardsItsIndices()
    {
        Run_RoadManger manager = new GameObject("Track").AddComponent<Run_RoadManger>();
        Run_Road a = new GameObject("A").AddComponent<Run_Road>();
        Run_Road b = new GameObject("B").AddComponent<Run_Road>();
        // null is skipped and the second a is a duplicate, so each list ends up holding only a and
        // b.
        foreach (Run_Road road in new[] { null, a, a, b })
        {
            manager.AddRoad(road);
            manager.AddStartRoad(road);
        }
        Assert.Equal(2, manager.roadsCount);
        Assert.Equal(2, manager.startRoadsCount);

        // Index 2 is past the end of two roads, so the removal does nothing and SwtichRoads
        // refuses both 2 and -1. Only the swap of 0 and 1 succeeds, which puts b first.
        manager.RemoveRoadAt(2);
        Assert.Equal(2, manager.roadsCount);
        Assert.False(manager.SwtichRoads(0, 2));
        Assert.False(manager.SwtichRoads(-1, 1));
        Assert.True(manager.SwtichRoads(0, 1));
        Assert.Same(b, manager.GetRoad(0));
        Assert.Same(a, manager.GetRoad(1));
    }

    [Fact]
    public void ShowGroupIdIsClampedToTheRoadsGroups()
    {
        Run_Road road = new GameObject("Road").AddComponent<Run_Road>();
        // With no groups, any id reads back as 0. With two groups, 5 clamps to the last index 1
        // and -2 clamps to 0.
        road.showGroupID = 3;
        Assert.Equal(0, road.showGroupID);
        road.AddPointsDataGroup();
        road.AddPointsDataGroup();
        road.showGroupID = 5;
        Assert.Equal(1, road.showGroupID);
        road.showGroupID = -2;
        Assert.Equal(0, road.showGroupID);
    }

    [Fact]
    public void BridgePutsTheRoadAtTheOtherRoadsEnd()
    {
        Run_Road first = new GameObject("First").AddComponent<Run_Road>();
        Run_Road next = new GameObject("Next").AddComponent<Run_Road>();
        first.transform.position = new Vector3(0f, 0f, 10f);
        // Worked numbers: with first at z 10 and no background, next is placed at 26, 16 beyond
        // it. With a 20-long background on first, next is placed at 30, so the background length
        // sets the gap.
        next.Bridge(first);
        Assert.Equal(26f, next.transform.position.z, 4);

        Run_RoadBackground background = Prefab<Run_RoadBackground>("Ground");
        background.length = 20f;
        first.roadBackground = background;
        next.Bridge(first);
        Assert.Equal(30f, next.transform.position.z, 4);
    }

    [Fact]
    public void ShowItemsReplacesThePointsAndHideItemsClearsThem()
    {
        Run_Road road = new GameObject("Road").AddComponent<Run_Road>();
        road.AddPointsDataGroup();
        Run_GameObjectPointsData data = new Run_GameObjectPointsData { runGameObject = Prefab<Run_GameObject>("Coin") };
        road.GetPointsDataGroup(0).AddPointsData(data);

        // Each ShowItems call replaces the shown points. The first point object is destroyed (null
        // by Unity's ==), and a single new one holding a coin instance takes its place.
        road.ShowItems();
        Run_GameObjectPoints first = Assert.Single(road.showGameObjectPoints);
        Assert.True(first.initRunGameObject != null);
        road.ShowItems();
        Assert.NotSame(first, Assert.Single(road.showGameObjectPoints));
        Assert.True(first == null);

        Run_GameObject coin = road.showGameObjectPoints[0].initRunGameObject;
        // HideItems empties the list and hides the coin rather than destroying it, as activeSelf
        // false shows.
        road.HideItems();
        Assert.Empty(road.showGameObjectPoints);
        Assert.False(coin.gameObject.activeSelf);
    }

    [Fact]
    public void RemoveObjectDropsTheTargetAndEveryDestroyedEntry()
    {
        Run_GameObjectManger manager = new GameObject("Game").AddComponent<Run_GameObjectManger>();
        Run_Obstacle o1 = Prefab<Run_Obstacle>("O"), dead = Prefab<Run_Obstacle>("O"), o2 = Prefab<Run_Obstacle>("O"), o3 = Prefab<Run_Obstacle>("O");
        Run_Props d1 = Prefab<Run_Props>("P"), d2 = Prefab<Run_Props>("P"), p1 = Prefab<Run_Props>("P");
        foreach (Run_Obstacle o in new[] { o1, dead, o2, o3 })
        {
            manager.AddObstacles(o);
        }
        foreach (Run_Props p in new[] { d1, d2, p1 })
        {
            manager.AddProps(p);
        }
        // Destroying dead, d1 and d2 leaves destroyed entries in the lists. RemoveObject(o2) must
        // drop them as well as o2 and keep o1, o3 and p1 in order. d1 and d2 sit next to each
        // other, which checks that no entry after a removed one is skipped.
        foreach (Component c in new Component[] { dead, d1, d2 })
        {
            Object.DestroyImmediate(c.gameObject);
        }

        manager.RemoveObject(o2);
        Assert.Equal(new List<Run_Obstacle> { o1, o3 }, manager.getObstacles);
        Assert.Equal(new List<Run_Props> { p1 }, manager.getProps);
    }

    [Fact]
    public void PointsDataCopyTakesOnlyTheObjectAndTheMoveFlag()
    {
        Run_GameObject block = Prefab<Run_GameObject>("Block");
        // Only runGameObject and isMove come from the source. The copy is expected to hold
        // startMoveDis 73 and moveSpeed 15, not the source's 10 and 3, and its own transform stays
        // at z 0.
        Run_GameObjectPointsData source = new Run_GameObjectPointsData { runGameObject = block, isMove = true, startMoveDis = 10f, moveSpeed = 3f };
        source.runGameObjectTransform.position = new Vector3(1f, 2f, 3f);
        Run_GameObjectPointsData copy = new Run_GameObjectPointsData();
        copy.Copy(source);

        Assert.Same(block, copy.runGameObject);
        Assert.True(copy.isMove);
        Assert.Equal(73f, copy.startMoveDis, 4);
        Assert.Equal(15f, copy.moveSpeed, 4);
        Assert.Equal(0f, copy.runGameObjectTransform.position.z, 4);
    }
}
