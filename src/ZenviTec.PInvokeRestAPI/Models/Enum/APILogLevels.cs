/*
 * Four log severity levels; in declaration order, DEBUG is 0 and ERROR is 3.
 */
using System;

namespace ZenviTec.Models.Enum
{
    public enum APILogLevels
    {
        DEBUG,
        TRACE,
        WARNING,
        ERROR
    }
}
