using ZenviTec.Models.Enum;
using System;
using System.IO;
using System.Linq;

namespace ZenviTec.Models
{
    /// <summary>
    /// Contains a print job sent to the printer, originally supposed to be retrived from the print data received from the printer
    /// </summary>
    public class PrintJob
    {
        /// <summary>
        ///  The action the PInvoke will need to take on this job (eg. Send, Sign)
        /// </summary>
        public PrintAction Type { get; set; }
        /// <summary>
        ///  The current status of the print job
        /// </summary>
        public PrintJobStatus Status { get; set; }
        /// <summary>
        /// Date of the job's creation
        /// </summary>
        public DateTime DateCreated { get; set; }
        /// <summary>
        ///  The Envelope to send or retrieve data too
        /// </summary>
        public Guid EnvelopeId { get; set; }
        /// <summary>
        /// Template Document Id is used when saving a template. So allow users to update the template
        /// </summary>
        public int TemplateDocumentId { get; set; }
        public string Name { get; set; }
        public byte[] Content { get; set; }

        /// <summary>
        /// Error eg. for already signed
        /// </summary>
        public string ErrorCode { get; set; }
        /// <summary>
        /// Error message
        /// </summary>
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Defaults describe a fresh send-to-new-envelope job; Content stays null until set.
        /// </summary>
        public PrintJob()
        {
            Type = PrintAction.SendToNewEnvelope;
            Status = PrintJobStatus.New;
            DateCreated = DateTime.Now;
            EnvelopeId = Guid.Empty;
            Name = String.Empty;
            Content = null;
            ErrorCode = string.Empty;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Serialize the job to bytes
        /// </summary>
        /// <returns>bytes array</returns>
        public byte[] GetBytes()
        {
            // Field order here must match Parse exactly, since the format carries no field tags or
            // version.
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                writer.Write((int)Type);
                writer.Write((int)Status);
                writer.Write(DateCreated.Ticks);
                // Written as text and read back with Guid.Parse, so the ID must keep a parsable
                // form.
                writer.Write(EnvelopeId.ToString());
                writer.Write(Name);
                // Throws if Content is still null, as the constructor leaves it.
                writer.Write(Content.Length);
                if (Content.Length > 0) writer.Write(Content);
                writer.Write(ErrorCode);
                writer.Write(ErrorMessage);
                // GetBuffer returns the whole internal buffer, which may be longer than the bytes
                // written, so trailing zeros can follow the data.
                return ms.GetBuffer();
            }
        }

        /// <summary>
        /// Parse a printed job from stream received from the printer.
        /// </summary>
        /// <param name="bytes">bytes array</param>
        public static PrintJob Parse(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream(bytes, false))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                // Enum values are cast without range checks; an unknown number yields an undefined
                // enum value.
                PrintAction type = (PrintAction)reader.ReadInt32();
                PrintJobStatus status = (PrintJobStatus)reader.ReadInt32();
                DateTime date = new DateTime(reader.ReadInt64());
                Guid envelopeId = Guid.Parse(reader.ReadString());
                string name = reader.ReadString();
                // A length larger than the bytes left makes ReadBytes return a shorter array
                // rather than fail.
                int length = reader.ReadInt32();
                byte[] content = reader.ReadBytes(length);
                string errorCode = reader.ReadString();
                string errorMessage = reader.ReadString();
                return new PrintJob()
                {
                    Type = type,
                    Status = status,
                    DateCreated = date,
                    EnvelopeId = envelopeId,
                    Name = name,
                    Content = content,
                    ErrorCode = errorCode,
                    ErrorMessage = errorMessage
                };
            }
        }
    }
}
