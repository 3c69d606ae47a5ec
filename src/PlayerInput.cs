/*
 * Reads WASD and Space every frame and passes them to the PlayerMovement on the same object as a
 * local move direction, a stop, and jump press and release events.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
    private PlayerMovement _playerMovement;

    private void Awake()
    {
        _playerMovement = GetComponent<PlayerMovement>();
    }

    private void Update()
    {
        // Opposite keys cancel, so holding W and S together sums to zero and counts as no input,
        // calling StopMoving.
        Vector3 direction = Vector3.zero;
        if (Keyboard.GetKey(KeyCode.W))
        {
            direction += Vector3.forward;
        }

        if (Keyboard.GetKey(KeyCode.A))
        {
            direction += Vector3.left;
        }

        if (Keyboard.GetKey(KeyCode.S))
        {
            direction += Vector3.back;
        }

        if (Keyboard.GetKey(KeyCode.D))
        {
            direction += Vector3.right;
        }

        if (direction != Vector3.zero)
        {
            _playerMovement.Move(direction);
        }
        else
        {
            _playerMovement.StopMoving();
        }

        if (Keyboard.GetKeyDown(KeyCode.Space))
        {
            _playerMovement.StartJumping();
        }

        if (Keyboard.GetKeyUp(KeyCode.Space))
        {
            _playerMovement.StopJumping();
        }
    }
}
