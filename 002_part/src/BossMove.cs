/*
 * Moves the boss about its starting position each frame according to the mask read from a
 * MaskManager on the same object, and can hold it still for a timed freeze. Update either counts
 * the freeze down or refreshes the mask and calls PerformMovement. PerformMovement computes
 * offsets from Time.time instead of adding them up, so after a freeze the boss jumps to wherever
 * the time-based pattern now is. Anger also enlarges and raises the boss; every other mask
 * restores normalSize.
 */
using UnityEngine;

public class BossMove : MonoBehaviour
{
    public float moveSpeed = 5f;
    public float moveRange = 5f;
    public float verticalRange = 2f; 
    public float verticalSpeed = 2f; 
    public Vector3 angerSize = new Vector3(2f, 2f, 1f); 
    public Vector3 normalSize = new Vector3(1f, 1f, 1f); 
    public float angerVerticalOffset = 1f;
    public float maxLeftMove = 2f; 
    private Vector3 initialPosition; 
    private bool isFrozen = false; 
    private float freezeTimeRemaining = 0f; 
    private MaskManager maskManager;
    private MaskType currentMask;
    private float time = 0; 

    void Start()
    {
        initialPosition = transform.position;
        // This needs a MaskManager on this same GameObject.
        maskManager = GetComponent<MaskManager>();
        currentMask = maskManager.GetCurrentMask();
    }

    void Update()
    {
        if (isFrozen)
        {
            freezeTimeRemaining -= Time.deltaTime;
            if (freezeTimeRemaining <= 0)
            {
                Unfreeze();
            }
            return;
        }
        currentMask = maskManager.GetCurrentMask();

        PerformMovement();
    }

    void PerformMovement()
    {
        float horizontalMovement = 0f;
        float verticalMovement = 0f;
        switch (currentMask)
        {
            case MaskType.Joy:
                horizontalMovement = 0f;
                break;

            case MaskType.Anger:
                // Anger's PingPong spans 0 to 14 × moveRange, so with moveRange 5 the offset runs
                // from -5 to 65. The next two steps limit it to between -maxLeftMove and 0, which
                // is -2 to 0 with the defaults.
                horizontalMovement = Mathf.PingPong(Time.time * moveSpeed * 2f, moveRange * 14) - moveRange;
                if (horizontalMovement < -maxLeftMove)
                {
                    horizontalMovement = -maxLeftMove; 
                }
                horizontalMovement = Mathf.Clamp(horizontalMovement, -moveRange, 0); 
                transform.localScale = angerSize;
                verticalMovement = angerVerticalOffset;
                break;

            case MaskType.Sorrow:
                // Sorrow swings between -moveRange and +moveRange at a quarter of Anger's rate;
                // Fear below uses three-eighths.
                horizontalMovement = Mathf.PingPong(Time.time * moveSpeed * 0.5f, moveRange * 2) - moveRange;
                break;

            case MaskType.Love:
                horizontalMovement = 0f;
                break;

            case MaskType.Fear:
                horizontalMovement = Mathf.PingPong(Time.time * moveSpeed * 0.75f, moveRange * 2) - moveRange;
                break;
        }
        transform.position = new Vector3(
            initialPosition.x + horizontalMovement,
            initialPosition.y + verticalMovement,
            transform.position.z);

        if (currentMask != MaskType.Anger)
        {
            transform.localScale = normalSize;
        }
    }

    public void Freeze(float freezeDuration)
    {
        // A freeze while already frozen is ignored, so it does not extend the remaining time.
        if (!isFrozen)
        {
            isFrozen = true;
            freezeTimeRemaining = freezeDuration; 
            Debug.Log("Boss is frozen!");
        }
    }

    void Unfreeze()
    {
        isFrozen = false;
        Debug.Log("Boss is unfrozen!");
    }

    // Triggered when the player uses the BigAttack ability
    public void TriggerBigAttack()
    {
        Freeze(3f); 
    }
}
