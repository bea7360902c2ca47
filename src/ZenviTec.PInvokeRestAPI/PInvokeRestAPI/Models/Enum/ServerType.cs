/*
 * Three server choices, numbered 0 to 2: Production, Staging and Demo.
 */
using System;

namespace ZenviTec.PInvokeRestAPI.Models.Enum
{
    public enum ServerType
    {
        Production,
        Staging,
        Demo
    }
}
