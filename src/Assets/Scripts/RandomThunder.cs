/*
 * Plays a random thunder clip from a random point, waiting 5 to 30 seconds between strikes (20
 * before the first), and pauses while the game state is BuildKit or Stop.
 */
using UnityEngine;

public class RandomThunder : MonoBehaviour
{
    public AudioClip[] clips;

    AudioSource src;

    Vector3 initPos, pos;
    float timer;
    float nextTime = 20;

    void Start()
    {
        src = GetComponent<AudioSource>();
        initPos = transform.position;
    }

    void Update()
    {
        if (GameManager.Instance.State == GameManager.GameState.BuildKit || GameManager.Instance.State == GameManager.GameState.Stop) return;
        timer += Time.deltaTime;
        if (timer >= nextTime)
        {
            nextTime = Random.Range(5f, 30f);

            // An angle of 0 puts the source 50 units along +x from its start, and an angle of π/2
            // puts it 50 units along +z, always 10 above the start height.
            float angle = Random.Range(0, Mathf.PI * 2.0f);
            pos.y = 10;
            pos.x = Mathf.Cos(angle) * 50;
            pos.z = Mathf.Sin(angle) * 50;

            transform.position = pos + initPos;
            src.PlayOneShot(clips[Random.Range(0, clips.Length)]);
            timer = 0;
        }
    }
}
