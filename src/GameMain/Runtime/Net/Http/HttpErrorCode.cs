namespace GameMain.Runtime.Net.Http
{
    /// <summary>
    /// Values mirror server response codes, so they must match the server exactly.
    /// </summary>
    public enum HttpErrorCode
    {
        // 成功
        Success = 0,

        // 客户端发送的协议格式错误
        ClientSendParamError = 1,

        // Model层发生错误
        ModelError = 2,

        // 服务器运行逻辑报错
        ServerRunError = 3,

        // 客户端发送的协议号错误
        ClientSendPacketId = 4,

        // 客户端发送协议Session错误
        ClientSendPacketSession = 5,

        // 账号已存在
        AccountExist = 6,

        // 注册账号错误
        RegisterError = 7,

        // 账号不存在
        AccountNotExist = 8,

        // 密码错误
        PasswordError = 9,

        // 奖励已经领取过
        ReceivedReward = 10,

        // 名字重复
        NameRepeat = 11,

        // 货币不够
        MoneyNotEnough = 12,

        // 银行密码错误
        BankPasswordError = 13,

        // 邮件不存在
        EmailNotExist = 14,

        // 邮件已经有奖励
        EmailHasReward = 15,

        // 邮件发奖失败
        EmailRewardFail = 16,

        // 玩家不存在
        PlayerNotExist = 19,

        // 模板数据错误
        TplNull = 20,

        // 链式协议后续处理存在错误
        HttPLinkError = 21,

        // 交易超上限
        TradeOverLimit = 22,

        // 没有找到在线社交奖品
        GiftNotExist = 23,

        // 礼品码不足
        GiftNotEnough = 24,

        // 异地登陆
        OtherLogin = 25,
    }
}
