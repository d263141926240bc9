/// <summary>
/// 关卡设置
/// </summary>
public class LevelData
{
    /// <summary>
    /// 各关挑战模式的目标时间(秒)，一关一个
    /// </summary>
    public static float[] ChallengeTime = new float[] { 30, 32, 34, 36, 38, 40, 42, 44, 46, 48 };
}
