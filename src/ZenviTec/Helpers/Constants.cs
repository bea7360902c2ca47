/*
 * Groups fixed values into nested static classes: size limits, uninstall registry key paths,
 * numeric print action codes, template and rule type names, recipient type GUIDs and a source tag.
 * Every field is static readonly rather than const, so callers read it at run time instead of
 * having the value copied in at compile time.
 */
using System;

namespace ZenviTec.Helpers
{
    public static class Constants
    {
        /// <summary>
        /// Default Values to work with
        /// </summary>
        public static class Defaults
        {
            /// <summary>
            /// 26214400 bytes is 25 × 1024 × 1024. At the 8 × 1024 × 1024 chunk size below, a file
            /// of exactly this size splits into three full chunks and one chunk of 1 MiB.
            /// </summary>
            public static readonly long MaxFileSize = 26214400; // 25MB
            public static readonly int ChunkSize = 8388608; //8MB
        }

        /// <summary>
        /// Path in the Registry where the Printer Driver App is located
        /// </summary>
        public static class RegistryPath
        {
            public static readonly string HKCU_UninstallMinoZoPrint = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\ZenviTec\Print Driver";
            public static readonly string HKLM_UninstallMinoZoPrintWow64 = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\MinoZoPrintDriver";
            public static readonly string HKLM_UninstallMinoZoPrint = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\MinoZoPrintDriver";
        }

        public static class PrintActions
        {
            /// <summary>
            /// These use the same numbers as the PrintAction enum, where 2 is named
            /// SendToNewTemplate instead of CreateNewTemplate.
            /// </summary>
            public static readonly int SendToNewEnvelope = 0;
            public static readonly int SendToExistingEnvelope = 1;
            public static readonly int CreateNewTemplate = 2;
            public static readonly int SendToOneClick = 3;
            public static readonly int SendToDraftEnvelope = 4;
        }

        public static class TemplateOrRuleType
        {
            public static readonly string Template = "Template";
            public static readonly string TemplateMaster = "TemplateMaster";
            public static readonly string Rule = "Rule";
            public static readonly string MasterRule = "MasterRule";
        }

        public static class RecipientTypes
        {
            /// <summary>
            /// Compared by value in the TemplateRecipientList.RecipientTypeID setter, which fills
            /// the prefill name and email for Prefill. The Order setter raises values below 1 to 1
            /// for Signer.
            /// </summary>
            public static readonly Guid CC = new Guid("{63EA73C2-4B64-4974-A7D5-0312B49D29D0}");
            public static readonly Guid Signer = new Guid("{C20C350E-1C6D-4C03-9154-2CC688C099CB}");
            public static readonly Guid Sender = new Guid("{26E35C91-5EE1-4ABF-B421-3B631A34F677}");
            public static readonly Guid Prefill = new Guid("{712f1a0b-1ac6-4013-8d74-aac4a9bf5568}");

        }
        public static class CreatedSource
        {
            public static readonly string ZenviTec = "ZenviTec";
        }
    }
}
