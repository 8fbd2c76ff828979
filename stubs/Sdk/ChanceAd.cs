// Stand-in for the Chance ad SDK's enums, which src/ only names as parameter types (no value is used).
public enum BannerPosition
{
}

public enum BannerMoveDirection
{
}
