/*
 * Moves a wandering cat with Rigidbody physics and plays a meow at random intervals with slightly
 * varied pitch. FixedUpdate checks for ground below the cat. When grounded, it turns the cat away
 * from obstacles ahead and then sets velocity along its facing. The heading is stored in
 * direction: LateUpdate writes it back to the transform while grounded, and reloads it from the
 * transform while airborne.
 */
using UnityEngine;

public class CatAI : MonoBehaviour
{
    public AudioClip meowSound;
    float nextMeowTimer = 3; //first shorter to make it seem responsive
    float meowTimer;

    private Rigidbody rb;
    private BoxCollider col;
    private AudioSource source;

    bool grounded;

    private float direction;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        col = GetComponent<BoxCollider>();
        source = GetComponent<AudioSource>();

        // direction starts at 0, so the first heading is a yaw between -60 and 60 degrees.
        direction += Random.Range(-60f, 60);
    }

    void Update()
    {
        //meow timer
        meowTimer += Time.deltaTime;
        if (meowTimer >= nextMeowTimer)
        {
            source.pitch = Random.Range(.95f, 1.05f);
            source.PlayOneShot(meowSound);
            
            meowTimer = 0;
            // Only the first meow comes after 3 seconds; later gaps are 5 to 20 seconds.
            nextMeowTimer = Random.Range(5f, 20);
        }

    }

    private void FixedUpdate()
    {
        Vector3 angle = transform.eulerAngles;
        angle.x = angle.z = 0;



        bool hitSomething = false;
        // A cat standing only on another cat therefore counts as not grounded.
        RaycastHit[] hits = Physics.RaycastAll(transform.position, -transform.up, .5f);
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].transform.tag != "Cat")  //ignore other cats
            {
                hitSomething = true;
                break;
            }
        }
        grounded = hitSomething;

        if (!hitSomething)
        {
            // While airborne, velocity is replaced by plain gravity, and pitch and roll are
            // cleared so only yaw remains.
            rb.velocity = Physics.gravity;
            transform.eulerAngles = angle;
        }
        else
        {
            int count = 0;
            do
            {
                hitSomething = false;

                // Makes up to three attempts; on each blocked one the heading turns by 30 to 330
                // degrees, and after the third the cat moves on even if still blocked.
                hits = Physics.SphereCastAll(transform.position + transform.up * .25f, .25f, transform.forward, .5f);
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].transform.tag != "Cat" && hits[i].transform.tag != "Player") //disregard of walls if is animal or player
                    {
                        hitSomething = true;
                        break;
                    }
                }

                if (hitSomething)
                    direction -= Random.Range(30f, 330);

                transform.eulerAngles = new Vector3(0, direction, 0);
                count++;

            } while (count < 3 && hitSomething != false);

            // Overwrites velocity with one unit per second forward plus gravity.
            rb.velocity = transform.forward + Physics.gravity;
        }

    }

    private void LateUpdate()
    {
        if (!gameObject.activeSelf)
            grounded = false;

        if (grounded)
        {
            transform.eulerAngles = new Vector3(0, direction, 0);
        }
        else
        {
            // While airborne, the heading follows whatever yaw physics gave the transform, so
            // walking resumes from there after landing.
            direction = transform.eulerAngles.y;
        }
    }
}
