/*
 * Trigger volume that tracks rigidbodies inside it. Each physics step, it pushes those with a
 * BoxCollider upward in proportion to how much of them is submerged, and along flowDirection. The
 * surface height is copied from this object's y position every frame into a static field. Bodies
 * that leave get their drag reset.
 */
using System.Collections.Generic;
using UnityEngine;

/* This custom buoyancy force script pushes submerged box-shaped bodies up and along the flow direction
 */
public class WaterPhysics : MonoBehaviour
{
    /* CONSTANTS */
    const float FLUID_DENSITY = 2.5f;
    /* END */

    public static float waterLevel;

    /// <summary>
    /// Add does no duplicate check, so a body can be listed more than once; Remove takes out a
    /// single entry.
    /// </summary>
    List<Rigidbody> objects;

    void Start()
    {
        objects = new List<Rigidbody>();
    }

    void Update()
    {
        waterLevel = transform.position.y;
    }

    void OnTriggerEnter(Collider other)
    {
        Rigidbody body = other.GetComponent<Rigidbody>();

        if (body == null) return;

        objects.Add(body); //include item if it has rigidbody
    }

    void OnTriggerExit(Collider other)
    {
        Rigidbody body = other.GetComponent<Rigidbody>();

        if (body == null) return;

        // Restores Unity's default drag values, which FixedUpdate overwrote while the body was in
        // the water.
        body.angularDrag = .05f;
        body.drag = 0;

        objects.Remove(body); //remove it
    }

    float getDisplacedVolume(Vector3 size, Vector3 pos)
    {
        float halfHeight = size.y / 2;
        // Water height above the box center, clamped to plus or minus halfHeight and then shifted,
        // giving a depth from 0 to size.y; for example, size.y 2 with the center 0.5 below the
        // surface gives 1.5.
        float submergedSize = waterLevel - pos.y;

        submergedSize = Mathf.Clamp(submergedSize, -halfHeight, halfHeight);
        submergedSize += halfHeight;

        submergedSize *= size.x;
        submergedSize *= size.z;
        return submergedSize;
    }

    float getVolume(Vector3 size)
    {
        return size.x * size.y * size.z;
    }

    private void FixedUpdate()
    {
        for (int i = 0; i < objects.Count; i++)
        {
            BoxCollider col = objects[i].transform.GetComponent<BoxCollider>();
            if (col == null) continue;

            Vector3 size = Vector3.Scale(col.size, objects[i].transform.lossyScale); //the box's size in the world
            float volume = getDisplacedVolume(size, objects[i].position) / getVolume(size); //determine how much is submerged

            // volume is the submerged fraction from 0 to 1. The impulse is not scaled by mass, so
            // heavier bodies get less lift.
            objects[i].AddForce(-Physics.gravity * volume * FLUID_DENSITY * Time.fixedDeltaTime, ForceMode.Impulse);
            objects[i].AddForce(flowDirection * Time.fixedDeltaTime, ForceMode.Impulse);
            // Both drag values equal the submerged fraction, so drag goes from 0 at the surface to
            // 1 when fully under.
            objects[i].drag = objects[i].angularDrag = volume; //drag force
        }
    }

    public Vector3 flowDirection;
}
