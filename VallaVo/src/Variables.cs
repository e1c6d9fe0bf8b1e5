namespace VallaVo
{
    /// <summary>
    /// The values of the analysis requests (the indexes of the matching combo boxes).
    /// </summary>
    internal static class Variables
    {
        internal static class DalrilinEDR
        {
            internal enum InstructionSet { Instr0 = 0, Instr1 = 1, Instr2 = 2 }
            internal enum UserSkillLevel { Beginner = 0, Intermediate = 1, Expert = 2 }
        }

        internal static class Dalrilin
        {
            internal enum VerdictType { Simple = 0, Advanced = 1, Expert = 2 }
        }
    }
}
