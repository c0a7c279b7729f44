/*
 * Holds static references to shared systems; UISystem and JSONSaveSystem set theirs in Initialize.
 */
using UnityEngine;

public class G : MonoBehaviour
{
    public static Main main;
    public static UISystem ui;
    public static Data data;
    public static JSONSaveSystem saveSystem;
    public static AudioSystem audio;
    public static Bear bear;
}
