/*
 * Channel and UAE Pass type strings grouped into arrays, with case-insensitive checks; the private
 * constants are lowercase, so each check lowercases its input first.
 */
using System;

namespace JaldeZo.Enums
{
    public static class EmsatChannelConstants
    {
        const string EMSAT = "emsat";
        const string EID = "eid";
        const string UAEPASS = "uaepass";
        const string UAEPASSMOBILE = "uaepassmobile";
        const string UAEPASS_SOP2 = "sop2";
        const string UAEPASS_SOP3 = "sop3";
        const string UAEPASS_SOP1 = "sop1";
        public static string[] EmsatChannels = new string[]{
            EMSAT, EID, UAEPASS, UAEPASSMOBILE
        };

        /// <summary>
        /// "sop1" is not in this array; IsUAEPassSOP1 tests it on its own.
        /// </summary>
        public static string[] UAEPASS_ValidTypes = new string[]{
            UAEPASS_SOP2, UAEPASS_SOP3
        };


        /// <summary>
        /// Null or empty gives false; otherwise either UAE Pass channel matches, e.g. "UAEPass"
        /// lowercases to "uaepass" and returns true.
        /// </summary>
        public static bool IsUAEPASSType(string type)
        {
            if (string.IsNullOrEmpty(type))
                return false;

            return type.ToLower().Equals(UAEPASS) || type.ToLower().Equals(UAEPASSMOBILE);
        }

        public static bool IsUAEPassSOP1(string type)
        {
            if (string.IsNullOrEmpty(type))
                return false;

            return type.ToLower().Equals(UAEPASS_SOP1);
        }

    }
}
