/*
 * Links a spawned effect to its pool and id, and returns it there, or destroys it when no pool was
 * set.
 */
using UnityEngine;

public class EffectPoolObject : MonoBehaviour {
    private IEffectsPool pool;
    private int           id;

    public void Setup(IEffectsPool pool, int id) {
        this.pool = pool;
        this.id   = id;
    }

    public void ReturnToPool() {
        if (pool != null) {
            pool.Despawn(this, id);
        } else {
            Destroy(gameObject);
        }
    }
}
