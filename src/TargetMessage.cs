/// <summary>
/// The message flexi_camera_ray sends to an enemy's components while the view ray is on it: the
/// enemy's Target shows its name.
/// </summary>
[System.Serializable]
public class TargetMessage
{
}
