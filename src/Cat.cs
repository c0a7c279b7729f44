/// <summary>
/// An interactable object whose click is accepted but does nothing.
/// </summary>
public class Cat : InteractebleObject
{
    public override void Click()
    {

    }
}
