/*
 * Initializes the assigned menu UI when this object awakes in the scene.
 */
using UnityEngine;

public class MenuBootstrap : MonoBehaviour
{
    [SerializeField] private MenuUI _menuUI;
    private void Awake()
    {
        _menuUI.Initialize();
    }
}
