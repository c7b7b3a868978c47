using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using lannevan.platform2d;
using UnityEngine;
using Xunit;

// J36: endless segments streamed ahead of a moving camera.
public class SegmentTests : GameTest
{
    Camera cam;
    SpawnManager spawner;
    int ended;

    // A segment 10 long along d, as the editor saved it: edges measured from its two SpawnPoints.
    static GameObject Segment(string name, string tag, Vector3 d)
    {
        var go = new GameObject(name) { tag = tag };
        Make<SpawnPoint>("A", go.transform).transform.localPosition = d * -5;
        Make<SpawnPoint>("B", go.transform).transform.localPosition = d * 5;
        go.AddComponent<SpawnGroup>().CalculateBounds();
        return go;
    }

    void Scene(SpawnDirection dir, Vector3 d, params GroupQueueItem[] queue)
    {
        cam = Make<Camera>("Main Camera");
        cam.orthographic = true;
        cam.tag = "MainCamera";
        foreach (var (path, tag) in new[] { ("Segments/A1", "A"), ("Segments/A2", "A"), ("Segments/B1", "B"), ("Other/C1", "C") })
            Host.RegisterResource(path, Segment(path.Split('/')[1], tag, d));
        Segment("Start", "Untagged", d);
        spawner = Make<SpawnManager>("Spawner");
        spawner.m_queue = queue.ToList();
        var f = BindingFlags.NonPublic | BindingFlags.Instance;
        typeof(SpawnManager).GetField("_spawnDirection", f).SetValue(spawner, dir);
        typeof(SpawnManager).GetField("_prefabLocation", f).SetValue(spawner, "Assets/Resources/Segments");
        spawner.segmentsEnded.Connect(() => ended++);
    }

    // Moves the camera frame by frame; returns the segments in the order they appeared.
    List<SpawnGroup> Fly(Vector3 step, int frames, System.Action check = null)
    {
        var seen = new List<SpawnGroup>();
        for (int i = 0; i < frames; i++, cam.transform.position += step)
        {
            Host.Step();
            check?.Invoke();
            seen.AddRange(Object.FindObjectsOfType<SpawnGroup>().Where(g => !seen.Contains(g)));
        }
        return seen;
    }

    // The queued tags spawn edge to edge before the view's far edge comes within the spawn distance of the
    // furthest segment, a tag's prefabs don't repeat back to back, passed segments go, and the end is signalled.
    [Theory]
    [InlineData(SpawnDirection.Right, 1, 0)]
    [InlineData(SpawnDirection.Left, -1, 0)]
    [InlineData(SpawnDirection.Up, 0, 1)]
    public void SegmentsSpawnAheadAndGoBehind(SpawnDirection dir, int dx, int dy)
    {
        var d = new Vector3(dx, dy);
        Scene(dir, d, new GroupQueueItem(3, "A"), new GroupQueueItem(1, "B"));
        var seen = Fly(d * 0.5f, 90, () =>
        {
            float gap = Vector3.Dot(spawner.GetFurthest().transform.position - cam.transform.position, d) + 5 - cam.orthographicSize * (dx != 0 ? cam.aspect : 1);
            Assert.True(spawner.m_queue.Count == 0 || gap > spawner.distanceOffscreenToSpawn && ended == 0, "gap " + gap);
        });
        Assert.Equal(new[] { "Untagged", "A", "A", "A", "B" }, seen.Select(g => g.tag));
        for (int i = 1; i < seen.Count; i++) Assert.Equal(10f * i, Vector3.Dot(seen[i].transform.position, d), 3);
        for (int i = 2; i < 4; i++) Assert.NotEqual(seen[i].name, seen[i - 1].name);
        Assert.True(seen[0] == null && seen[1] == null && seen[4] != null && ended == 1);
    }

    [Fact]
    public void QueueRules()
    {
        // A tag with no prefab under the manager's location (C is elsewhere) spawns nothing and warns.
        Scene(SpawnDirection.Right, Vector3.right, new GroupQueueItem(1, "C"));
        Assert.Single(Fly(Vector3.right, 10));
        Assert.Contains("Warning: No prefabs with tag: C exist.", Debug.Logs);
        // A negative repeat never completes: its tag keeps coming and the queue never ends.
        RestartGame();
        ended = 0;
        Scene(SpawnDirection.Right, Vector3.right, new GroupQueueItem(-1, "B"), new GroupQueueItem(1, "A"));
        Assert.Equal(11, Fly(Vector3.right, 100).Count(g => g.tag == "B"));
        Assert.Equal(0, ended);
    }
}
