using UnityEngine;

/// <summary>
/// A cube that rolls around its z axis. StartRotation targets rotateAngle and RotateBack targets 0.
/// Update slerps toward the target until IsRotatingProgressEnded holds, then snaps to the target,
/// marks the turn ended and sets the player state to RUN.
/// </summary>
public class RotatingCubeControllerNew : BaseCubeControllerNew
{
    public float rotateAngle;
    public float rotationSpeed;
    public float rotationLimitAngle;
    public float rotatinBackLimitAngle;

    private Quaternion rotateTarget;
    private bool started = false;
    private bool ended = false;
    private bool back = false;


    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Update()
    {
        base.Update();

        if (!ended && started)
        {
            // Each frame covers a fraction of the remaining angle equal to deltaTime times
            // rotationSpeed, so the motion slows near the target; the end test below stops it.
            Quaternion currentRotation = Quaternion.Slerp(this.cachedTransform.rotation, rotateTarget, Time.deltaTime * this.rotationSpeed);
            this.cachedTransform.rotation = currentRotation;
            if (IsRotatingProgressEnded())
            {
                this.cachedTransform.rotation = rotateTarget;
                this.ended = true;
                PlayerStateUtil.ChangeState(PlayerState.RUN);
            }
        }
    }


    public void StartRotation()
    {
        // Keeps the current x and y angles and changes only z.
        rotateTarget = Quaternion.Euler(cachedTransform.eulerAngles.x, cachedTransform.eulerAngles.y, rotateAngle);
        started = true;
    }

    public bool IsEnded()
    {
        return ended;
    }

    public void RotateBack()
    {
        back = true;
        // Resetting ended lets Update run again after a completed forward turn.
        started = true;
        ended = false;
        rotateTarget = Quaternion.Euler(cachedTransform.eulerAngles.x, cachedTransform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Going forward, the turn ends once z is within rotationLimitAngle of rotateAngle. Going
    /// back, it ends once z has moved at least rotatinBackLimitAngle away from it.
    /// </summary>
    private bool IsRotatingProgressEnded()
    {
        // Example with rotateAngle 90: going forward with a limit of 5, the turn ends once z
        // reaches 85; going back with a limit of 80, it ends once z falls to 10.
        float diff = Mathf.Abs(Mathf.DeltaAngle(cachedTransform.rotation.eulerAngles.z, rotateAngle)) ;

        if (back)
        {
            return diff >= rotatinBackLimitAngle;
        }

        return diff <= rotationLimitAngle;

    }
}
