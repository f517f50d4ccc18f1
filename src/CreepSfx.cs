using UnityEngine;

public class CreepSfx : MonoBehaviour
{
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private AudioClip attackClip;
    [SerializeField]
    private AudioClip deathClip;

    public void PlayAttack()
    {
        audioSource.PlayOneShot(attackClip);
    }

    public void PlayDeath()
    {
        audioSource.PlayOneShot(deathClip);
    }
}
