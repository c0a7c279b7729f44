/// <summary>
/// 1-based rendering-layer indices, as InteractebleObject.AddRenderingLayer reads them; 1 is the
/// default layer every renderer starts on.
/// </summary>
public enum CustomRenderingLayers
{
    PlayerLook = 2
}
