/// <summary>
/// Share platforms numbered 0 to 10, then TWITTER 12 through TENCENT_WEIBO 16; 11 is skipped.
/// </summary>
public enum Platform
{
    SINA,
    WEIXIN,
    WEIXIN_CIRCLE,
    QQ,
    QZONE,
    RENREN,
    DOUBAN,
    LAIWANG,
    LAIWANG_CIRCLE,
    YIXIN,
    YIXIN_CIRCLE,
    TWITTER = 12,
    INSTAGRAM,
    SMS,
    EMAIL,
    TENCENT_WEIBO,
}
