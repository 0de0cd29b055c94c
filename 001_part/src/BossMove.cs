/*
 * Drives the boss's idle motion and two timed effects from per-frame state. Update moves it
 * sideways, advances a sine float, counts down the anger timer and steps the dash. LateUpdate then
 * applies the anger scale and adds only the change in float offset to y, so the float stacks on
 * whatever x and y Move or the dash wrote this frame. Freeze and TriggerBigAttack are called from
 * outside to start those effects.
 */
using UnityEngine;

public class BossMove : MonoBehaviour
{
    public float moveSpeed = 2f;
    public float moveRange = 3f;

    public float verticalRange = 0.5f;
    public float verticalSpeed = 2f;

    public Vector3 angerSize = new Vector3(1.5f, 1.5f, 1);
    public Vector3 normalSize = Vector3.one;

    private bool isAngerMode = false;

    private float verticalOffset = 0f;
    /// <summary>
    /// Holds the offset already added to y. LateUpdate adds only the difference, so the float
    /// oscillates instead of accumulating.
    /// </summary>
    private float appliedVerticalOffset = 0f;
    public float angerVerticalOffset = 1f;

    public float maxLeftMove;

    /// <summary>
    /// Starting at 1 makes the first VerticalFloat call choose a height scale at once.
    /// </summary>
    private float floatTime = 1f;
    private float heightScale = 0f;

    private float freezeTimer = 0f;

    private bool isBigAttacking = false;
    private float bigAttackTime = 0f;
    private Vector3 bigAttackStartPos;
    private Vector3 bigAttackMidPos;
    private Vector3 bigAttackEndPos;

    void Update()
    {
        Move();
        VerticalFloat();
        UpdateFreeze();
        // This runs after Move, so while the dash is active its Lerp overwrites the sideways drift
        // for this frame.
        UpdateBigAttack();
    }

    // 静态横向移动
    void Move()
    {
        Vector3 pos = transform.position;

        pos.x += moveSpeed * Time.deltaTime;

        // 来回移动
        if (pos.x > moveRange || pos.x < -moveRange)
        {
            moveSpeed *= -1;
        }

        transform.position = pos;
    }

    // 静态上下浮动
    void VerticalFloat()
    {
        // The height scale is only re-chosen when a sine cycle completes, so an anger change
        // alters the amplitude at the next cycle boundary. With verticalSpeed 2, a cycle lasts 0.5
        // s.
        if (floatTime >= 1f)
        {
            floatTime = 0f;

            // 生气时上下更明显
            heightScale = isAngerMode ? angerVerticalOffset : verticalRange;
        }

        floatTime += Time.deltaTime * verticalSpeed;
        verticalOffset = Mathf.Sin(floatTime * Mathf.PI * 2) * heightScale;
    }

    // ✅ 冻结机制
    public void Freeze(float freezeDuration)
    {
        isAngerMode = true; // 👈 切换模式（会影响上下幅度）
        // A second call replaces the remaining time with the new duration instead of adding to it.
        freezeTimer = freezeDuration;
    }

    void UpdateFreeze()
    {
        if (!isAngerMode)
            return;

        freezeTimer -= Time.deltaTime;

        if (freezeTimer <= 0f)
        {
            isAngerMode = false;
        }
    }

    // 大招
    public void TriggerBigAttack()
    {
        // The dash goes 1 unit right of the start, then back to 0.5 units left of it.
        bigAttackStartPos = transform.position;
        bigAttackMidPos = bigAttackStartPos + new Vector3(1f, 0, 0);
        bigAttackEndPos = bigAttackStartPos + new Vector3(-0.5f, 0, 0);

        bigAttackTime = 0f;
        isBigAttacking = true;
    }

    void UpdateBigAttack()
    {
        if (!isBigAttacking)
            return;

        bigAttackTime += Time.deltaTime;

        // ===== 第一段 =====
        if (bigAttackTime < 0.5f)
        {
            transform.position = Vector3.Lerp(
                bigAttackStartPos,
                bigAttackMidPos,
                bigAttackTime / 0.5f
            );
        }
        // ===== 第二段 =====
        else if (bigAttackTime < 1.3f)
        {
            transform.position = Vector3.Lerp(
                bigAttackMidPos,
                bigAttackEndPos,
                (bigAttackTime - 0.5f) / 0.8f
            );
        }
        else
        {
            // Snaps to the exact end point, because the last frame's time may overshoot 1.3 s.
            transform.position = bigAttackEndPos;
            isBigAttacking = false;
        }
    }

    // 把上下浮动叠加上去
    void LateUpdate()
    {
        // The scale follows anger mode directly, so it changes the moment Freeze is called or the
        // timer runs out.
        transform.localScale = isAngerMode ? angerSize : normalSize;

        Vector3 pos = transform.position;
        pos.y += verticalOffset - appliedVerticalOffset;
        appliedVerticalOffset = verticalOffset;
        transform.position = pos;
    }
}
