/// <summary>
/// Plane states numbered from 1 (STAY 1, OVER 2, FLY 3, FALLING 4), so the default value 0 matches
/// none of them.
/// </summary>
public enum PLANE_STATE
{
    STAY = 1, OVER, FLY, FALLING
}
