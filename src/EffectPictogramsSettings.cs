/*
 * Asset made from the Settings/View create menu that holds timing, scale, ease and fade values for
 * effect pictograms and exposes them read-only. It only stores numbers for other code to read and
 * runs no logic.
 */
using DG.Tweening;
using UnityEngine;

[CreateAssetMenu(fileName = "EffectPictogramsSettings", menuName = "Settings/View/EffectPictogramsSettings")]
public class EffectPictogramsSettings : ScriptableObject
{
    [Header("Hint Text Settings")]
	[SerializeField] private float fadeOutTime = 0.2f;
	[SerializeField] private float fadeInTime = 0.2f;
	[SerializeField] private float lifeTime = 2.0f;

	[Header("Appearing Animation Settings")]
    [SerializeField] private float appearingAnimationScaleInEndValue = 2.0f;
	[SerializeField] private float appearingAnimationScaleInTime = 1.0f;
	[SerializeField] private Ease appearingAnimationScaleInEase;

	[SerializeField] private float appearingAnimationScaleOutTime = 1.0f;
	/// <summary>
	/// With no default, this end value and the fade-out value start at 0, and both Ease fields
	/// start at the enum's zero value, until they are set in the inspector.
	/// </summary>
	[SerializeField] private float appearingAnimationScaleOutEndValue;
	[SerializeField] private Ease appearingAnimationScaleOutEase;
	[SerializeField] private float appearingAnimationFadeOutValue;

    public float FadeOutTime 
    {
        get { return fadeOutTime; }
    }

    public float FadeInTime 
    { 
        get { return fadeInTime; }
    }

    public float LifeTime 
    {
        get { return lifeTime; }
    }

    public float AppearingAnimationScaleInTime 
    {
        get { return appearingAnimationScaleInTime; }
    }

    public float AppearingAnimationScaleInEndValue
    {
        get { return appearingAnimationScaleInEndValue; }
    }

    public Ease AppearingAnimationScaleInEase
    {
        get { return appearingAnimationScaleInEase; }
    }

    public float AppearingAnimationScaleOutTime 
    {
        get { return appearingAnimationScaleOutTime; }
    }

    public float AppearingAnimationScaleOutEndValue
    {
        get { return appearingAnimationScaleOutEndValue; }
    }

    public Ease AppearingAnimationScaleOutEase
    {
        get { return appearingAnimationScaleOutEase; }
    }

    public float AppearingAnimationFadeOutValue 
    {
        get { return appearingAnimationFadeOutValue; }
    }
}
