/// <summary>
/// Touch input reaches the player only while DetectionEnable is true.
/// </summary>
public class InputManager : Singleton<InputManager>
{
    public bool DetectionEnable { get; set; } = true;
}
