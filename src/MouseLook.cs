/*
 * Gives first-person mouse look: horizontal movement turns the character root about the up axis
 * and vertical movement tilts this transform, each applied on top of the rotation stored in the
 * target fields at Start. A left click locks the cursor and turns looking on, and Escape turns it
 * off. Each frame's raw mouse delta is scaled, smoothed with a lerp, added to a running absolute
 * offset and optionally clamped, so the rotation always comes from start rotation plus total
 * offset, not from the last frame's rotation.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour
{
    private Vector2 _mouseAbsolute;
    private Vector2 _smoothMouse;

    public bool lockCursor = false;
    public Vector2 clampInDegrees = new Vector2(360f, 180f);
    public Vector2 sensitivity = new Vector2(2f, 2f);
    public Vector2 smoothing = new Vector2(3f, 3f);
    public Vector2 targetDirection;
    public Vector2 targetCharacterDirection;
    public Transform characterRoot;

    private void Start()
    {
        targetDirection = transform.localRotation.eulerAngles;
        targetCharacterDirection = characterRoot.localRotation.eulerAngles;
    }

    private void Update()
    {
        if (Keyboard.GetKeyDown(KeyCode.Escape))
        {
            lockCursor = false;
        }

        if (Mouse.GetButtonDown(Mouse.Button.Left))
        {
            lockCursor = true;
        }

        if (lockCursor)
        {
            Cursor.lockState = CursorLockMode.Locked;

            Quaternion lastRotation = Quaternion.Euler(targetDirection);
            Quaternion lastCharacterRotation = Quaternion.Euler(targetCharacterDirection);

            Vector2 mouseDelta = new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));
            // Scaling by smoothing and then lerping by 1/smoothing eases each step: with
            // sensitivity 2 and smoothing 3, a raw delta of 1 from rest targets 6 and moves the
            // smoothed value a third of the way, to 2.
            mouseDelta = Vector2.Scale(mouseDelta, new Vector2(sensitivity.x * smoothing.x, sensitivity.y * smoothing.y));

            _smoothMouse.x = Mathf.Lerp(_smoothMouse.x, mouseDelta.x, 1f / smoothing.x);
            _smoothMouse.y = Mathf.Lerp(_smoothMouse.y, mouseDelta.y, 1f / smoothing.y);

            _mouseAbsolute += _smoothMouse;

            // A limit of 360 or more means no clamp; below that the offset is held to half the
            // limit each way, so 180 allows -90 to 90.
            if (clampInDegrees.x < 360)
            {
                _mouseAbsolute.x = Mathf.Clamp(_mouseAbsolute.x, -clampInDegrees.x * 0.5f, clampInDegrees.x * 0.5f);
            }

            if (clampInDegrees.y < 360)
            {
                _mouseAbsolute.y = Mathf.Clamp(_mouseAbsolute.y, -clampInDegrees.y * 0.5f, clampInDegrees.y * 0.5f);
            }

            transform.localRotation = Quaternion.AngleAxis(-_mouseAbsolute.y, lastRotation * Vector3.right) * lastRotation;

            Quaternion characterRotation = Quaternion.AngleAxis(_mouseAbsolute.x, Vector3.up);
            characterRoot.localRotation = characterRotation * lastCharacterRotation;
        }
    }
}
