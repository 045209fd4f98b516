/*
 * Switches a checkpoint on the first time anything enters its trigger and sets the global
 * respawn-on-checkpoint flag.
 */
using UnityEngine;

public class CheckpointON : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collider)
    {
        Animator animator = GetComponent<Animator>();

        if (!animator.GetBool("isON"))
        {
            animator.SetBool("isON", true);
            Constants.spawnOnCheckpoint = true; // global on checkpoint
        }
    }
}
