using System.Drawing;

namespace VallaVo.Properties
{
    /// <summary>
    /// The program's resources: the SQL texts of the event-viewer store, and its images and icons
    /// (blank placeholders: the shipped artwork is not part of the sources).
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Format template where {0} is the table and {1} to {9} are the columns. Types go by
        /// position: the first column is datetime, the next two are integer, and the last six are
        /// text.
        /// </summary>
        internal const string CreateTable = "Create Table If Not Exists {0} ({1} datetime, {2} integer, {3} integer, {4} text, {5} text, {6} text, {7} text, {8} text, {9} text)";
        /// <summary>
        /// A row must match event id, process path and parent process path together; {1} to {3}
        /// name those three columns.
        /// </summary>
        internal const string SELECTALLFROMWHEREEventIDProcessPathParentProcessPath = "Select * From {0} Where {1} = @EventID And {2} = @ProcessPath And {3} = @ParentProcessPath";
        internal const string INSERTINTOEventViewerLoggedStatusEventIDUserComputerFormatDescriptionProcessPathParentProcessPathCorrelationIDVALUESloggedstatuseventIDUsercomputerformatDescriptprocessPathparentProcessPathcorrelationID =
            "Insert Into {0} ({1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}) Values (@Logged, @Status, @EventID, @User, @Computer, @FormatDescription, @ProcessPath, @ParentProcessPath, @CorrelationID)";
        /// <summary>
        /// Unlike the other templates, the sort column is written out as Logged, so the table's
        /// time column must carry exactly that name.
        /// </summary>
        internal const string SELECTASFROMOrderByColumnASC = "Select * From {0} Order By Logged Asc";
        /// <summary>
        /// Every row sharing both the timestamp and the event id is removed, not just a single row.
        /// </summary>
        internal const string DELETEFROMWHEREColumnLoggedISandEventIDIS = "Delete From {0} Where {1} = @Logged And {2} = @EventID";

        /// <summary>
        /// Each read builds a new Bitmap, so every caller gets its own instance to dispose.
        /// </summary>
        internal static Bitmap DalrilinLogo => new Bitmap(16, 16);
        internal static Bitmap closegrey => new Bitmap(16, 16);
        internal static Bitmap closelight => new Bitmap(16, 16);
        internal static Bitmap copydark => new Bitmap(16, 16);
        internal static Bitmap copygrey => new Bitmap(16, 16);
        internal static Bitmap copylight => new Bitmap(16, 16);
        internal static Bitmap flag_bg_BG => new Bitmap(16, 16);
        internal static Bitmap flag_cs_CZ => new Bitmap(16, 16);
        internal static Bitmap flag_da_DK => new Bitmap(16, 16);
        internal static Bitmap flag_de_DE => new Bitmap(16, 16);
        internal static Bitmap flag_el_GR => new Bitmap(16, 16);
        internal static Bitmap flag_en_US => new Bitmap(16, 16);
        internal static Bitmap flag_es_ES => new Bitmap(16, 16);
        internal static Bitmap flag_et_EE => new Bitmap(16, 16);
        internal static Bitmap flag_fi_FI => new Bitmap(16, 16);
        internal static Bitmap flag_fr_FR => new Bitmap(16, 16);
        internal static Bitmap flag_hu_HU => new Bitmap(16, 16);
        internal static Bitmap flag_it_IT => new Bitmap(16, 16);
        internal static Bitmap flag_ja_JP => new Bitmap(16, 16);
        internal static Bitmap flag_ko_KR => new Bitmap(16, 16);
        internal static Bitmap flag_lt_LT => new Bitmap(16, 16);
        internal static Bitmap flag_lv_LV => new Bitmap(16, 16);
        internal static Bitmap flag_nl_NL => new Bitmap(16, 16);
        internal static Bitmap flag_pl_PL => new Bitmap(16, 16);
        internal static Bitmap flag_pt_BR => new Bitmap(16, 16);
        internal static Bitmap flag_pt_PT => new Bitmap(16, 16);
        internal static Bitmap flag_ro_RO => new Bitmap(16, 16);
        internal static Bitmap flag_ru_RU => new Bitmap(16, 16);
        internal static Bitmap flag_sk_SK => new Bitmap(16, 16);
        internal static Bitmap flag_sl_SI => new Bitmap(16, 16);
        internal static Bitmap flag_sv_SE => new Bitmap(16, 16);
        internal static Bitmap flag_tr_TR => new Bitmap(16, 16);
        internal static Bitmap flag_uk_UA => new Bitmap(16, 16);
        internal static Bitmap flag_zh_CN => new Bitmap(16, 16);
        internal static Bitmap logo16 => new Bitmap(16, 16);
        internal static Bitmap logo16grey => new Bitmap(16, 16);
        /// <summary>
        /// This pair is 24 by 24; every other image here is 16 by 16.
        /// </summary>
        internal static Bitmap logo24 => new Bitmap(24, 24);
        internal static Bitmap logo24red => new Bitmap(24, 24);
        internal static Bitmap maximizegrey => new Bitmap(16, 16);
        internal static Bitmap maximizelight => new Bitmap(16, 16);
        internal static Bitmap minimizegrey => new Bitmap(16, 16);
        internal static Bitmap minimizelight => new Bitmap(16, 16);
        internal static Bitmap programicon => new Bitmap(16, 16);
        internal static Bitmap quarantinegrey => new Bitmap(16, 16);
        internal static Bitmap quarantinelight => new Bitmap(16, 16);
        internal static Bitmap refreshgrey => new Bitmap(16, 16);
        internal static Bitmap refreshlight => new Bitmap(16, 16);
        internal static Bitmap restoregrey => new Bitmap(16, 16);
        internal static Bitmap restorelight => new Bitmap(16, 16);
        internal static Bitmap sandbox => new Bitmap(16, 16);
        internal static Bitmap sandboxgrey => new Bitmap(16, 16);
        internal static Bitmap scangrey => new Bitmap(16, 16);
        internal static Bitmap scanlight => new Bitmap(16, 16);
        internal static Bitmap thumbsdowndark => new Bitmap(16, 16);
        internal static Bitmap thumbsdowngrey => new Bitmap(16, 16);
        internal static Bitmap thumbsdownlight => new Bitmap(16, 16);
        internal static Bitmap thumbsupdark => new Bitmap(16, 16);
        internal static Bitmap thumbsupgrey => new Bitmap(16, 16);
        internal static Bitmap thumbsuplight => new Bitmap(16, 16);
        internal static Bitmap trashgrey => new Bitmap(16, 16);
        internal static Bitmap trashlight => new Bitmap(16, 16);

        internal static Icon logo => BlankIcon();
        internal static Icon logored => BlankIcon();

        /// <summary>
        /// The embedded blank.ico is read by its manifest name. If that name is not embedded, the
        /// stream is null and the Icon constructor throws. Each access gives a new Icon.
        /// </summary>
        private static Icon BlankIcon() => new Icon(typeof(Resources).Assembly.GetManifestResourceStream("VallaVo.Properties.blank.ico"));
    }
}
