/*
 * Shows or hides a food object by toggling its Collider2D and SpriteRenderer together, so a hidden
 * piece is neither drawn nor collided with while its GameObject stays active. It also records a
 * pool id and a pooled flag for whatever code pools it.
 */
using UnityEngine;

public class FoodClient: MonoBehaviour, IHideble
{
    private const string Tag = "HidbleObject";
    
    private int    poolId;
    private bool   isPooled;

    private Collider2D collider2d;
    private SpriteRenderer sprite;
    
    public int PoolId => poolId;
    
    public bool IsPooled => isPooled;

    void Awake()
    {
        // Both components must be on this object, because SetActiveObj uses them directly.
        collider2d = gameObject.GetComponent<Collider2D>();
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    public void SetActiveObj(bool isActive) {
        collider2d.enabled = isActive;
        sprite.enabled = isActive;
    }

    public void SetPoolId(int id) {
        poolId = id;
    }
    
    public void SetIsPooled(bool isPooled) {
        this.isPooled = isPooled;
    }
}
