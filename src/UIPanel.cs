/*
 * Base for panels; Show and Hide only toggle the GameObject.
 */
using UnityEngine;

public abstract class UIPanel : MonoBehaviour
{
    public void Show() => gameObject.SetActive(true);
    public void Hide() => gameObject.SetActive(false);
}
