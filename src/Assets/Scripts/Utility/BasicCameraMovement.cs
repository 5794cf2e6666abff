using UnityEngine;

public class BasicCameraMovement : MonoBehaviour
{

    public float sensitivity = 0.1f; //MOUSE SENSITIVITY 
    public float speed = 2; //MOVEMENT SPEED 
    private bool turning; //TRUE WHEN CLICK IS HELD. 
    private Vector3 mouseVector = Vector3.zero;
    private Vector3 pos = Vector3.zero;
    private float mult = 1;

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;
        mult = 1;

        if (Input.GetKey((KeyCode.LeftShift)))
        {
            mult *= 2;
        }
        if (Input.GetKey((KeyCode.LeftControl)))
        {
            mult /= 2;
        }

        if (Input.GetKey((KeyCode.W)))
        {
            pos += transform.forward * speed * Time.deltaTime * mult;
        }
        if (Input.GetKey((KeyCode.S)))
        {
            pos += -transform.forward * speed * Time.deltaTime * mult;
        }
        if (Input.GetKey((KeyCode.D)))
        {
            pos += transform.right * speed * Time.deltaTime * mult;
        }
        if (Input.GetKey((KeyCode.A)))
        {
            pos += -transform.right * speed * Time.deltaTime * mult;
        }
        transform.position = pos;

        if (Input.GetMouseButtonDown(0))
        {
            turning = true; //TURNING EQUALS TRUE WHEN LEFTCLICK IS HELD.  
            Cursor.lockState = CursorLockMode.Locked;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            turning = false; //SEE THE OPPOSITE OF ABOVE COMMENTS. 
            Cursor.lockState = CursorLockMode.None;
        }
        if (turning)
        {
            mouseVector = transform.eulerAngles; //SETS MOUSEVECTOR TO THE CAMERAS ROTATION
            mouseVector.y += Input.GetAxisRaw("Mouse X") * sensitivity; //CHANGES THE Y COMPONENT OF MOUSEVECTOR BY THE MOUSE X AXIS, MULTIPLIED BY SENSITIVITY. 
            mouseVector.x -= Input.GetAxisRaw("Mouse Y") * sensitivity;//SEE ABOVE COMMENT. DIFF IS THAT X IS FOR VERTICLE CAMERA MOVEMENT.
            transform.eulerAngles = mouseVector; //FINALLY, SET THE CAMERAS ROTATION BY MOUSEVECTOR. DISREGARD THAT VALUE OF Z ROTATION THAT APPEARS IN INSPECTOR. 
        }
    }
}
