/*
 * Models a circular body whose diameter is the transform's x scale. Setting the size rescales the
 * object uniformly and passes the size to an IBodyRenderer for layer ordering. The area-based
 * setters turn an area into a radius through MathfGeometry, and then into a diameter, so growth by
 * area and growth by size stay consistent.
 */
using UnityEngine;

public class Body : MonoBehaviour, IBody {
    public float        Radius              => size * 0.5f;
    public float        Size                => size;
    public float        Area                => MathfGeometry.CircleAreaFromRadius(Radius);
    public Vector2      Position            => cashedTransform.position;
    public GameObject   GameObject          => cashedGameObject;

    protected float             size;

    protected Transform         cashedTransform;
    protected GameObject        cashedGameObject;
    protected IBodyRenderer     bodyRenderer;

    protected virtual void Awake () {
        cashedTransform     = transform;
        cashedGameObject    = gameObject;
        // Size is read from the scene scale, so a prefab's x scale becomes its starting diameter;
        // an IBodyRenderer must sit on the same object, because UpdateSize uses it right away.
        size                = cashedTransform.localScale.x;
        bodyRenderer        = GetComponent<IBodyRenderer>();
        
        UpdateSize();
    }


    public virtual void SetSize(float size) {
        this.size = size;
        UpdateSize();
    }

    public virtual void SetSizeArea(float area) {
        float newRadius = MathfGeometry.CircleRadiusFromArea(area);
        // newRadius + newRadius is the diameter, which is the value SetSize expects.
        SetSize(newRadius + newRadius);
    }

    public virtual void ChangeSizeArea(float deltaArea) {
        SetSizeArea(Area + deltaArea);
    }
    
    public virtual void SetPosition(Vector2 position) {
        cashedTransform.position = position;
    }

    protected virtual void UpdateSize() {
        //Set scale
        cashedTransform.localScale      = Vector3.one * size;
        
        bodyRenderer.SetLayerOrder(size);
    }
}
