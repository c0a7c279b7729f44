/// <summary>
/// How RaycastDetector treats an interactable on click.
/// </summary>
public enum InteractebleObjectType
{
    PickUpable,
    Clickable
}
