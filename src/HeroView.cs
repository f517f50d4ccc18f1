/*
 * Abstract base for hero visuals that respond to attacks and side changes.
 */
using UnityEngine;

public abstract class HeroView : MonoBehaviour
{
    public enum HeroSideView
    {
        Neutarl, Dark, Light, New
    }

    public abstract void OnAttack();

    public abstract void SetSide(HeroSideView side);
}
