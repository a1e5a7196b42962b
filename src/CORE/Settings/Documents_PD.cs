/*
 * Plain data holders for the document screen: one record shape for saving, one for display, a
 * category pair for a drop-down list, and a wrapper that returns them together with an error flag.
 */
using System.Collections.Generic;


namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Each property feeds the SaveRecord input parameter of the same name; freeze_status and mode
    /// must be single characters to fit their parameters.
    /// </summary>
    public class SaveData
    {
        public string property_id { get; set; }
        public int doc_seq_no { get; set; }
        public string doc_category_id { get; set; }
        public string doc_desc { get; set; }
        public string doc_file_path { get; set; }
        public string portal_flag { get; set; }
        public int display_seq_no { get; set; }
        /// <summary>
        /// Held as text; SaveRecord passes it to a DateTime parameter, so it must parse as a date.
        /// </summary>
        public string valid_from { get; set; }
        public string valid_to { get; set; }
        public string freeze_status { get; set; }
        public string mode { get; set; }
        public string user_id { get; set; }
    }

    public class DocumentInfo
    {
        public int doc_seq_no { get; set; }
        public string doc_category_id { get; set; }
        public string doc_desc { get; set; }
        public string doc_file_path { get; set; }
        public string doc_name { get; set; }
        public string portal_flag { get; set; }
        public int  display_seq_no { get; set; }
        public string valid_from { get; set; }
        public string valid_to { get; set; }
        /// <summary>
        /// A bool here, unlike the single-character freeze_status used when saving.
        /// </summary>
        public bool is_freezed { get; set; }
        public string doc_category_desc { get; set; }
    }

    public class DropDownData
    {
        public string doc_category_id { get; set; }
        public string doc_category_desc { get; set; }
    }

    /// <summary>
    /// Bundles the category list and one document with isError and errorMsg, so a single object
    /// carries either the data or the failure.
    /// </summary>
    public class FetchData
    {
        public bool isError { get; set; }
        public string errorMsg { get; set; }
        public List<DropDownData> ddlData { get; set; }
        public DocumentInfo docInfo { get; set; }
    }

}
