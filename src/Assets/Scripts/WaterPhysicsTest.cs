/*
 * Declares an empty Unity component; attaching it to a GameObject adds no fields, callbacks or
 * per-frame behaviour.
 */
using UnityEngine;

public class WaterPhysicsTest : MonoBehaviour
{
    
}
