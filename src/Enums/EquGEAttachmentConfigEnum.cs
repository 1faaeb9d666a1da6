/*
 * Builds key strings from curriculum and language enums and an isArabic flag. Each method is a
 * self-contained switch with no shared state. Wherever a language enum is taken, Arabic and
 * English fold into one "enar" key. Other and undefined values fall back to an "other" key, except
 * in GEStudyCertificateOutSideConfig, which throws for an undefined language.
 */
using System;

namespace JaldeZo.Enums
{
    public class EquGEAttachmentConfigConstants
    {
        /// <summary>
        /// American splits on isArabic, British gives "british" either way, and any other
        /// curriculum gives "Other" with a capital O, unlike the lowercase keys of
        /// GEInsdide12Config.
        /// </summary>
        public static string GetConfig(EquivalencyCurriculumsEnum curriculumsEnum, bool isArabic)
        {
            switch (curriculumsEnum)
            {
                case EquivalencyCurriculumsEnum.American:
                    return isArabic ? "american-arabic" : "american-nonarabic";
                case EquivalencyCurriculumsEnum.British:
                    return isArabic ? "british" : "british";
                default:
                    return "Other";

            }
        }

        /// <summary>
        /// The key is curriculum then language, e.g. British with English gives "british-enar". An
        /// undefined language under any curriculum, or an undefined curriculum, gives
        /// "other-other", the same key as Other curriculum with Other language.
        /// </summary>
        public static string GEInsdide12Config(EquivalencyCurriculumsEnum curriculumsEnum, EquivalencyLanguageEnum languageEnum)
        {

            switch (curriculumsEnum)
            {
                case EquivalencyCurriculumsEnum.American:
                    switch (languageEnum)
                    {
                        case EquivalencyLanguageEnum.Arabic:
                        case EquivalencyLanguageEnum.English:
                            return "american-enar";
                        case EquivalencyLanguageEnum.Other:
                            return "american-other";
                        default:
                            return "other-other";
                    }
                case EquivalencyCurriculumsEnum.British:

                    switch (languageEnum)
                    {
                        case EquivalencyLanguageEnum.Arabic:
                        case EquivalencyLanguageEnum.English:
                            return "british-enar";
                        case EquivalencyLanguageEnum.Other:
                            return "british-other";
                        default:
                            return "other-other";
                    }
                case EquivalencyCurriculumsEnum.Other:

                    switch (languageEnum)
                    {
                        case EquivalencyLanguageEnum.Arabic:
                        case EquivalencyLanguageEnum.English:
                            return "other-enar";
                        case EquivalencyLanguageEnum.Other:
                            return "other-other";
                        default:
                            return "other-other";
                    }
                default:
                    return "other-other";
            }

        }

        /// <summary>
        /// The prefix comes from isArabic ("arab" or "nonarab") and the suffix from the language,
        /// e.g. false with Other gives "nonarab-other". An undefined enum value throws
        /// InvalidOperationException instead of falling back.
        /// </summary>
        public static string GEStudyCertificateOutSideConfig(bool isArabic, EquivalencyLanguageEnum languageEnum)
        {
            if (isArabic)
            {
                switch (languageEnum)
                {
                    case EquivalencyLanguageEnum.Arabic:
                        return "arab-enar";
                    case EquivalencyLanguageEnum.English:
                        return "arab-enar";
                    case EquivalencyLanguageEnum.Other:
                        return "arab-other";
                    default:
                        throw new InvalidOperationException();
                }
            }
            else
            {
                switch (languageEnum)
                {
                    case EquivalencyLanguageEnum.Arabic:
                        return "nonarab-enar";
                    case EquivalencyLanguageEnum.English:
                        return "nonarab-enar";
                    case EquivalencyLanguageEnum.Other:
                        return "nonarab-other";
                    default:
                        throw new InvalidOperationException();
                }
            }
        }

        /// <summary>
        /// Only the language decides the key: Arabic or English give "enar", and anything else
        /// gives "Other".
        /// </summary>
        public static string EquTransfereInsideConfig(EquivalencyLanguageEnum languageEnum)
        {
            switch (languageEnum)
            {
                case EquivalencyLanguageEnum.Arabic:
                    return "enar";
                case EquivalencyLanguageEnum.English:
                    return "enar";
                case EquivalencyLanguageEnum.Other:
                    return "Other";
                default:
                    return "Other";
            }

        }

        /// <summary>
        /// Maps the same way as EquTransfereInsideConfig, so both transfer directions share keys.
        /// </summary>
        public static string EquTransfereOutsideConfig(EquivalencyLanguageEnum languageEnum)
        {
            switch (languageEnum)
            {
                case EquivalencyLanguageEnum.Arabic:
                    return "enar";
                case EquivalencyLanguageEnum.English:
                    return "enar";
                case EquivalencyLanguageEnum.Other:
                    return "Other";
                default:
                    return "Other";
            }
        }
    }
}
