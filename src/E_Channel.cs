/// <summary>
/// 渠道类别：Channels.ChangePlat 认得的商店
/// </summary>
public enum E_Channel
{
    vivo,
    oppo,
    huawei
}
