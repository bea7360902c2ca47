/*
 * Eight failure categories, from Disconnected to Unknown, numbered 0 to 7 in declaration order.
 */
using System;
namespace ZenviTec.Models.Enum
{
    public enum ErrorType
    {
        Disconnected,
        TimedOut,
        EnvelopeLocked,
        EnvelopeUnavailable,
        EnvelopeAllowanceExceeded,
        InvalidToken,
        Cancelled,
        Unknown
    }
}
