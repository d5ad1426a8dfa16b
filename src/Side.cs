public enum Side
{
    Left,
    Right,
    Up,
    Down
}
