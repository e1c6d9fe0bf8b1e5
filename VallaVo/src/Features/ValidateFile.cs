using System;
using System.IO;

namespace Features
{
    public static class ValidateFile
    {
        /// <summary>
        /// Tells whether the file is a whole PE image: its headers parse and every section's data lies inside the file.
        /// </summary>
        public static bool IsValidExe(string path)
        {
            try
            {
                using (var pe = new PeFile(path))
                {
                    if (!PeFile.HasPESignature(pe.Buff))
                        return false;
                    foreach (var section in pe.ImageSectionHeaders)
                        if ((ulong)section.PointerToRawData + section.SizeOfRawData > (ulong)pe.Buff.Length)
                            return false;
                    return pe.Is32Bit || pe.Is64Bit;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
