/*
 * Drives the player ball: Update turns taps into lane changes and score and casts rays to find the
 * platform underneath, and FixedUpdate moves the body toward a target position and rolls the mesh.
 * A frame in which neither ray finds a platform ends the game.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public LayerMask platformMask;

    public PlayerView playerView;

    /// <summary>
    /// Target position; the rigidbody is lerped toward it rather than set directly.
    /// </summary>
    private Vector3 position;
    public float moveSpeed = 5;
	public float fallSpeed = 50;

    public float rotationSpeed = 450;

    private GameObject currentPlatformObj;
    private PlatformInfo platformInfo;

    public bool isToMove;

    public bool isHittingRay1, isHittingRay2;

    public MeshRenderer meshRenderer;

    void Start()
    {
        position = playerView.rb.position;
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0) && GlobalData.isToSwitch && GlobalData.isInGamePlay)
        {
            // After a revive, DoPlay(false) leaves the ball still, so the first tap only starts
            // movement without switching lanes or scoring.
            if(!isToMove)
            {
                isToMove = true;
                return;
            }

            // LEFT sets x to -1 and RIGHT to 1. MIDDLE toggles: from 0 it goes to -1, and from -1
            // or 1 it goes to 0.
            switch (platformInfo.nextPlatformPosition)
            {
                case PlatformPosition.LEFT:
                    position.x = -1;
                    break;
                case PlatformPosition.RIGHT:
                    position.x = 1;
                    break;
                case PlatformPosition.MIDDLE:
                    if (position.x == 0)
                       position.x = -1;
                    else
                        position.x = 0;
                    break;
                default:
                    break;
            }

            SoundManager.Instance.PlaySound(SoundManager.Instance.point);
            ScoreManager.Instance.IncreaseScore();
        }
        
        RaycastHit hitRay;

        // Rays one unit long point down from two points on the ball and hit only platformMask
        // layers; the second is tried only when the first misses. GetComponent runs only when the
        // hit object changes.
        if (Physics.Raycast(playerView.rayPos1.position, -Vect.up, out hitRay, 1f, platformMask))
        {
            if(hitRay.collider != null)
            {
                if(currentPlatformObj == null || currentPlatformObj != hitRay.collider.gameObject)
                {
                    currentPlatformObj = hitRay.collider.gameObject;
                    platformInfo = currentPlatformObj.GetComponent<PlatformInfo>();
                }
            }
        }
        else
        {
            //If raycast for position 1 did not hit any platform, we use raycast for position 2 and do the same.
            if (Physics.Raycast(playerView.rayPos2.position, -Vect.up, out hitRay, 1f, platformMask))
            {
                if (hitRay.collider != null)
                {
                    if (currentPlatformObj == null || currentPlatformObj != hitRay.collider.gameObject)
                    {
                        currentPlatformObj = hitRay.collider.gameObject;
                        platformInfo = currentPlatformObj.GetComponent<PlatformInfo>();
                    }
                }
            }
            else
            {
                // The flag checks make game over fire once, since DoGameOver sets isGameOver and
                // clears isInGamePlay.
                if(GlobalData.isInGamePlay && !GlobalData.isGameOver)
                    GameManager.Instance.DoGameOver();
            }
        }
    }

    void FixedUpdate()
    {
        if(isToMove)
        {
            playerView.childMesh.Rotate(Vector3.right * rotationSpeed * Time.deltaTime, Space.Self);

            if (!GlobalData.isGameOver)
            {
                position += Vect.forward * Time.deltaTime * moveSpeed;
                // The lerp factor is deltaTime divided by 0.1. With a 0.02 s step it is 0.2, so
                // the body closes 20% of the gap each step.
                playerView.rb.position = Vector3.Lerp(playerView.rb.position, position, Time.deltaTime / .10f);
            }

            if (GlobalData.isToFallBall)
            {
                // Both the target and the body drop, so the forward lerp cannot pull the body back
                // up if it is still running.
                position += -Vect.up * Time.deltaTime * fallSpeed;
                playerView.rb.position += -Vect.up * Time.deltaTime * fallSpeed;
            }
        }
        
    }

    public void SetNewCharacter(Material mat)
    {
        // The same material is also written to slot 0 of the platform controller's curve
        // materials, so both stay matched.
        Controllers.self.platformController.materialsToCurve[0] = mat;
        meshRenderer.material = mat;
    }
}
