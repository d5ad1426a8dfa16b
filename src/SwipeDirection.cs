/// <summary>
/// Directions a swipe can take; Null stands for no swipe detected.
/// </summary>
public enum SwipeDirection
{
    Null,
    Left,
    Right,
    Up,
    Down
}
