/*
 * Copies the player's camera, controller, control script, car and two layer masks into static
 * fields in Start, so other scripts can reach them without holding a reference.
 */
using UnityEngine;

public class PlayerComponents : MonoBehaviour
{
    public static Camera playerCamera;
    public static CharacterController playerController;

    public static Transform player;
    public static PlayerControl playerControl;
    public static InteractableCar car;

    public static LayerMask maskIgnorePlayer;
    public static LayerMask maskOnlyOutsideWalls;

    public Camera _playerCamera;
    public GameObject _car;

    void Start()
    {
        playerCamera = _playerCamera;
        playerController = GetComponent<CharacterController>();

        player = transform;
        playerControl = GetComponent<PlayerControl>();
        car = _car.GetComponent<InteractableCar>();

        // The ~ inverts the mask, selecting every layer except Player.
        maskIgnorePlayer = ~LayerMask.GetMask("Player");
        maskOnlyOutsideWalls = LayerMask.GetMask("OutsideWall");
    }
}
