/// <summary>
/// Account kinds: six named ones take 0 to 5, then TYPE1 to TYPE10 take 11 to 20.
/// </summary>
public enum AccountType
{
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO,
    QQ,
    QQ_WEIBO,
    ND91,



    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20,

}
