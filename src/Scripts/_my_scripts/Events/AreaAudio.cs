/*
 * Keeps an audio source beside the player on one chosen side, placed at the surface found in that
 * direction. Four times a second updatePosition picks a new target, and each frame Update slides
 * the object from its last position toward it.
 */
using UnityEngine;

public class AreaAudio : MonoBehaviour
{
    public enum Direction { Left = 0, Right = 1, Front = 2, Back = 3, Above = 4 }
    public Direction direction;

    float refreshesPerSecond = 4;

    AudioSource src;

    Vector3 lastPos, nextPos;
    float timer;

    void Start()
    {
        src = GetComponent<AudioSource>();
    }

    void Update()
    {
        //update only when timer has passed
        timer += Time.deltaTime * refreshesPerSecond;
        // The timer grows by 4 per second, so it reaches 1 every 0.25 s. The lerp uses timer * 2,
        // which reaches the target at about 0.125 s and then holds, because Lerp clamps its
        // factor.
        if (timer >= 1)
        {
            updatePosition();
            timer = 0;
        }

        if (src.enabled)
            transform.position = Vector3.Lerp(lastPos, nextPos, timer * 2);
    }

    void updatePosition()
    {
        //use player as basic position
        Vector3 pos = PlayerComponents.player.position;
        Vector3 dir;

        //decide direction
        switch (direction)
        {
            case Direction.Left: dir = -Vector3.right; break;
            case Direction.Right: dir = Vector3.right; break;
            case Direction.Front: dir = Vector3.forward; break;
            case Direction.Back: dir = -Vector3.forward; break;
            case Direction.Above:
                // Above skips the raycast and sets the target at height 6.1 directly over the
                // player.
                pos.y = 6.1f;
                lastPos = transform.position;
                nextPos = pos;
                return;
            default: return;
        }

        pos += dir * 40;

        //send raycast
        RaycastHit hit;
        // The ray starts 40 units out and points back toward the player for 60 units, ending 20
        // past the player, so it finds the first surface seen from outside.
        if (Physics.Raycast(pos, -dir, out hit, 60))
        {
            //deactivate if too far from player
            if (Vector3.Distance(PlayerComponents.player.position, hit.point) >= 10)
            {
                src.enabled = false;
                return;
            }


            src.enabled = true;

            lastPos = transform.position;
            // The target sits one unit beyond the hit point, on the side away from the player.
            nextPos = hit.point + dir * 1; //move a little

            //jump straight to the target if it is far away
            if (Vector3.Distance(lastPos, nextPos) >= 5)
                lastPos = nextPos;
        }
        else
        {
            src.enabled = false;
        }
    }
}
