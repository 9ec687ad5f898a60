/*
 * Three choices for an unreachable port: disconnect, reconnect, or another port.
 */
namespace BelnoVia.Dto
{
    public enum EPortUnreachableActions
    {
        Disconnect,
        Reconnect,
        DifferentPort
    }
}
