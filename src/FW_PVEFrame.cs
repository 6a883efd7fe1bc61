/// <summary>
/// A frame type that adds nothing to what FrameBase provides.
/// </summary>
public class FW_PVEFrame : FrameBase
{
}
