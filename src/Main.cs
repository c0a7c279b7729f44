/*
 * Persistent root that survives scene loads, sets G.main, and initializes the save system before
 * creating Data, whose constructor loads through it, then the UI; Start initializes audio and
 * loads the Game scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Main : MonoBehaviour
{
    [SerializeField] private Data               _data;
    [SerializeField] private UISystem           _uiSystem;
    [SerializeField] private AudioSystem        _audioSystem;
    [SerializeField] private JSONSaveSystem     _saveSystem;
    
    [SerializeField] public bool IsDebug;

    private void Awake()
    {
        IsDebug = false;
        
        DontDestroyOnLoad(gameObject);

        G.main = this;

        _saveSystem.Initialize();
        _data = new Data();

        _uiSystem.Initialize();
    }

    private void Start()
    {
        _audioSystem.Initialize();
        SceneManager.LoadScene("Game");
    }

    private void Update()
    {

    }
}
