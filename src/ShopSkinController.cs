/*
 * Shows one shop skin entry. Its image stays hidden after each enable until Init shows it and sets
 * the animator's isLocked flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSkinController : MonoBehaviour
{
    private Animator animator;
    private Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    private void OnEnable()
    {
        image.enabled = false;
    }

    public void Init(bool isLocked) {
        // The animator is looked up only on the first Init call.
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        image.enabled = true;
        animator.SetBool("isLocked", isLocked);
    }
}
