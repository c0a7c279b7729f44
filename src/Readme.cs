using UnityEngine;

/// <summary>
/// Holds information specific to Readme documentation for an asset.
/// </summary>
public class Readme : ScriptableObject
{
    /// <summary>
    /// Small icon displayed in the Readme menu.
    /// </summary>
    public Texture2D icon;

    /// <summary>
    /// Title used in the Readme Menu.
    /// </summary>
    public string title;

    /// <summary>
    /// Set of sections which display headers and text.
    /// </summary>
    public Section[] sections;

    /// <summary>
    /// Tracks manual loading state.
    /// </summary>
    public bool loadedLayout;

    /// <summary>
    /// Serializable so each section's heading, text and link can be edited and stored inside the
    /// asset.
    /// </summary>
    [System.Serializable]
    public class Section
    {
        public string heading, text, linkText, url;
    }
}
