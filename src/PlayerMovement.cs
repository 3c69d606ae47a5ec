/*
 * Moves a rigidbody player each physics step using input stored by Move, StopMoving, StartJumping
 * and StopJumping. FixedUpdate checks for ground and ledges, builds lateral velocity with
 * curve-shaped acceleration and deceleration, may replace it with a wall-jump push, then applies
 * gravity, jump boost, wall-jump lift and climbing speed before writing the velocity back. All
 * physics casts test only the Block layer. The press flag set by StartJumping lasts until the end
 * of the next physics step, while the hold flag lasts until StopJumping.
 */
using System.Collections.Generic;

using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField]
    private AnimationCurve _lateralAccelerationCurve;
    [SerializeField]
    private float _lateralAcceleration;
    [SerializeField]
    private float _laterelDeceleration;
    [SerializeField]
    private float _airControlAccelerationMulitplier;
    [SerializeField]
    private float _airControlDecelerationMulitplier;
    [SerializeField]
    private float _turningAccelerationMultiplier;
    [SerializeField]
    private float _maxLateralVelocity;
    [Header("Falling")]
    [SerializeField]
    private float _gravityMultiplier;
    [SerializeField]
    private float _terminalVelocity;
    [Header("Jumping")]
    [SerializeField]
    private AnimationCurve _jumpCurve;
    [SerializeField]
    private float _jumpDuration;
    [SerializeField]
    private float _jumpAcceleration;
    /// <summary>
    /// Seconds after last touching ground during which the player still counts as grounded for
    /// jumping and full control.
    /// </summary>
    [SerializeField]
    private float _groundedGracePeriod;
    [Header("Ledge Climbing")]
    [SerializeField]
    private float _climbingVelocity;
    /// <summary>
    /// Seconds after a wall jump during which lateral deceleration is skipped, so the push is not
    /// worn away at once.
    /// </summary>
    [SerializeField]
    private float _wallJumpDecelerationGracePeriod;

    private Rigidbody _rigidbody;
    private Vector3 _inputDirection;

    /// <summary>
    /// Timestamps in Time.time seconds; they start at 0.
    /// </summary>
    private float _lastGroundedTime;
    private float _lastJumpTime;
    private float _lastWallJumpTime;

    private bool _recentlyGrounded;
    private bool _holdingJump;
    private bool _isJumping;
    private bool _isWallJumping;
    private bool _pressedWallJump;
    private bool _isClimbing;

    private const float PLAYER_RADIUS = 0.5f;
    private const float PLAYER_HEIGHT = 2f;

    [SerializeField]
    private float _groundedHeight = 0.2f;
    [SerializeField]
    private float _maxLedgeHeight = 0.5f;
    [SerializeField]
    private float _maxLedgeDistance = 0.5f;
    [Header("Wall Jump")]
    [SerializeField]
    private float _wallJumpDistance = 0.2f;
    [SerializeField]
    private float _wallJumpUpwardVelocity = 8f;
    [SerializeField]
    private float _wallJumpOutwardVelocity = 20f;
    [SerializeField]
    private float _wallJumpReflectedVelocity = 10f;

    private void Awake()
    {
        _rigidbody = GetComponent<Rigidbody>();
    }

    public void Move(Vector3 direction)
    {
        // Normalizing keeps diagonal input, such as W plus D, from giving a longer direction than
        // a single key.
        _inputDirection = direction.normalized;
    }

    public void StopMoving()
    {
        _inputDirection = Vector3.zero;
    }

    public void StartJumping()
    {
        // A one-shot flag read by the next FixedUpdate for a wall jump and then cleared there.
        _pressedWallJump = true;
        _holdingJump = true;
    }

    public void StopJumping()
    {
        _holdingJump = false;
        // Releasing Space ends the jump boost early, so a short tap gives a lower jump.
        _isJumping = false;
    }

    private bool CalculateGrounding()
    {
        // The cast starts one unit above the pivot; a 0.5 sphere travelling 0.7 by default reaches
        // down to 0.2 below the pivot, so ground within that gap counts.
        Ray downRay = new Ray(transform.position + Vector3.up, Vector3.down);
        return Physics.SphereCast(downRay, PLAYER_RADIUS, PLAYER_RADIUS + _groundedHeight, LayerMasks.Block);
    }

    private Vector3 CalculateLateralVelocity(Vector3 lateralVelocity)
    {
        if (_inputDirection != Vector3.zero)
        {
            // Current speed as a fraction of the maximum, used as the curve input; at 3 of a
            // maximum 6 it is 0.5.
            float percentComplete = lateralVelocity.magnitude / _maxLateralVelocity;
            // The angle between the world input direction and current motion, scaled to 0 for
            // straight ahead and 1 for a full reversal.
            float angle = Vector3.Angle(transform.TransformDirection(_inputDirection), lateralVelocity.normalized) / 180f;
            float acceleration =
                _recentlyGrounded ? _lateralAcceleration : _lateralAcceleration * _airControlAccelerationMulitplier;

            // A curve value of 1 leaves acceleration as is and 0 doubles it, so how the curve
            // changes across the speed range shapes how fast the player speeds up.
            acceleration *= 2f - _lateralAccelerationCurve.Evaluate(percentComplete);
            // With a multiplier of 1, reversing direction (angle 1) doubles acceleration.
            acceleration *= 1f + _turningAccelerationMultiplier * angle; // Increases acceleration per angle you turn.

            lateralVelocity += transform.TransformDirection(_inputDirection) * acceleration * Time.deltaTime;
        }
        else if (Time.time - _lastWallJumpTime > _wallJumpDecelerationGracePeriod)
        {
            // Speed drops by deceleration times frame time; at speed 5, deceleration 20 and 0.02 s
            // it becomes 4.6.
            float speed =
                lateralVelocity.magnitude -
                (_recentlyGrounded ? _laterelDeceleration : _laterelDeceleration * _airControlDecelerationMulitplier) * Time.deltaTime;

            // Max stops deceleration from pushing past zero into reverse motion.
            lateralVelocity = lateralVelocity.normalized * Mathf.Max(0, speed);
        }

        lateralVelocity = Vector3.ClampMagnitude(lateralVelocity, _maxLateralVelocity);
        return lateralVelocity;
    }

    private float CalculateVerticalVelocity(float verticalVelocity)
    {
        // Gravity is added first, so a grounded player has a downward velocity, which lets the
        // jump start check below pass.
        verticalVelocity += Physics.gravity.y * _gravityMultiplier * Time.deltaTime;

        // Jumping
        if (!_isJumping && _recentlyGrounded && _holdingJump && verticalVelocity <= 0)
        {
            // A jump starts only when not already jumping, grounded within the grace period,
            // holding Space and not moving up.
            _isJumping = true;
            _lastJumpTime = Time.time;
        }

        // Fraction of the jump duration since the last jump began; with duration 0.5, it is 0.5 a
        // quarter second in, and above 1 once the jump is over.
        float jumpProgress = Mathf.Max(0f, (Time.time - _lastJumpTime) / _jumpDuration);

        if (jumpProgress > 1f)
        {
            _isJumping = false;
        }

        if (_isJumping)
        {
            // The boost is scaled by one minus the curve, so a curve rising toward 1 fades the
            // push out over the jump.
            verticalVelocity += (1f - _jumpCurve.Evaluate(jumpProgress)) * _jumpAcceleration * Time.deltaTime;
        }

        if (_isWallJumping)
        {
            // A wall jump sets the upward speed outright for the one step the flag is set.
            verticalVelocity = _wallJumpUpwardVelocity;
        }

        if (_isClimbing)
        {
            // While climbing the player rises at least at the climbing speed but keeps any faster
            // upward motion.
            verticalVelocity = Mathf.Max(_climbingVelocity, verticalVelocity);
        }

        // Only downward speed is capped; upward speed is unlimited.
        return Mathf.Max(-_terminalVelocity, verticalVelocity);
    }

    private void FixedUpdate()
    {
        // Grounding, then ledge and grace checks, must come before the velocity steps that read
        // them.
        if (CalculateGrounding())
        {
            _lastGroundedTime = Time.time;
        }

        _isClimbing = CheckForLedge(transform.TransformVector(_inputDirection));
        _recentlyGrounded = Time.time - _lastGroundedTime <= _groundedGracePeriod;

        Vector3 lateralVelocity = CalculateLateralVelocity(_rigidbody.velocity.WithY(0));

        // Wall jumps need lateral motion, a fresh press, no recent ground and no ledge climb.
        if (lateralVelocity != Vector3.zero && _pressedWallJump && !_recentlyGrounded && !_isClimbing)
        {
            if (CheckForWall(transform.TransformDirection(_inputDirection), out Vector3 wallNormal))
            {
                Vector3 reflect = Vector3.Reflect(lateralVelocity, wallNormal);
                // The new motion is the velocity reflected off the wall at the reflected speed
                // plus a push straight out along the wall normal; by default 10 and 20.
                lateralVelocity = reflect.normalized * _wallJumpReflectedVelocity + wallNormal * _wallJumpOutwardVelocity;
                _lastWallJumpTime = Time.time;
                _isWallJumping = true;
            }
        }

        float verticalVelocity = CalculateVerticalVelocity(_rigidbody.velocity.y);

        _rigidbody.velocity = new Vector3(lateralVelocity.x, verticalVelocity, lateralVelocity.z);
        // Clearing these here limits the wall-jump lift and the press to a single physics step.
        _isWallJumping = false;
        _pressedWallJump = false;
    }

    private bool CheckForWall(Vector3 preferredDirection, out Vector3 wallNormal)
    {
        if (preferredDirection == Vector3.zero)
        {
            wallNormal = Vector3.zero;
            return false;
        }

        Vector3 midPoint = transform.position + Vector3.up;

        // Nineteen rays at 20-degree steps circle the up axis from one unit above the pivot, each
        // 0.7 long by default, so walls on any side can be found.
        RaycastHit[] hits = FanCast(
            midPoint,
            preferredDirection.normalized,
            Vector3.up,
            360f,
            _wallJumpDistance + PLAYER_RADIUS,
            18,
            LayerMasks.Block);

        wallNormal = Vector3.zero;
        float closestAngle = Mathf.Infinity;

        // Of all hits, the one whose direction from the cast origin is nearest the input direction
        // supplies the normal.
        for (int i = 0; i < hits.Length; i++)
        {
            Vector3 toHit = midPoint.To(hits[i].point);
            float angle = Vector3.Angle(toHit, preferredDirection);

            if (angle < closestAngle)
            {
                closestAngle = angle;
                wallNormal = hits[i].normal;
            }
        }

        // A zero normal stays only when nothing was hit.
        return wallNormal != Vector3.zero;
    }

    private bool CheckForLedge(Vector3 direction)
    {
        if (direction == Vector3.zero)
        {
            return false;
        }

        // Starts just above the feet so the floor underneath is not hit; by default it reaches 1
        // unit ahead.
        Line3 forwardLine = new Line3(
            transform.position + new Vector3(0f, 0.01f, 0f),
            direction,
            _maxLedgeDistance + PLAYER_RADIUS);

        // Starts above the forward line's end, raised by the maximum ledge height, and points down
        // over that same height to foot level.
        Line3 downLine = new Line3(
            forwardLine.End.WithY(forwardLine.Start.y + _maxLedgeHeight),
            Vector3.down,
            _maxLedgeHeight);

        RaycastHit[] forwardHits = Physics.RaycastAll(
            forwardLine.ToRay(),
            forwardLine.Length,
            LayerMasks.Block);

        RaycastHit[] downHits = Physics.RaycastAll(
            downLine.ToRay(),
            downLine.Length,
            LayerMasks.Block);

        for (int i = 0; i < forwardHits.Length; i++)
        {
            for (int j = 0; j < downHits.Length; j++)
            {
                // Both rays hitting one collider means something blocks the feet ahead and its top
                // lies within reach below the raised start, which counts as a ledge to climb.
                if (downHits[j].collider == forwardHits[i].collider)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Casts rays+1 rays from the origin, spread evenly over the given angle about the normal and
    /// centred on the direction, and gathers the first hit of each.
    /// </summary>
    private RaycastHit[] FanCast(Vector3 origin, Vector3 direction, Vector3 normal, float angle, float distance, int rays, int layerMask)
    {
        float degreesPerStep = angle / rays;
        List<RaycastHit> hits = new List<RaycastHit>();

        Quaternion leftMostRotation = Quaternion.LookRotation(direction.normalized, normal);
        leftMostRotation *= Quaternion.Euler(0f, -angle * 0.5f, 0f);

        for (int i = 0; i <= rays; i++)
        {
            Ray ray = new Ray(
                origin,
                leftMostRotation * Quaternion.Euler(0f, degreesPerStep * i, 0f) * Vector3.forward);
            if (Physics.Raycast(ray, out RaycastHit hit, distance, layerMask))
            {
                hits.Add(hit);
            }
        }

        return hits.ToArray();
    }
}
