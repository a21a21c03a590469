/*
 * On Awake, hands its GameObject to PrefabInjectorInstaller.InjectGameObject, then removes this
 * component so injection happens only once.
 */
using UnityEngine;

public class PrefabInjector : MonoBehaviour
{
    void Awake()
    {
        PrefabInjectorInstaller.InjectGameObject(gameObject);
        Destroy(this);
    }
}
