// Parts of the farm ground texture that MapManager picks uvs for.
public enum MeshPart
{
    Center,
    Top,
    Right,
    Bottom,
    Left,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
    CenterTop,
    CenterRight,
    CenterBottom,
    CenterLeft,
    CenterTopLeft,
    CenterTopRight,
    CenterBottomLeft,
    CenterBottomRight,
    CenterTopBottom,
    CenterLeftRight
}
