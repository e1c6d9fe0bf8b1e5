using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace VallaVo.Tests
{
    public class AnalysisTests
    {
        /// <summary>A PE file of the build: the program's own assembly.</summary>
        private static readonly string PeFilePath = typeof(CurrentData).Assembly.Location;

        [Fact]
        public void ElneNor_ReportsTheHeadersOfARealPeFile()
        {
            byte[] file = File.ReadAllBytes(PeFilePath);
            int pe = BitConverter.ToInt32(file, 0x3c), optional = pe + 24;
            ushort machine = BitConverter.ToUInt16(file, pe + 4), sections = BitConverter.ToUInt16(file, pe + 6), characteristics = BitConverter.ToUInt16(file, pe + 22);
            uint entryPoint = BitConverter.ToUInt32(file, optional + 16), sizeOfImage = BitConverter.ToUInt32(file, optional + 56);
            string imphash;
            using (var md5 = MD5.Create())
                imphash = BitConverter.ToString(md5.ComputeHash(Encoding.ASCII.GetBytes("mscoree._corexemain"))).Replace("-", "").ToLowerInvariant();

            using (var engine = new ElneNor(PeFilePath, "hash", file.Length, 1, 0, 1))
            {
                var lines = engine.ReturnLines();
                Assert.Contains(" I386" + string.Format("(0x{0:x})", machine), lines);
                Assert.Contains(" PE32 (32 bit)", lines);
                Assert.Contains(" " + imphash, lines);
                Assert.Contains(string.Format(" 0x{0:x}", entryPoint), lines);
                Assert.Contains(" " + sizeOfImage, lines);
                Assert.Contains(" " + sections, lines);
                Assert.Contains(string.Format(" 0x{0:x}", characteristics), lines);
                Assert.Contains("_CorExeMain", lines);
            }
            Assert.Empty(new ElneNor(Path.Combine(TestFiles.NewFolder(), "missing.exe"), "", 10, 1, 0, 1).ReturnLines());

            // A file cut short inside its last section is still reported.
            string truncated = Path.Combine(TestFiles.NewFolder(), "truncated.exe");
            File.WriteAllBytes(truncated, file.Take(file.Length - 100).ToArray());
            using (var engine = new ElneNor(truncated, "hash", file.Length - 100, 1, 1, 1)) // with the strings of its sections
                Assert.Contains(" PE32 (32 bit)", engine.ReturnLines());
        }

        [Fact]
        public void PeLibrary_RecognisesWholeImagesOnly()
        {
            string folder = TestFiles.NewFolder();
            string truncated = Path.Combine(folder, "truncated.exe"), text = Path.Combine(folder, "text.exe");
            File.WriteAllBytes(truncated, File.ReadAllBytes(PeFilePath).Take(1024).ToArray());
            File.WriteAllText(text, "MZ but no headers");

            Assert.True(Features.PeFile.IsPEFile(PeFilePath) && Features.ValidateFile.IsValidExe(PeFilePath));
            Assert.True(Features.PeFile.IsPEFile(truncated));
            Assert.False(Features.ValidateFile.IsValidExe(truncated));
            Assert.False(Features.PeFile.IsPEFile(text));
            Assert.Equal("VersionInfo", Features.Utility.ResolveResourceId(16));
            Assert.Equal("False,True,False,False,False,False,False,True,False,False,False,False,True,False,False", Features.Utility.ResolveFileCharacteristics(0x2102).ToString());
        }

        [Fact]
        public void GetFinalVerdict_ReadsWellFormedRepliesAndRefusesOthers()
        {
            var malicious = AnalysisService.GetFinalVerdict("Analysis\nANALYSISRESULT\n- VERDICT: malicious (Trojan)\n- CONFIDENCELEVEL: 97%\nEnd");
            Assert.Equal("malicious", malicious.VERDICT);
            Assert.Equal(97, malicious.CONTENT);
            Assert.Equal("Trojan", malicious.MalwareType);
            Assert.Equal("Trojan", malicious.MalwareName);

            var benign = AnalysisService.GetFinalVerdict("ANALYSISRESULT\nVERDICT: benign (none)\nCONFIDENCELEVEL: 88%\n.");
            Assert.Equal(("benign", 88), (benign.VERDICT, benign.CONTENT));
            Assert.Equal(DBNull.Value, benign.MalwareType);

            var unframed = AnalysisService.GetFinalVerdict("VERDICT: malicious\nCONFIDENCELEVEL: 90%\n.");
            Assert.Equal(("inconclusive", 0), (unframed.VERDICT, unframed.CONTENT));
        }

        [Fact]
        public void Analysis_IsRefusedBelow2500Tokens()
        {
            CurrentData.CurrentTokens = 2499;
            var (result, model) = AnalysisService.AnalyzeWithModelSelectionAsync(0, PeFilePath, "x", "", "", 10, "", 90).GetAwaiter().GetResult();
            Assert.Equal(-1, model);
            Assert.Equal(-2500, result.FinalScore);
            Assert.False(result.AnalysisSuccessful);
        }

        [Fact]
        public void Analysis_ServesACachedVerdictWithoutAskingTheModel()
        {
            string hash = Guid.NewGuid().ToString("N");
            SQL.AddOrUpdateDalrilinAnalysis(0, null, 0, "a.exe", "a.exe", hash, "", 1234, -1, "", 0, 0, null, null, null,
                new System.Collections.Generic.List<Tuple<int, int>> { Tuple.Create(0, 95) }, 0, 0, "Trojan", "Evil", "cached report");
            CurrentData.CurrentTokens = 5000;
            CurrentData.InternetIsActive = true;
            try
            {
                var (result, model) = AnalysisService.AnalyzeWithModelSelectionAsync(0, PeFilePath, hash, "", "", 1234, "", 90, null, false).GetAwaiter().GetResult();
                Assert.Equal(0, model);
                Assert.True(result.AnalysisSuccessful);
                Assert.Equal(95, result.FinalScore);
                Assert.Equal("malware", result.Verdict);
                Assert.Equal("cached report", result.AnalysisReport);

                // Not cached: the model itself is asked, which fails here, and the analysis reports it.
                var (uncached, _) = AnalysisService.AnalyzeWithModelSelectionAsync(0, PeFilePath, hash + "x", "", "", 1234, "", 90, null, false).GetAwaiter().GetResult();
                Assert.False(uncached.AnalysisSuccessful);
            }
            finally
            {
                CurrentData.InternetIsActive = false;
                CurrentData.CurrentTokens = 0;
            }
        }
    }
}
