using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets the example's scene, built anew, with its own empty PlayerPrefs file.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected GameScene s;
    protected GameManager gm => s.gm;

    protected SceneTest()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(3);
    }

    public void Dispose() => PlayerPrefs.DeleteAll();

    /// <summary>Builds the scene and runs its first frame (GameManager.Start).</summary>
    protected void Start()
    {
        s = GameScene.Build();
        s.Step();
    }

    /// <summary>Starts, plays and lands on the first platform.</summary>
    protected void Play()
    {
        Start();
        gm.PlayGame();
        s.StepFor(3f, () => s.player.IsOnTile);
    }

    /// <summary>Jumps to the next platform and waits until standing again.</summary>
    protected GameObject Climb()
    {
        GameObject target = gm.NextTile;
        s.JumpTo(target);
        s.StepFor(5f, () => s.player.IsOnTile);
        return target;
    }

    /// <summary>From now on only that platform kind (a GameSettings field) is drawn.</summary>
    protected void OnlyKind(string kind)
    {
        foreach (var f in typeof(GameSettings).GetFields().Where(f => f.FieldType == typeof(TileSetting)))
            ((TileSetting)f.GetValue(gm.Advance)).weight = f.Name == kind ? 10f : 0f;
    }

    /// <summary>Climbs onto a platform of that kind and returns it.</summary>
    protected GameObject LandOn(string kind)
    {
        OnlyKind(kind);
        Climb();
        return Climb();
    }

    /// <summary>CreateTile at that height, sending the oldest platform back so the pool lasts.</summary>
    protected GameObject Create(float height)
    {
        GameObject old = gm.NextTile;
        gm.Height = height;
        gm.CreateTile();
        old.GetComponent<Tile>().RecycleTile();
        return gm.NextTile;
    }

    /// <summary>Steps through a multi-jump; each hop must land on the platform it aimed at.</summary>
    protected int Hops()
    {
        int hops = 0;
        GameObject aim = null, landed = gm.CurrentTile;
        s.StepFor(10f, () =>
        {
            if (gm.IsNjumping_n && aim == null)
                aim = gm.NextTile;
            if (gm.CurrentTile != landed)
            {
                Assert.Same(aim, gm.CurrentTile);
                (landed, aim) = (gm.CurrentTile, null);
                hops++;
            }
            return !gm.IsNjumping;
        });
        return hops;
    }

    /// <summary>Places a coin or an item with the next platform and moves the player onto it.</summary>
    protected GameObject PlaceAndTouch<T>(float height) where T : PoolObject
    {
        Create(height);
        GameObject placed = gm.parent.GetComponentsInChildren<T>().Single().gameObject;
        s.body.gravityScale = 0f;
        s.player.transform.position = placed.transform.position;
        s.Step();
        return placed;
    }

    protected static int Kind(GameObject tile) => tile.GetComponent<Tile>().tileType;

    /// <summary>Delivers a trigger contact between the player and that object, as the engine does.</summary>
    protected void Touch(GameObject other)
    {
        s.player.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
        other.SendMessage("OnTriggerEnter2D", s.box);
    }
}
