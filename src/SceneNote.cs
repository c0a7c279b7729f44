/*
 * Holds inspector-set note text, color, font size and offset; it has no behavior.
 */
using UnityEngine;

public class SceneNote : MonoBehaviour
{
    [Header("Настройки текста")]
    [TextArea] public string noteText = "Ваша заметка здесь";
    public Color textColor = Color.yellow;
    public int fontSize = 20;
    public Vector3 offset = new Vector3(0, 2f, 0);
}
