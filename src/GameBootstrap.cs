/*
 * Initializes the assigned game UI when this object awakes in the scene.
 */
using UnityEngine;

public class GameBootstrap : MonoBehaviour
{
    [SerializeField] private GameUI _gameUI;

    private void Awake()
    {
        _gameUI.Initialize();
    }
}
