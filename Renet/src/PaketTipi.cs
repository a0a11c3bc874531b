using System.Collections.Concurrent;
using System.Net.Sockets;

namespace Renet
{
    /// <summary>
    /// Members take values 0, 1, 2, 3 in declaration order; reordering renumbers them.
    /// </summary>
    public enum PaketTipi
    {
        duzenli,
        duzensiz,
        sistem,
        RpcD,
    }
}
