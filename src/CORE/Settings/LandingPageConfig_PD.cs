/*
 * Holds landing page settings in two shapes: Configurations with typed fields such as int ids,
 * Boolean flags and a DateTime, and SaveLandingConfigData with the same settings mostly as
 * strings, including the show flags and property id. LandingConfigData wraps the string form with
 * an error flag and message.
 */
using System;

namespace WebClub.CORE.Settings
{
    public class Configurations
    {
        public int Id { get; set; }
        public int PropertyId { get; set; }
        public string LogoImageFilePath { get; set; }
        public Boolean ShowLogo { get; set; }
        public string BackgroundImageFilePath { get; set; }
        public string LandingPageText { get; set; }
        public string LandingPageText_short { get; set; }
        public Boolean ShowText { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedOn {get; set;}
    }

    public class LandingConfigData
    {
        public bool isError { get; set; }
        public string errorMsg { get; set; }
        public SaveLandingConfigData config { get; set; }        
    }

    /// <summary>
    /// The show flags and property_id are strings here, while Configurations stores them as Boolean
    /// and int.
    /// </summary>
    public class SaveLandingConfigData
    {
        public int id { get; set; }
        public string property_id { get; set; }
        public string logo_image_file_path { get; set; }
        /// <summary>
        /// Each path and text has a separate _short field beside the full value.
        /// </summary>
        public string logo_image_file_path_short { get; set; }
        public string show_logo { get; set; }
        public string background_image_file_path { get; set; }
        public string background_image_file_path_short { get; set; }
        public string landing_page_text { get; set; }
        public string landing_page_text_short { get; set; }
        public string show_text { get; set; }
        public string user_id { get; set; }
        public string freeze_status { get; set; }
    }
}
