using BrateLix.Net.Command;

namespace BrateLix.Net
{
    /// <summary>
    /// 网络返回数据
    /// </summary>
    public delegate void ReceiveNetWorkData(int cmd, BaseCommand data);
}
