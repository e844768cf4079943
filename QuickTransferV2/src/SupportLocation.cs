/*
 * Pairs a location's display name with its code and builds the fixed list of locations the app
 * supports, taking both values from the LanguagePackage.Language strings.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace QuickTransferV2
{
    /// <summary>
    /// Holds one selectable location; both properties keep the constructor's arguments but have
    /// public setters, so they can change later.
    /// </summary>
    public class SupportLocation
    {
        /// <summary>
        /// Display name exactly as passed to the constructor.
        /// </summary>
        public string LocatinoName { get; set; }

        /// <summary>
        /// Location code exactly as passed to the constructor; CreateSupportLocation takes it from
        /// the matching language-pack code string.
        /// </summary>
        public string LocatinoCode { get; set; }

        public SupportLocation(string name, string code)
        {
            LocatinoName = name;
            LocatinoCode = code;
        }


        #region 创建支持的国家码
        /// <summary>
        /// Builds a new list on each call, so a caller can change it without affecting other
        /// callers. It holds nine entries in a fixed order, China first and Taiwan last.
        /// </summary>
        public static List<SupportLocation> CreateSupportLocation()
        {
            return new List<SupportLocation>
                       {
                            new SupportLocation(LanguagePackage.Language.LOCATION_CHINA, LanguagePackage.Language.LOCATION_CHINA_CODE),
                            new SupportLocation(LanguagePackage.Language.LOCATION_USA, LanguagePackage.Language.LOCATION_USA_CODE),
                            new SupportLocation(LanguagePackage.Language.LOCATION_CANADA, LanguagePackage.Language.LOCATION_CANADA_CODE),
                            new SupportLocation(LanguagePackage.Language.LOCATION_ENGLAND, LanguagePackage.Language.LOCATION_ENGLAND_CODE),
                            new SupportLocation(LanguagePackage.Language.LOCATION_HONGKONG, LanguagePackage.Language.LOCATION_HONGKONG_CODE),
                            new SupportLocation(LanguagePackage.Language.LOCATION_MACAO, LanguagePackage.Language.LOCATION_MACAO_CODE),
                            new SupportLocation(LanguagePackage.Language.LOCATION_JAPAN, LanguagePackage.Language.LOCATION_JAPAN_CODE),
                            new SupportLocation(LanguagePackage.Language.LOCATION_KOREA, LanguagePackage.Language.LOCATION_KOREA_CODE),
                            new SupportLocation(LanguagePackage.Language.LOCATION_TAIWAN, LanguagePackage.Language.LOCATION_TAIWAN_CODE)
                       };
        }
        #endregion
    }
}
