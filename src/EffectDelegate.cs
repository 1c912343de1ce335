/*
 * Declares a static event that hands an effect object to its subscribers.
 */
using UnityEngine;
using effect;

public class EffectDelegate
{
    public delegate void OnEffectEvent(EffectObject pEffectObject);
    public static event OnEffectEvent OnModelCreateEvent;
}
