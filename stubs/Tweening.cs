// Stand-in for the tween package (DG.Tweening namespace): DOKill, which Creep calls on its transform.
// Nothing in the game starts a tween, so there is none to kill. Not the package.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>
        /// Kills the target's tweens and returns how many it killed.
        /// </summary>
        public static int DOKill(this UnityEngine.Transform target)
        {
            return 0;
        }
    }
}
