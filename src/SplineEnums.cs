/// <summary>
/// Spline settings for end-point handling, orientation source and wrapping past the end.
/// </summary>
public enum eEndPointsMode
{
    AUTO, AUTOCLOSED, EXPLICIT
}

public enum eOrientationMode
{
    NODE, TANGENT
}

public enum eWrapMode
{
    ONCE, LOOP
}
