/*
 * Hero view driven by an animator: attacks fire a trigger, and side changes set the isDark and
 * isNeutral flags and flip both sprites.
 */
using DG.Tweening;
using UnityEngine;

public class TemporaryHeroView : HeroView
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private SpriteRenderer spriteRendererLight;
    [SerializeField]
    private SpriteRenderer spriteRendererDark;

    /// <summary>
    /// Starts at New, so the first other side passed in is applied.
    /// </summary>
    private HeroSideView lastSide = HeroSideView.New;

    public override void OnAttack()
    {
        animator.SetTrigger("Attack");
    }

    public override void SetSide(HeroSideView side)
    {
        // Hero calls this every frame, so repeated sides are ignored.
        if (side == lastSide)
            return;

        switch (side)
        {
            case HeroSideView.Neutarl:
                // Neutral keeps isDark and the sprite flip, so the previous side's look carries
                // over.
                animator.SetBool("isNeutral", true);
                break;
            case HeroSideView.Dark:
                spriteRendererLight.flipX = false;
                spriteRendererDark.flipX = false;
                animator.SetBool("isDark", true);
                animator.SetBool("isNeutral", false);
                break;
            case HeroSideView.Light:
                spriteRendererLight.flipX = true;
                spriteRendererDark.flipX = true;
                animator.SetBool("isDark", false);
                animator.SetBool("isNeutral", false);
                break;
            case HeroSideView.New:
                break;
        }

        lastSide = side;
    }
}
