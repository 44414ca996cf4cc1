/// <summary>
/// The quality levels, as QualitySettings.names orders them.
/// </summary>
public enum VideoQuality
{
    Low,
    Normal,
    High,
}
