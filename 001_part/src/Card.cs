/*
 * A single memory card. Clicks are forwarded to the scene's CardGameManager, which decides when to
 * flip, lock or reset the card. The face-up state is the active state of frontRoot, and matching
 * only disables the button.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    public int cardID;

    [Header("UI")]
    public UnityEngine.UI.Image backImage;

    public GameObject frontRoot;
    // 只负责：自己被点击
    public void OnCardClicked()
    {
        CardGameManager manager = FindObjectOfType<CardGameManager>();
        if (manager != null)
        {
            manager.CardFlipped(this);
        }
    }

    // 翻开（显示花色）
    public void FlipFront()
    {
        if (backImage != null)
        {
            backImage.enabled = false;
        }

        if (frontRoot != null)
        {
            frontRoot.SetActive(true);
        }
    }

    // 翻回来（显示牌背）
    public void FlipBack()
    {
        if (frontRoot != null)
        {
            frontRoot.SetActive(false);
        }

        if (backImage != null)
        {
            backImage.enabled = true; // ✅ 打开
        }
    }

    // 配对成功后锁住
    public void SetMatched()
    {
        GetComponent<UnityEngine.UI.Button>().interactable = false;
    }

    /// <summary>
    /// Reports whether the front is showing, so any face-up card counts. CardGameManager relies on
    /// matched cards staying face up.
    /// </summary>
    public bool IsMatched()
    {
        return frontRoot != null && frontRoot.activeSelf;
    }

    public void ResetCard()
    {
        // Shows the back first, then re-enables the button that SetMatched disabled.
        FlipBack();

        UnityEngine.UI.Button button = GetComponent<UnityEngine.UI.Button>();

        if (button != null)
        {
            button.interactable = true;
        }
    }
}
