using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    //Offset for ensuring that player vacuum is always on the floor
    private float initialStepOffset;

    //used to restrict camera movement when browsing oven control panel
    public bool pauseMovement = false; 


    //The user's mouse sensitivity
    public float mouseSensitivity = 1f;
    //associated value of how much the player is slowed down from carrying weight, [0,1], -1 is uninitialized
    public float slowedFromWeightRatio = -1;
    //Keeps track of the location of player's camera
    private Vector3 cameraPos;
    //Whether the camera controls player's position and orientation or the car's camera does
    private bool cameraAttachedToController = true;
    //Contains current camera rotatation of the player.
    //x = 90 is straight down, x = -90 is straight up
    private Vector2 lookRotation = Vector2.zero;
    //the magnitude of the player's horizontal movement vector
    public float horizontalMovementMagnitude = 0;

    private Vector3 movementVector;
    //Used to enforce gravity on player
    private float verticalVelocity = 0;

    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;

        //Determine initialStepOffset to ensure that we are always on the ground
        initialStepOffset = PlayerComponents.playerController.stepOffset;
        //Set initial camera rotation to be looking straight forward.
        lookRotation.y = PlayerComponents.playerCamera.transform.eulerAngles.y;
    }

    void Update()
    {
        // if escape key pressed, quit game when not in the house scene
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape never quits from HouseScene.
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "HouseScene") {
                Application.Quit();
            }
        }

        cameraPos = transform.position;
        cameraPos.y += 0.8f;
        
        PlayerComponents.playerCamera.transform.position = cameraPos;

        if (!pauseMovement) {
            handleMovement();
        }
        handleMouseLook();
        

        /**
        * If the player click '1', '2', '3'... keys, it will drop corresponding items in the go bag list.
        * For instance, if the player clicks '1', it will drop the first item in the list.
        */
        if (Input.GetKeyDown(KeyCode.Alpha1) && InventorySystem.current.inventory.Count >= 1) {
            InventorySystem.current.inventory[0].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2) && InventorySystem.current.inventory.Count >= 2) {
            InventorySystem.current.inventory[1].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3) && InventorySystem.current.inventory.Count >= 3) {
            InventorySystem.current.inventory[2].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha4) && InventorySystem.current.inventory.Count >= 4) {
            InventorySystem.current.inventory[3].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha5) && InventorySystem.current.inventory.Count >= 5) {
            InventorySystem.current.inventory[4].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha6) && InventorySystem.current.inventory.Count >= 6) {
            InventorySystem.current.inventory[5].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha7) && InventorySystem.current.inventory.Count >= 7) {
            InventorySystem.current.inventory[6].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha8) && InventorySystem.current.inventory.Count >= 8) {
            InventorySystem.current.inventory[7].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha9) && InventorySystem.current.inventory.Count >= 9) {
            InventorySystem.current.inventory[8].drop();
        }
        if (Input.GetKeyDown(KeyCode.Alpha0) && InventorySystem.current.inventory.Count >= 10) {
            InventorySystem.current.inventory[9].drop();
        }


    }

    //Lets the player to move around using their WASD keys
    private void handleMovement()
    {
        if (PlayerComponents.playerController.isGrounded)
        {
            // The vector is rebuilt only on the ground. In the air the last horizontal velocity
            // carries over, and steering is ignored.
            movementVector = Vector3.zero;

            //left, right, forward, and back player movement
            if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
            {
                movementVector += transform.forward;
            }
            if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
            {
                movementVector -= transform.forward;
            }
            if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                movementVector += transform.right;
            }
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                movementVector -= transform.right;
            }

            // Normalizing stops diagonals from being faster. With no keys held, the zero vector
            // stays zero.
            movementVector.Normalize();
            movementVector = movementVector * getPlayerSpeed();

            // A constant downward push while grounded keeps the controller pressed to the floor,
            // so isGrounded stays true on the next Move.
            verticalVelocity = -9.8f;
            PlayerComponents.playerController.stepOffset = initialStepOffset;
        }
        else
        {
            // Airborne gravity is doubled: 19.6 units per second squared.
            verticalVelocity -= 9.8f * Time.deltaTime * 2;
            // A zero step offset in the air means steps are climbed only from the ground. It is
            // restored on landing.
            PlayerComponents.playerController.stepOffset = 0;
        }
        horizontalMovementMagnitude = new Vector3(movementVector.x, 0, movementVector.z).magnitude;
        movementVector.y = verticalVelocity;
        PlayerComponents.playerController.Move(movementVector * Time.deltaTime);
    }

    //return the player's movement speed, depending on the amount of weight they're carrying
    public float getPlayerSpeed() {
        float maxMovementSpeed = 4f;
        // Speed falls linearly between slowWeight and maxWeight. Example: slow 10, max 20, current
        // 15 gives ratio 0.5, so speed 2. At or below slowWeight it is full speed (4), and at or
        // above maxWeight it is 0.
        float weightRatioMovementSpeed = 
            (InventorySystem.current.currentWeight - InventorySystem.current.slowWeight) 
            / (InventorySystem.current.maxWeight - InventorySystem.current.slowWeight);
        if (weightRatioMovementSpeed < 0)
            weightRatioMovementSpeed = 0;
        else if (weightRatioMovementSpeed > 1)
            weightRatioMovementSpeed = 1;

        slowedFromWeightRatio = weightRatioMovementSpeed;
        return maxMovementSpeed*(1-weightRatioMovementSpeed);
    }

    //move player to outside the car during the win and lose scenes of the evac game
    public void movePlayer(Vector3 pos)
    {
        // The CharacterController is disabled so its own position does not overwrite the teleport.
        PlayerComponents.playerController.enabled = false;
        transform.position = pos;
        PlayerComponents.playerController.enabled = true;
    }

    //Let's the player to rotate their camera using the mouse
    private void handleMouseLook()
    {
        lookRotation.y += Input.GetAxisRaw("Mouse X") * mouseSensitivity;
        lookRotation.x += -Input.GetAxisRaw("Mouse Y") * mouseSensitivity;

        //Clamp the rotation, limiting the user's perspective
        if (pauseMovement) {
            // These clamps are absolute angles, not relative to where the view was when paused.
            // Yaw outside ±20 snaps into that range.
            lookRotation.x = Mathf.Clamp(lookRotation.x, -15f, 13f);
            lookRotation.y = Mathf.Clamp(lookRotation.y, -20f, 20f);
        } else {
            // Pitch range: negative looks up, so the view can tilt 15 degrees up and 70 down.
            lookRotation.x = Mathf.Clamp(lookRotation.x, -15, 70);
        }
        //Rotate the transform of the player's body (looking left/right)
        //and rotate the player's camera (looking up/down)
        if (cameraAttachedToController)
        {
            // The body takes only yaw, so movement stays horizontal; the camera takes pitch and
            // yaw.
            transform.localRotation = Quaternion.Euler(0, lookRotation.y, 0);
            PlayerComponents.playerCamera.transform.localRotation = Quaternion.Euler(lookRotation.x, lookRotation.y, 0);
        }
        else
        {
            // When detached, only the camera turns and the body keeps its facing.
            PlayerComponents.playerCamera.transform.localRotation = Quaternion.Euler(lookRotation.x, lookRotation.y, 0);
        }
    }

    //Changes whether the player's camera is attached to their controller (true)
    //or to the car's chair (false)
    public void changeCameraAttached(bool attached)
    {
        cameraAttachedToController = attached;
    }
}
