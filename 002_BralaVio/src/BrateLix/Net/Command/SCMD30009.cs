// Challenge drop-pool reply: the drop, tdrop and odrop pools, read as in the enter-scene reply.
namespace BrateLix.Net.Command
{
    public class SCMD30009 : SCMD12005
    {
    }
}
