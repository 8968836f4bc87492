using UnityEngine;

/// <summary>
/// Carries the player through a tunnel in two stages. StartTunneling closes this cube. Once it is
/// closed, the player is moved to the exit cube, parented under it, and the exit cube is opened.
/// When the exit reports it is open, the tunnel ends and the player state changes to RUN.
/// </summary>
public class TunnelCubeController : BaseCubeControllerNew
{
    private bool started = false;
    private bool endedFirstStage = false;
    private bool ended = false;
    public BaseCubeControllerNew tunnelCubeControolerOut;

	protected override void Awake () {
        base.Awake();
	}
	
	// Update is called once per frame
	protected override void Update () {
        base.Update();
        if (ended)
        {
            return;
        }
		
        if (!endedFirstStage)
        {
            if(IsClosed() && started)
            {
                endedFirstStage = true;
                Transform playerTransform = PlayerNewController.Instance.GetCachedTransform();
                // The player is detached before being moved, so it is placed in world space and
                // then attached to the exit cube at that position.
                playerTransform.SetParent(null);

                playerTransform.position = tunnelCubeControolerOut.transform.position;
                playerTransform.SetParent(tunnelCubeControolerOut.transform);

                tunnelCubeControolerOut.OpenCube();
            }
        }
        else
        {
            // The second stage only waits for the exit cube to finish opening; ended then stops
            // all further checks.
            if(tunnelCubeControolerOut.IsOpened())
            {
                this.ended = true;
                PlayerStateUtil.ChangeState(PlayerState.RUN);
            }
        }
	}

    public void StartTunneling()
    {
        // Closing starts first; started is set so Update's IsClosed check can trigger the
        // transfer.
        this.CloseCube();
        started = true;
    }
}
