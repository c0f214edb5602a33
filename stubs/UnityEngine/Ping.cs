// Stand-in for the Unity engine: Ping, a real ICMP echo. Not a Unity API: RedirectAddress, where a
// fixed address the game names is sent instead (this machine in every run and test).
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        public static string RedirectAddress { get; set; } = "127.0.0.1";

        private readonly Task<System.Net.NetworkInformation.PingReply> m_reply;

        public Ping(string address)
        {
            m_reply = new System.Net.NetworkInformation.Ping().SendPingAsync(RedirectAddress ?? address, 1000);
        }

        public bool isDone { get { return m_reply.IsCompleted; } }
    }
}
