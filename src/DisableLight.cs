/*
 * Deactivates its own GameObject as soon as the component awakes.
 */
using UnityEngine;

public class DisableLight : MonoBehaviour
{
    private void Awake()
    {
        gameObject.SetActive(false);
    }
}
