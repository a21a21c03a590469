/*
 * Base view that shows and hides itself by toggling its GameObject, with empty virtual Awake and
 * Start for subclasses to override.
 */
using UnityEngine;

public abstract class View : MonoBehaviour, IView
{
    public virtual void Show()
    {
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }
}
