/*
 * Tests program classes that need no WPF: the dated file logger, PrintJob byte serialization,
 * CryptoHelper phrase encryption and the SecureString conversions. Each test builds its own
 * objects and needs no server.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
using ZenviTec.Helpers;
using ZenviTec.Models;
using ZenviTec.Models.Enum;

namespace ZenviTec.Tests
{
    /// <summary>
    /// The program's classes that load outside WPF: its logger, print jobs and token crypto.
    /// </summary>
    public class ProgramTests
    {
        [Fact]
        public void Logger_writes_a_dated_file_and_drops_lower_levels()
        {
            // A fresh folder for each run keeps lines from earlier runs out of the file. The test
            // can read the file afterwards, so the logger creates the folder itself.
            string folder = Path.Combine(Path.GetTempPath(), "ZenviTec.Tests", Guid.NewGuid().ToString("N"));
            var logger = new Logger(Path.Combine(folder, "app.log"), LogLevels.WARNING);
            DateTime today = DateTime.Now;
            // The given name's extension is replaced by a dated .txt name, with month and day not
            // zero-padded.
            Assert.Equal(Path.Combine(folder, $"app.{today.Year}-{today.Month}-{today.Day}.txt"), logger.FileName);

            logger.Log(LogLevels.TRACE, "dropped");
            logger.Log(LogLevels.ERROR, "kept");
            logger.Log(LogLevels.WARNING, new InvalidOperationException("failure"));
            logger.LogVersion();

            // Expected lines in order: the ERROR message, the logged exception's text, then the
            // version line.
            string[] lines = File.ReadAllLines(logger.FileName);
            Assert.DoesNotContain(lines, l => l.Contains("dropped"));
            Assert.StartsWith("ERROR", lines[0]);
            Assert.EndsWith("kept", lines[0]);
            Assert.Contains("failure - ", lines[1]);
            // The version line starts with TRACE but is still written, although this logger drops
            // TRACE messages.
            Assert.StartsWith("TRACE", lines[2]);
            Assert.EndsWith("ver. " + CommonHelper.GetVersionNumber(), lines[2]);

            // A bare file name, as an empty log folder setting gives, logs in the working folder.
            var bare = new Logger("ZenviTec.txt");
            var bareApi = new BradeLix.PInvokeRestAPI.Helpers.APILogger("ZenviTec.API.txt");
            // Nothing has been logged yet, so both constructors must create their file themselves.
            Assert.True(File.Exists(bare.FileName) && File.Exists(bareApi.FileName));
            File.Delete(bare.FileName);
            File.Delete(bareApi.FileName);
        }

        [Fact]
        public void PrintJob_round_trips_through_its_bytes()
        {
            var job = new PrintJob
            {
                Type = PrintAction.SendToDraftEnvelope,
                Status = PrintJobStatus.InProgress,
                EnvelopeId = Guid.NewGuid(),
                Name = "contract.pdf",
                Content = new byte[] { 1, 2, 3, 4 },
                ErrorCode = "E1",
                ErrorMessage = "already signed"
            };
            // DateCreated is never set above but must match after parsing, so the bytes carry it.
            PrintJob parsed = PrintJob.Parse(job.GetBytes());
            Assert.Equal(job.Type, parsed.Type);
            Assert.Equal(job.Status, parsed.Status);
            Assert.Equal(job.DateCreated, parsed.DateCreated);
            Assert.Equal(job.EnvelopeId, parsed.EnvelopeId);
            Assert.Equal(job.Name, parsed.Name);
            Assert.Equal(job.Content, parsed.Content);
            Assert.Equal(job.ErrorMessage, parsed.ErrorMessage);
        }

        [Fact]
        public void CryptoHelper_needs_the_same_phrase_to_decrypt()
        {
            // The overloads without a phrase use a default one. With a generated phrase the
            // ciphertext differs, and that same phrase is needed to decrypt.
            string encrypted = CryptoHelper.EncryptToBase64("token-123");
            Assert.NotEqual("token-123", encrypted);
            Assert.Equal("token-123", CryptoHelper.DecryptFromBase64(encrypted));

            string phrase = CryptoHelper.GeneratePhrase(Guid.NewGuid().ToString(), Guid.NewGuid().ToString());
            string withPhrase = CryptoHelper.EncryptToBase64("token-123", phrase);
            Assert.NotEqual(encrypted, withPhrase);
            Assert.Equal("token-123", CryptoHelper.DecryptFromBase64(withPhrase, phrase));
        }

        [Fact]
        public void SecureString_round_trips_a_token()
        {
            // Both conversions are extension methods on string and SecureString.
            Assert.Equal("bearer-token", "bearer-token".ConvertToSecureString().ConvertToString());
        }
    }
}
