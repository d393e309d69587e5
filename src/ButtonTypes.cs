/// <summary>
/// tab menu에서의 버튼의 타입을 정해주는 역할
/// </summary>
public enum ButtonTypes
{
    /// <summary>
    /// Listed first, so a default value means no type was set.
    /// </summary>
    NotDefined,
    Previous,
    Next
}
