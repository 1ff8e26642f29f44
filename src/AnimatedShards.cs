/*
 * Throws shard objects from a start point, reusing hidden shards from a pool before instantiating
 * new ones. ThrowShard never adds to active_shards. That list only grows through
 * ShardSet2ActivePool, and only shrinks through ShardSet2Pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnimatedShards : MonoBehaviour {

    public ShardObject shard;
    public Transform start_point;

    public List<ShardObject> pool;
    public List<ShardObject> active_shards;
    public int MaxActiveShards = 20;

    private void Awake() {
        pool = new List<ShardObject>();
    }

    private ShardObject createShard() {
        ShardObject o = Instantiate(shard);
        // SetParent keeps the world transform, which changes the local scale under a scaled
        // parent, so the prefab's local scale is restored.
        var scale = o.transform.localScale;
        o.transform.SetParent(start_point);
        o.transform.localScale = scale;
        return o;
    }

    public void Restart() {
        // Iterates over a copy because ShardSet2Pool removes items from active_shards.
        ShardObject[] active = active_shards.ToArray();
        foreach (ShardObject s in active) {
            ShardSet2Pool(s);
        }
    }
    public void ShardSet2Pool(ShardObject _s) {
        _s.gameObject.SetActive(false);
        active_shards.Remove(_s);
        pool.Add(_s);
    }
    public void ShardSet2ActivePool(ShardObject _s) {
        active_shards.Add(_s);
    }

    public void ClearAll() {
        List<ShardObject> active = new List<ShardObject>();
        active.AddRange(active_shards);
        foreach(ShardObject o in active) {
            o.Gather();
        }
    }

    public void ThrowShard(float _v) {
        if (_v == 0) return;
        if (GameManager.Instance.Scrolls.ScrollCount.ValueInt == 0) return;
        // The check is strict, so with MaxActiveShards at 20 the oldest shard is gathered only
        // once 21 are listed.
        if (active_shards.Count > MaxActiveShards) {
            active_shards[0].Gather();
        }
        ShardObject o;
        if (pool.Count != 0) {
            o = pool[0];
            pool.RemoveAt(0);
            o.gameObject.SetActive(true);
        } else {
            o = createShard();
        }
        o.transform.localPosition = Vector3.zero;
        o.Throw(_v);
    }

}
