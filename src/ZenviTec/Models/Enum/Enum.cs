using System;
using System.Linq;

namespace ZenviTec.Models.Enum
{
    /// <summary>
    /// Print Action to carry out by the Print Driver when receiving Header from the app
    /// </summary>
    public enum PrintAction : int
    {
        /// <summary>
        /// These values are written as integers into the print job bytes, so renumbering breaks
        /// jobs produced by the other side.
        /// </summary>
        SendToNewEnvelope = 0,
        SendToExistingEnvelope,
        SendToNewTemplate,
        SendToOneClick,
        SendToDraftEnvelope
    }

    /// <summary>
    /// Status of the Print Job
    /// </summary>
    public enum PrintJobStatus : int
    {
        /// <summary>
        /// When the job just arrvied from the printer but was not acknowledged by the ZenviTec yet
        /// </summary>
        New = 0,
        /// <summary>
        /// When the ZenviTec is working with the job (submitted)
        /// </summary>
        InProgress,
        /// <summary>
        /// When the Job was completed successfuly by ZenviTec
        /// </summary>
        Success,
        /// <summary>
        /// When the Job was Cancelled by Driver (eg user closed the window without saving)
        /// </summary>
        Cancelled,
        /// <summary>
        /// When the Job Failed (eg ZenviTec failed to Process the job)
        /// </summary>
        Failed
    }

    /// <summary>
    /// Type of the print job
    /// </summary>
    public enum PrintJobType : int
    {
        Sign = 0,
        Send
    }
    /// <summary>
    /// Type of the recepient
    /// </summary>
    public enum RecipientType : int
    {
        /// <summary>
        /// These numbers are separate from the recipient type GUIDs in Constants.
        /// </summary>
        Signer = 0,
        CC = 1,
        Prefill = 2
    }

    /// <summary>
    /// Defines how logging system works (0 being verbose - everything is logged, and 3 is only error messages)
    /// </summary>
    public enum LogLevels : int
    {
        /// <summary>
        /// Ordered by severity; the logger writes a message when its value is at least the
        /// configured level.
        /// </summary>
        DEBUG = 0,
        TRACE = 1,
        WARNING = 2,
        ERROR = 3
    }

    public enum LogSaveOption
    {
        Today,
        LastWeek,
        LastMonth
    }

    /// <summary>
    /// Type of Error
    /// </summary>
    public enum ErrorType : int
    {
        /// <summary>
        /// Values follow declaration order starting at 0, so adding entries in the middle shifts
        /// the later numbers.
        /// </summary>
        Disconnected,
        TimedOut,
        EnvelopeLocked,
        EnvelopeUnavailable,
        EnvelopeAllowanceExceeded,
        InvalidToken,
        Cancelled,
        Unknown
    };

    public enum ServerType : int
    {
        Production = 0,
        Staging
    }
}
