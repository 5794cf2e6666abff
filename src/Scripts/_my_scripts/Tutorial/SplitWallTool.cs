/*
 * An editor tool that splits an object in two along one axis. Setting run halves its scale on
 * scaleDirection, shifts it by half the new size on moveDirection, and places a copy the same
 * distance the other way. Because it executes in edit mode, the bool fields act as inspector
 * buttons that Update clears after one use. undo restores the saved transform and deletes the
 * copy, while recover reverses the split arithmetic from the current transform alone.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class SplitWallTool : MonoBehaviour
{
    public enum Direction { X = 0, Y = 1, Z = 2 }

    public Direction scaleDirection;
    public Direction moveDirection;

    public bool run, undo;
    GameObject creation;


    [Space]
    public bool recover; //recover initial position 

    Vector3 oldPos, oldScale;

    void Update()
    {
        if (run)
        {
            split();
            run = false;
        }

        if (undo)
        {
            doUndo();
            undo = false;
        }

        if (recover)
        {
            doRecover();
            recover = false;
        }
    }

    void split()
    {
        creation = Instantiate(gameObject);
        // The clone's own SplitWallTool is removed so it does not react to the flags as well.
        DestroyImmediate(creation.GetComponent<SplitWallTool>());

        oldPos = transform.position;
        oldScale = transform.localScale;

        Vector3 scale = oldScale;
        Vector3 pos = oldPos;

        float change = 0;

        //set scale
        if (scaleDirection == Direction.X)
        {
            scale.x /= 2; //half the direction
            // For example, scale.x 4 becomes 2, so change is 2. The original then moves +1 and the
            // copy sits at -1 from the old position, so the two halves together cover the old
            // extent when both directions match.
            change = scale.x;
        }
        else if (scaleDirection == Direction.Y)
        {
            scale.y /= 2; //half the direction
            change = scale.y;
        }
        else if (scaleDirection == Direction.Z)
        {
            scale.z /= 2; //half the direction
            change = scale.z;
        }

        //set position
        if (moveDirection == Direction.X)
        {
            pos.x += change / 2;
        }
        else if (moveDirection == Direction.Y)
        {
            pos.y += change / 2;
        }
        else if (moveDirection == Direction.Z)
        {
            pos.z += change / 2;
        }

        //final
        transform.position = pos;
        transform.localScale = scale;

        if (moveDirection == Direction.X)
        {
            pos.x -= change;
        }
        else if (moveDirection == Direction.Y)
        {
            pos.y -= change;
        }
        else if (moveDirection == Direction.Z)
        {
            pos.z -= change;
        }
        creation.transform.position = pos;

        creation.transform.localScale = scale;
    }

    void doUndo()
    {
        // Each split overwrites oldPos, oldScale and creation, so only the latest split can be
        // undone. Once the copy is destroyed, a second undo does nothing.
        if (creation == null) return;

        transform.position = oldPos;
        transform.localScale = oldScale;
        DestroyImmediate(creation);
    }

    void doRecover()
    {
        Vector3 pos = transform.position;
        Vector3 scale = transform.localScale;

        float change = 0;

        //set scale
        if (scaleDirection == Direction.X)
        {
            // change is read before doubling, so the half size is used. A scale of 2 becomes 4 and
            // the position moves back by 1, reversing the +1 shift that split applied.
            change = scale.x;
            scale.x *= 2; //double the direction
        }
        else if (scaleDirection == Direction.Y)
        {
            change = scale.y;
            scale.y *= 2; //double the direction
        }
        else if (scaleDirection == Direction.Z)
        {
            change = scale.z;
            scale.z *= 2; //double the direction
        }

        //set position
        if (moveDirection == Direction.X)
        {
            pos.x -= change / 2;
        }
        else if (moveDirection == Direction.Y)
        {
            pos.y -= change / 2;
        }
        else if (moveDirection == Direction.Z)
        {
            pos.z -= change / 2;
        }

        //final
        transform.position = pos;
        transform.localScale = scale;
    }
}
