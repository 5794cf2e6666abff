/*
 * Plays a footstep sound at a rate set by the player's horizontal movement, choosing clips by the
 * tag of the surface last stood on.
 */
using UnityEngine;

public class PlayerFootsteps : MonoBehaviour
{
    [System.Serializable]
    public class FootstepCategory
    {
        public string tag;
        public AudioClip[] clips;
    }

    public FootstepCategory[] categories;
    public AudioSource audioSource;

    private float timer = 0;
    private Transform platform;
    private string platformTag;

    // Update is called once per frame
    void Update()
    {
        // At a movement magnitude of 2 the timer gains 1 per second, so one step plays each
        // second; standing still never fires.
        timer += Time.deltaTime * PlayerComponents.playerControl.horizontalMovementMagnitude * 0.5f;
        if (timer >= 1f)
        {
            playAudio();
            timer = 0;
        }
    }

    private void playAudio()
    {
        int index = 0;
        // If no category matches the surface tag, index stays 0 and the first category's clips
        // play.
        for (int i = 0; i < categories.Length; i++)
        {
            if (categories[i].tag == platformTag)
            {
                index = i;
                break;
            }
        }

        audioSource.pitch = Random.Range(0.9f, 1.1f);
        // The int overload of Random.Range excludes its maximum, so the index stays inside the
        // array, which must hold at least one clip.
        audioSource.PlayOneShot(categories[index].clips[Random.Range(0, categories[index].clips.Length)]);
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.transform == platform)
        {
            return;
        }

        // A hit counts as ground only at or below the capsule bottom plus the step offset, so
        // touching walls keeps the current surface.
        if (hit.point.y <= transform.position.y - PlayerComponents.playerController.height / 2 + PlayerComponents.playerController.stepOffset)
        {
            platform = hit.transform;
            platformTag = hit.transform.tag;
        }
    }
}
