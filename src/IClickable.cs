/// <summary>
/// Contract for anything that responds to a click through one parameterless handler.
/// </summary>
internal interface IClickable
{
    void OnClick();
}
