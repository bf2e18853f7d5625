/// <summary>
/// An enum with no members; only its default value 0 exists.
/// </summary>
public enum GuideType
{
}
