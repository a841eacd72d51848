/// <summary>
/// Shared option sets for a 2D terrain system: colour, fill, direction, cap collider, collider and
/// section modes. It also declares an interface for paths that rebuild, with a flag asking for a
/// full rebuild.
/// </summary>
public enum Ferr2DT_ColorType
{
    SolidColor,
    Gradient,
    DistanceGradient,
    PreserveVertColor
}

public enum Ferr2DT_FillMode
{
    Closed,
    Skirt,
    None,
    InvertedClosed,
    FillOnlyClosed,
    FillOnlySkirt
}

public enum Ferr2DT_TerrainDirection
{
    Top = 0,
    Left = 1,
    Right = 2,
    Bottom = 3,
    /// <summary>
    /// None is 100 instead of 4, so the four sides keep 0 to 3 and None lies outside that range.
    /// </summary>
    None = 100
}

public enum Ferr2D_CapColliderType
{
    Rectangle,
    Circle,
    Connected,
    ConnectedSharp,
    IntersectionSharp,
    IntersectionTop,
    IntersectionEdge
}

public enum Ferr2D_ColliderMode
{
    None,
    Polygon2D,
    Edge2D,
    Mesh3D
}

public interface Ferr2D_IPath
{
    void Build(bool aFullRebuild);
}

public enum Ferr2D_SectionMode
{
    Normal,
    Invert,
    None
}
