/// <summary>
/// 玩家数据变化时收到通知
/// </summary>
public interface IUpdateInfo
{
    void UpdatePlayerInfo(PlayerData playerData);
}
